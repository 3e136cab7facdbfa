/*
 * Maps rows of the Users table, keyed by Id, for PetaPoco, with only the properties marked Column
 * being mapped. Setters store the value and report the column name through MarkColumnModified.
 * UserRepository both inserts these records and fills them from usersview, whose columns match
 * this class one for one.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// model for users table
    /// </summary>
    [ExplicitColumns]
    [TableName("Users")]
    [PrimaryKey("Id")]
    public partial class User : Record<User>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }
        private string _Username;
        [Column]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; MarkColumnModified("Username"); }
        }
        /// <summary>
        /// After RegisterUser this holds the hash of the entered password, and AuthenticateUser
        /// matches that hash, not the plain text.
        /// </summary>
        private string _Password;
        [Column]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; MarkColumnModified("Password"); }
        }
        private string _Firstname;
        [Column]
        public string Firstname
        {
            get { return _Firstname; }
            set { _Firstname = value; MarkColumnModified("Firstname"); }
        }
        private string _Lastname;
        [Column]
        public string Lastname
        {
            get { return _Lastname; }
            set { _Lastname = value; MarkColumnModified("Lastname"); }
        }
        private string _Email;
        [Column]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; MarkColumnModified("Email"); }
        }
        /// <summary>
        /// AuthorizationService.Login sets this to the current time on each successful login.
        /// </summary>
        private DateTime? _LastLogin;
        [Column]
        public DateTime? LastLogin
        {
            get { return _LastLogin; }
            set { _LastLogin = value; MarkColumnModified("LastLogin"); }
        }
        /// <summary>
        /// Login treats null as 0 and adds one, so null becomes 1 and 4 becomes 5.
        /// </summary>
        private int? _NumberOfLogin;
        [Column]
        public int? NumberOfLogin
        {
            get { return _NumberOfLogin; }
            set { _NumberOfLogin = value; MarkColumnModified("NumberOfLogin"); }
        }
        /// <summary>
        /// RegisterUser sets Created and Changed to the current time, and CreatedBy and ChangedBy
        /// to the current thread's principal name.
        /// </summary>
        private DateTime _Created;
        [Column]
        public DateTime Created
        {
            get { return _Created; }
            set { _Created = value; MarkColumnModified("Created"); }
        }
        private string _CreatedBy;
        [Column]
        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; MarkColumnModified("CreatedBy"); }
        }
        /// <summary>
        /// Changed is nullable while Created is not, so only Created holds DateTime.MinValue when
        /// it is unset.
        /// </summary>
        private DateTime? _Changed;
        [Column]
        public DateTime? Changed
        {
            get { return _Changed; }
            set { _Changed = value; MarkColumnModified("Changed"); }
        }
        private string _ChangedBy;
        [Column]
        public string ChangedBy
        {
            get { return _ChangedBy; }
            set { _ChangedBy = value; MarkColumnModified("ChangedBy"); }
        }
    }
}

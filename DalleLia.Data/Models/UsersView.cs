/*
 * Holds a row of usersview with the same twelve columns as User. It has no TableName or PrimaryKey
 * attribute. UserRepository fills it with explicit selects by id or username and takes the single
 * match or null. Only properties marked Column are mapped, and each setter reports its column name
 * to MarkColumnModified, so the names must stay in step with the view.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// table wrapper for the view that contains users
    /// view and model contains the same simple fields
    /// </summary>
    [ExplicitColumns]
    public class UsersView : Record<UsersView>
    {
        /// <summary>
        /// employee no.
        /// </summary>
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }
        private string _Username;
        /// <summary>
        /// employee abbrevation.
        /// </summary>
        [Column]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; MarkColumnModified("Username"); }
        }
        /// <summary>
        /// Holds the stored password value, which after RegisterUser is the hash that
        /// AuthenticateUser compares against.
        /// </summary>
        private string _Password;
        [Column]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; MarkColumnModified("Password"); }
        }
        private string _Firstname;
        /// <summary>
        /// employee firstname.
        /// </summary>
        [Column]
        public string Firstname
        {
            get { return _Firstname; }
            set { _Firstname = value; MarkColumnModified("Firstname"); }
        }
        private string _Lastname;
        /// <summary>
        /// employee lastname.
        /// </summary>
        [Column]
        public string Lastname
        {
            get { return _Lastname; }
            set { _Lastname = value; MarkColumnModified("Lastname"); }
        }
        private string _Email;
        /// <summary>
        /// work email.
        /// </summary>
        [Column]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; MarkColumnModified("Email"); }
        }
        /// <summary>
        /// Time of the latest successful login as written by AuthorizationService.Login, or null.
        /// </summary>
        private DateTime? _LastLogin;
        [Column]
        public DateTime? LastLogin
        {
            get { return _LastLogin; }
            set { _LastLogin = value; MarkColumnModified("LastLogin"); }
        }
        /// <summary>
        /// Login count as stored; Login counts null as 0 when it increments this.
        /// </summary>
        private int? _NumberOfLogin;
        [Column]
        public int? NumberOfLogin
        {
            get { return _NumberOfLogin; }
            set { _NumberOfLogin = value; MarkColumnModified("NumberOfLogin"); }
        }
        /// <summary>
        /// Set at registration to the current time, with CreatedBy set to the principal name of the
        /// registering thread.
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
        /// Nullable, unlike Created; RegisterUser sets it together with ChangedBy.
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

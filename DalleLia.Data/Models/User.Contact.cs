/*
 * Adds contact and department columns to the partial User poco: a title, a postal address, five
 * phone numbers each with a nullable phone-type value, and a nullable department. Each setter
 * stores the value and then calls MarkColumnModified with the column name.
 */
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// contact and department columns of the users table
    /// </summary>
    public partial class User
    {
        /// <summary>
        /// This Title is a column of the users row and has nothing to do with NewsItem.Title, since
        /// each maps by property name within its own table.
        /// </summary>
        private string _Title;
        [Column]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; MarkColumnModified("Title"); }
        }
        private string _Address;
        [Column]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; MarkColumnModified("Address"); }
        }
        /// <summary>
        /// Zip is a string, so leading zeros and letters are kept as entered.
        /// </summary>
        private string _Zip;
        [Column]
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; MarkColumnModified("Zip"); }
        }
        private string _City;
        [Column]
        public string City
        {
            get { return _City; }
            set { _City = value; MarkColumnModified("City"); }
        }
        /// <summary>
        /// Phone1 to Phone5 are five separate string columns, so spaces or a leading plus sign stay
        /// as they were entered.
        /// </summary>
        private string _Phone1;
        [Column]
        public string Phone1
        {
            get { return _Phone1; }
            set { _Phone1 = value; MarkColumnModified("Phone1"); }
        }
        private string _Phone2;
        [Column]
        public string Phone2
        {
            get { return _Phone2; }
            set { _Phone2 = value; MarkColumnModified("Phone2"); }
        }
        private string _Phone3;
        [Column]
        public string Phone3
        {
            get { return _Phone3; }
            set { _Phone3 = value; MarkColumnModified("Phone3"); }
        }
        private string _Phone4;
        [Column]
        public string Phone4
        {
            get { return _Phone4; }
            set { _Phone4 = value; MarkColumnModified("Phone4"); }
        }
        private string _Phone5;
        [Column]
        public string Phone5
        {
            get { return _Phone5; }
            set { _Phone5 = value; MarkColumnModified("Phone5"); }
        }
        /// <summary>
        /// PhoneType1 to PhoneType5 are int?, so a row can leave them NULL and the poco then shows
        /// null instead of a number.
        /// </summary>
        private int? _PhoneType1;
        [Column]
        public int? PhoneType1
        {
            get { return _PhoneType1; }
            set { _PhoneType1 = value; MarkColumnModified("PhoneType1"); }
        }
        private int? _PhoneType2;
        [Column]
        public int? PhoneType2
        {
            get { return _PhoneType2; }
            set { _PhoneType2 = value; MarkColumnModified("PhoneType2"); }
        }
        private int? _PhoneType3;
        [Column]
        public int? PhoneType3
        {
            get { return _PhoneType3; }
            set { _PhoneType3 = value; MarkColumnModified("PhoneType3"); }
        }
        private int? _PhoneType4;
        [Column]
        public int? PhoneType4
        {
            get { return _PhoneType4; }
            set { _PhoneType4 = value; MarkColumnModified("PhoneType4"); }
        }
        private int? _PhoneType5;
        [Column]
        public int? PhoneType5
        {
            get { return _PhoneType5; }
            set { _PhoneType5 = value; MarkColumnModified("PhoneType5"); }
        }
        /// <summary>
        /// DepartmentId has the int type of Department.Id, made nullable so that the column can be
        /// NULL.
        /// </summary>
        private int? _DepartmentId;
        [Column]
        public int? DepartmentId
        {
            get { return _DepartmentId; }
            set { _DepartmentId = value; MarkColumnModified("DepartmentId"); }
        }
    }
}

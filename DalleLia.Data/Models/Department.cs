/*
 * Maps one row of the Departments table, keyed by Id, to a poco, and each setter records its
 * column name through MarkColumnModified as well as storing the value.
 */
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// model for departments table
    /// </summary>
    [ExplicitColumns]
    [TableName("Departments")]
    [PrimaryKey("Id")]
    public class Department : Record<Department>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }
        private string _Name;
        [Column]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; MarkColumnModified("Name"); }
        }
        private int _Responsible;
        /// <summary>
        /// Responsible is a plain int column, and no link to another table is declared here.
        /// </summary>
        [Column]
        public int Responsible
        {
            get { return _Responsible; }
            set { _Responsible = value; MarkColumnModified("Responsible"); }
        }
    }
}

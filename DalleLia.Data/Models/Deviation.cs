/*
 * Maps rows of the Deviations table, keyed by Id, for PetaPoco. ExplicitColumns means that only
 * properties marked Column are read and written. Each setter stores the value and then reports its
 * column name through MarkColumnModified. The string passed must therefore match the property's
 * column name whenever either one is renamed.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    [ExplicitColumns]
    [TableName("Deviations")]
    [PrimaryKey("Id")]
    public class Deviation : Record<Deviation>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }

        /// <summary>
        /// Nullable, so a deviation with no type reads back as null rather than 0.
        /// </summary>
        private Nullable<int> _DeviationType;
        [Column]
        public Nullable<int> DeviationType
        {
            get { return _DeviationType; }
            set { _DeviationType = value; MarkColumnModified("DeviationType"); }
        }

        private Nullable<bool> _IsAnonymous;
        [Column]
        public Nullable<bool> IsAnonymous
        {
            get { return _IsAnonymous; }
            set { _IsAnonymous = value; MarkColumnModified("IsAnonymous"); }
        }

        private string _Subject;
        [Column]
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; MarkColumnModified("Subject"); }
        }

        /// <summary>
        /// ProblemToSolve and Solution exist only here; DeviationsView carries neither.
        /// </summary>
        private string _ProblemToSolve;
        [Column]
        public string ProblemToSolve
        {
            get { return _ProblemToSolve; }
            set { _ProblemToSolve = value; MarkColumnModified("ProblemToSolve"); }
        }

        private string _Solution;
        [Column]
        public string Solution
        {
            get { return _Solution; }
            set { _Solution = value; MarkColumnModified("Solution"); }
        }

        /// <summary>
        /// Created and Updated are not nullable, so an instance that never sets them holds
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _Created;
        [Column]
        public DateTime Created
        {
            get { return _Created; }
            set { _Created = value; MarkColumnModified("Created"); }
        }

        /// <summary>
        /// CreatedBy and UpdatedBy are plain strings with no default and stay null unless set.
        /// </summary>
        private string _CreatedBy;
        [Column]
        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; MarkColumnModified("CreatedBy"); }
        }

        private DateTime _Updated;
        [Column]
        public DateTime Updated
        {
            get { return _Updated; }
            set { _Updated = value; MarkColumnModified("Updated"); }
        }

        private string _UpdatedBy;
        [Column]
        public string UpdatedBy
        {
            get { return _UpdatedBy; }
            set { _UpdatedBy = value; MarkColumnModified("UpdatedBy"); }
        }
    }
}

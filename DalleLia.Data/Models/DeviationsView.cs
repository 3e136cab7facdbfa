/*
 * Holds one row of deviationsview for reads: each deviation with its owning user id and a
 * CurrentState text. It has no PrimaryKey attribute, and the repository fills it only through
 * Fetch and Page on its own select text. Setters follow the same pattern as Deviation and report
 * their column name to MarkColumnModified.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// table wrapper for the view that contains deviations with their current state
    /// view and model contains the same simple fields
    /// </summary>
    [ExplicitColumns]
    [TableName("DeviationsView")]
    public class DeviationsView : Record<DeviationsView>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }

        /// <summary>
        /// GetByUserId and GetPagedView filter on this column when they are given a positive user
        /// id.
        /// </summary>
        private int _UserId;
        [Column]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; MarkColumnModified("UserId"); }
        }

        private Nullable<bool> _IsAnonymous;
        [Column]
        public Nullable<bool> IsAnonymous
        {
            get { return _IsAnonymous; }
            set { _IsAnonymous = value; MarkColumnModified("IsAnonymous"); }
        }

        /// <summary>
        /// GetPagedView compares this with the cast enum, e.g. Pending as 4; rows holding null
        /// never match a set filter but are included when the filter is None.
        /// </summary>
        private Nullable<int> _DeviationType;
        [Column]
        public Nullable<int> DeviationType
        {
            get { return _DeviationType; }
            set { _DeviationType = value; MarkColumnModified("DeviationType"); }
        }

        /// <summary>
        /// CurrentState appears only in the view; the Deviation table model has no such field.
        /// </summary>
        private string _CurrentState;
        [Column]
        public string CurrentState
        {
            get { return _CurrentState; }
            set { _CurrentState = value; MarkColumnModified("CurrentState"); }
        }

        private string _Subject;
        [Column]
        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; MarkColumnModified("Subject"); }
        }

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

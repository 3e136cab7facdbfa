/*
 * Maps one row of UserDeviations, keyed by Id, linking a user id to a deviation id;
 * DeviationRepository.BindUser creates and inserts one for each bound user.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// binding between a user and a deviation
    /// </summary>
    [ExplicitColumns]
    [TableName("UserDeviations")]
    [PrimaryKey("Id")]
    public class UserDeviation : Record<UserDeviation>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }

        private int _UserId;
        [Column]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; MarkColumnModified("UserId"); }
        }

        private int _DeviationId;
        [Column]
        public int DeviationId
        {
            get { return _DeviationId; }
            set { _DeviationId = value; MarkColumnModified("DeviationId"); }
        }

        /// <summary>
        /// BindUser reads DateTime.Now for each row, so rows bound in one call can carry slightly
        /// different times.
        /// </summary>
        private DateTime _OwnerFromDate;
        [Column]
        public DateTime OwnerFromDate
        {
            get { return _OwnerFromDate; }
            set { _OwnerFromDate = value; MarkColumnModified("OwnerFromDate"); }
        }
    }
}

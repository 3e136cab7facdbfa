/*
 * Maps a row of the UserRoles table, pairing a UserId with a RoleId. With no PrimaryKey attribute,
 * the key defaults to a column named Id, which this class does not map.
 */
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// binding between a user and a role
    /// </summary>
    [ExplicitColumns]
    [TableName("UserRoles")]
    public class UserRole : Record<UserRole>
    {
        private int _UserId;
        [Column]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; MarkColumnModified("UserId"); }
        }
        private int _RoleId;
        [Column]
        public int RoleId
        {
            get { return _RoleId; }
            set { _RoleId = value; MarkColumnModified("RoleId"); }
        }
    }
}

/*
 * Maps a row of the Roles table to its Id key and its Name. UserRole rows pair a RoleId with a
 * UserId, and each setter records its column.
 */
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// model for roles table
    /// </summary>
    [ExplicitColumns]
    [TableName("Roles")]
    [PrimaryKey("Id")]
    public class Role : Record<Role>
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
    }
}

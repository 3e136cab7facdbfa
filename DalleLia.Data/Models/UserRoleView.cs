using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// table wrapper for the view that contains the role names of each username
    /// </summary>
    [ExplicitColumns]
    public class UserRoleView : Record<UserRoleView>
    {
        private string _Name;
        [Column]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; MarkColumnModified("Name"); }
        }
    }
}

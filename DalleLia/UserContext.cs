/*
 * Wraps a User and exposes its Id; with a null user, reading UserId throws.
 */
using DalleLia.Data.Models;

namespace DalleLia
{
    public class UserContext
    {
        private User _user = null;

        public UserContext(User user)
        {
            _user = user;
        }

        public int UserId {
            get { return _user.Id; }
        }
    }
}

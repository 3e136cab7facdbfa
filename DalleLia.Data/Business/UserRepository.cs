/*
 * Implements the user contract on PetaPoco, mostly by reading usersview and the roles, phonetypes
 * and departments tables with parameterised SQL. Passwords are hashed with SecurityHelper.GetHash
 * both when a user is registered and when credentials are checked, so only hashes are stored and
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalleLia.Data.Models;
using System.Threading;
using DalleLia.Data.Business.Interface;
using DalleLia.Helpers;

namespace DalleLia.Data.Business
{
    public class UserRepository : PetaPocoRepository<User>, IUserRepository
    {
        public User GetById(int id)
        {
            return Single(id);
        }

        public User GetByUsername(string username)
        {
            var data = Query("select * from usersview where username=@0", username);
            // Returns the first matching row, or null when no row matches.
            if (data.Count() > 0)
                return data.FirstOrDefault();
            return null;
        }

        public User AuthenticateUser(string username, string password)
        {
            // get has of password
            var hash = SecurityHelper.GetHash(password);
            // The password is matched as its hash inside the SQL, so a wrong password and an
            // unknown username both give null.
            var data = Query("select * from usersview where username=@0 and password=@1", username, hash);
            if (data.Count() > 0)
                return data.FirstOrDefault();
            return null;
        }

        public void RegisterUser(User user)
        {
            var hash = SecurityHelper.GetHash(user.Password);
            // The caller's User object is changed in place: its Password becomes the hash before
            // Insert runs.
            user.Password = hash;
            user.Created = DateTime.Now;
            // The audit name comes from the principal on the current thread.
            user.CreatedBy = Thread.CurrentPrincipal.Identity.Name;
            user.Changed = DateTime.Now;
            user.ChangedBy = Thread.CurrentPrincipal.Identity.Name;
            this.Insert(user);
        }

        public IEnumerable<User> GetAll()
        {
            return Query("select * from usersview");
        }

        public string[] GetRoles(string username)
        {
            var data = db.Fetch<UserRoleView>("select * from userroleview where username=@0", username);
            // A user with no roles gets an empty array, not null; otherwise the names come in
            // fetch order.
            if (data.Count() == 0)
                return new string[] { };
            List<string> temp = new List<string>();
            foreach (var item in data)
            {
                temp.Add(item.Name);
            }
            return temp.ToArray();
        }

        public IEnumerable<PhoneType> GetPhoneTypes()
        {
            return db.Fetch<PhoneType>("select * from phonetypes");
        }


        public PetaPoco.Page<User> GetPaged(int limit, int page)
        {
            // Arguments go to PagedQuery as (page, limit), the reverse of this method's order.
            return PagedQuery(page, limit, "select * from usersview");
        }

        public IEnumerable<Role> GetRoles()
        {
            return db.Fetch<Role>("select * from roles");
        }

        public void AddToRole(User user, int roleId)
        {
            UserRole ur = new UserRole();
            ur.UserId = user.Id;
            ur.RoleId = roleId;
            // Insert comes from the base repository and receives a UserRole here, not a User.
            Insert(ur);
        }

        public UsersView GetViewById(int userId)
        {
            // SingleOrDefault gives null when no row matches and throws if the id matches more
            // than one.
            return db.Fetch<UsersView>("select * from usersview where id=@0", userId).SingleOrDefault();
        }

        public UsersView GetViewByUsername(string username)
        {
            return db.Fetch<UsersView>("select * from usersview where username=@0", username).SingleOrDefault();
        }


        public IEnumerable<Department> GetDepartments()
        {
            return db.Fetch<Department>("select * from departments");
        }

        public UsersView GetResponsibleUserByDepartment(int departmentId)
        {
            throw new NotImplementedException();
        }

        public PetaPoco.Page<Department> GetPagedDepartments(int limit, int page)
        {
            return PagedQuery<Department>(page, limit, "select * from departments");
        }

        public void SaveDepartment(Department department)
        {
            // An Id above zero is treated as an existing row and updated; zero or less inserts a
            // new one.
            if (department.Id > 0)
                db.Update(department, department.Id);
            else
                db.Insert(department);
        }

        public Department GetDepartmentById(int departmentId)
        {
            return db.Fetch<Department>("select * from departments where id=@0", departmentId).SingleOrDefault();
        }
    }
}

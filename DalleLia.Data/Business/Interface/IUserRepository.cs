/*
 * Declares user lookups, registration and authentication, role and phone type lists, and
 * department reads and saves, on top of the generic IRepository operations.
 */
using System.Collections.Generic;
using DalleLia.Data.Models;

namespace DalleLia.Data.Business.Interface
{
    public interface IUserRepository : IRepository<User>
    {
        // methods -  overrides
        IEnumerable<User> GetAll();
        User GetById(int id);
        User GetByUsername(string username);
        User AuthenticateUser(string username, string password);        
        void RegisterUser(User user);
        /// <summary>
        /// This overload returns the role names of one user, while the parameterless GetRoles
        /// returns every Role row.
        /// </summary>
        string[] GetRoles(string username);
        PetaPoco.Page<User> GetPaged(int limit, int page);
        // methods - special
        IEnumerable<PhoneType> GetPhoneTypes();
        IEnumerable<Role> GetRoles();
        void AddToRole(User user, int roleId);
        UsersView GetViewById(int userId);
        UsersView GetViewByUsername(string username);
        IEnumerable<Department> GetDepartments();
        UsersView GetResponsibleUserByDepartment(int departmentId);
        PetaPoco.Page<Department> GetPagedDepartments(int limit, int page);
        void SaveDepartment(Department department);
        Department GetDepartmentById(int departmentId);
    }
}

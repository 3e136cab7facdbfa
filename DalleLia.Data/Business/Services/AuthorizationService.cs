using System;
using DalleLia.Data.Business.Interface;
using DalleLia.CommonInterfaces;

namespace DalleLia.Data.Business.Services
{
    /// <summary>
    /// ideas security authorization service
    /// </summary>
    public class AuthorizationService : IAuthorizationService
    {
        // define repository (interface)
        IUserRepository _repository;
        
        /// <summary>
        /// The repository is injected so that the authentication lookup can be replaced in tests.
        /// </summary>
        public AuthorizationService(IUserRepository repo)
        {
            _repository = repo;
        }
        /// <summary>
        /// authenticate user
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool Login(string username, string password)
        {
            // test user somehow
            var user = _repository.AuthenticateUser(username, password);
            // test for maybe null user
            if (user == null)
                throw new Exception("Wrong username or password.");
            // record the login on the user
            user.LastLogin = DateTime.Now;
            user.NumberOfLogin = (user.NumberOfLogin ?? 0) + 1;
            _repository.Update(user, user.Id);
            return true;
        }
    }
}

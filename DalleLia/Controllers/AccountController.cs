/*
 * Signs a user in and answers with JSON, either success or error.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;
using DalleLia.Models;

namespace DalleLia.Controllers
{
    public class AccountController : BaseController
    {
        /// <summary>
        /// Issues the Forms ticket, with the user's roles joined by ',' as its UserData, which
        /// Application_AuthenticateRequest reads.
        /// </summary>
        [HttpPost]
        public JsonResult LogOn(LogOnModel model)
        {
            try
            {
                // The bool that Login returns is not checked. Only an exception from it stops the
                // cookie from being issued, and the catch turns that exception into Error.
                AuthorizationService.Login(model.Username, model.Password);

                var cookie = FormsAuthentication.GetAuthCookie(model.Username, false);
                // The ticket is decrypted and re-encrypted so the roles can go into UserData while
                // its version, name, dates and persistence are kept.
                var ticket = FormsAuthentication.Decrypt(cookie.Value);
                var roles = string.Join(",", UserRepository.GetRoles(model.Username));
                cookie.Value = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(ticket.Version, ticket.Name,
                    ticket.IssueDate, ticket.Expiration, ticket.IsPersistent, roles));
                Response.Cookies.Add(cookie);

                return Success(model.Username);
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }
    }
}

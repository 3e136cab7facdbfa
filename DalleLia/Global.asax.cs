using System;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;

namespace DalleLia
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            // Web API routes are registered before the MVC default route because the first
            // matching route wins, and {controller}/{action}/{id} would otherwise catch API URLs.
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }

        /// <summary>
        /// Runs on every request after forms authentication has set the user. A GenericPrincipal
        /// replaces it so role checks use the comma-separated roles in the ticket's UserData.
        /// </summary>
        public void Application_AuthenticateRequest(Object src, EventArgs e)
        {
            // Make sure that the user is authenticated and that the user
            // was authenticated using Forms Authentication
            if (HttpContext.Current.User != null)
                if (HttpContext.Current.User.Identity.AuthenticationType == "Forms")
                {
                    // Need to get the roles from the FormsAuthenticationTicket
                    // Get the Cookie from the Request
                    HttpCookie cookie =
                        Request.Cookies[FormsAuthentication.FormsCookieName];
                    // Without the cookie the user keeps the original principal, with no roles
                    // attached.
                    if (cookie != null)
                    {
                        // Decrypt the Cookie back to its oiginal FormsAuthenticationTicket
                        FormsAuthenticationTicket ticket =
                            FormsAuthentication.Decrypt(cookie.Value);
                        // Get the FormsIdentity
                        System.Web.Security.FormsIdentity id =
                            (System.Web.Security.FormsIdentity)HttpContext.Current.User.Identity;
                        // Get roles from UserData
                        string[] roles = ticket.UserData.Split(new Char[] { ',' });

                        // Create a new GenericPrincipal for our user
                        // with our FormsIdentity and roles.
                        HttpContext.Current.User =
                            new System.Security.Principal.GenericPrincipal(id, roles);
                    }
                }
        }

    }
}

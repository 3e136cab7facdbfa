/*
 * Abstract MVC base controller that the other controllers derive from. StructureMap fills its four
 * service properties by setter injection after construction, and the actions reach the database
 * only through them. The JSON helpers wrap every reply in one envelope, { Success, Data }, so the
 * client can check a single flag. UserContext and SetConfigs each look up the signed-in user by
 * identity name on every call, with no caching.
 */
using System;
using System.Web.Mvc;
using System.Web.WebPages;
using System.Web;
using System.Dynamic;
using System.Web.Security;

using DalleLia.CommonInterfaces;
using DalleLia.Data.Business.Interface;
using StructureMap;
using StructureMap.Attributes;

using DalleLia.Data.Models;
using PetaPoco;


namespace DalleLia.Controllers
{
    public abstract class BaseController : Controller
    {
        /// <summary>
        /// Set by the container through setter injection, not the constructor, so these stay null
        /// on a controller built without StructureMap.
        /// </summary>
        [SetterProperty]
        public IAuthorizationService AuthorizationService { get; set; }
        [SetterProperty]
        public IUserRepository UserRepository { get; set; }
        [SetterProperty]
        public IDeviationRepository DeviationRepository { get; set; }
        [SetterProperty]
        public INewsItemRepository NewsItemRepository { get; set; }

        public UserContext UserContext()
        {
            var user = UserRepository.GetByUsername(User.Identity.Name);
            return new UserContext(user);
        }


        /// <summary>
        /// Actions call this before returning a view so the layout can show the user's first and
        /// last name joined by one space; for anonymous requests ViewBag.UserFullname stays unset.
        /// </summary>
        public void SetConfigs()
        {
            if (User != null)
            {
                if (User.Identity.IsAuthenticated)
                {
                    var user = UserRepository.GetByUsername(User.Identity.Name);
                    ViewBag.UserFullname = String.Format("{0} {1}", user.Firstname, user.Lastname);
                }                
            }
            
        }

        protected JsonResult Error(Exception ex)
        {
            return Error(ex, false);
        }

        /// <summary>
        /// Error envelope: Success=false and Data holding only the exception message. The text/html
        /// option swaps the JSON content type. AllowGet is needed because MVC refuses to serialize
        /// a JsonResult on a GET request otherwise.
        /// </summary>
        protected JsonResult Error(Exception ex, Boolean htmlContentType)
        {
           var result = new { Success = false, Data = new { ex.Message } };

           var jsonResult = new JsonResult();
           jsonResult.Data = result;

           if (htmlContentType)
            jsonResult.ContentType = "text/html";

           jsonResult.JsonRequestBehavior = JsonRequestBehavior.AllowGet;

           return jsonResult;
        }

        protected JsonResult Success(object data)
        {
            return Success(data, false);
        }

        /// <summary>
        /// Same envelope as Error, with Success=true and the caller's object as Data.
        /// </summary>
        protected JsonResult Success(object data, Boolean htmlContentType)
        {
            var result = new { Success = true, Data = data };
            var jsonResult = new JsonResult();
            jsonResult.Data = result;

            if (htmlContentType)
                jsonResult.ContentType = "text/html";

            jsonResult.JsonRequestBehavior = JsonRequestBehavior.AllowGet;
            
            return jsonResult;
        }

        protected XmlResult PagedResult<T>(Page<T> pagedObject)
        {
            return new XmlResult(pagedObject);
        }

        protected ActionResult PagedViewResult<T>(Page<T> pagedObject)
        {
            return View(pagedObject);
        }
    }
}

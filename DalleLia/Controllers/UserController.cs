/*
 * Authorized controller for users and departments. Lookups for phone types, roles and departments,
 * plus paged lists, are returned as XML. The POST Settings creates or updates a user from form
 * fields; editing an existing user requires being that user or in the Administrator role. The GET
 * Settings returns a user view with the password blanked. Department saves take the same
 * form-driven path, and all failures become the shared error envelope.
 */
using DalleLia.Controllers;
using System.Web.Mvc;
using PetaPoco;
using DalleLia.Data.Models;
using System.Collections.Generic;
using System;

using System.Linq;
using DalleLia.Data.Business;
using DalleLia.Helpers;
using System.Web.Security;

namespace DalleLia.Controllers
{
   [Authorize]
   public class UserController : BaseController
   {
       public UserController()
       {
       }

       public XmlResult PhoneTypes()
       {
           var phoneTypes = UserRepository.GetPhoneTypes();
           return new XmlResult(phoneTypes.ToList());
       }

       public XmlResult List(int limit, int page)
       {
           var items = UserRepository.GetPaged(limit, page);          
           return PagedResult(items);
       }


       public XmlResult ListRoles()
       {
           var items = UserRepository.GetRoles();
           return new XmlResult(items);
       }

       [HttpPost]
       public JsonResult Settings(FormCollection collection)
       {
           try
           {
               // A missing Id selects the creation branch. RoleId is only used when creating.
               var id = StringExtensions.ToNullableInt(collection["Id"]);
               var roleId = StringExtensions.ToNullableInt(collection["RoleId"]);

               User item;
               if (id.HasValue)
               {
                   // Roles come from the principal that Application_AuthenticateRequest rebuilds
                   // from the forms ticket. UserContext() does a repository lookup for the current
                   // user's Id.
                   if (id.Value != this.UserContext().UserId && !this.User.IsInRole("Administrator"))
                       throw new Exception("You can only change your own settings.");

                   item = UserRepository.GetById(id.Value);
               }
               else
               {
                   // Creating needs a non-empty username, a role and an unused username. All three
                   // checks run before any object is built, so a failure leaves nothing half-made.
                   var username = collection["Username"];

                   if (string.IsNullOrEmpty(username))
                       throw new Exception("Username cannot be blank!");

                   if (!roleId.HasValue)
                       throw new Exception("Need to set role for the user.");

                   if (UserRepository.GetByUsername(username) != null)
                       throw new Exception(string.Format("A user with {0} does already exists.", username));
                   
                   item = new User();
                   item.Username = username;
                   item.Created = DateTime.Now;
                   item.CreatedBy = this.User.Identity.Name;
               }

               // These fields are overwritten on every save; a field absent from the form becomes
               // null.
               item.Address = collection["Address"];
               item.City = collection["City"];
               item.Email = collection["Email"];
               item.Firstname = collection["Firstname"];
               item.Lastname = collection["Lastname"];

               var newPassword = collection["NewPassword"];
               var passwordConfirm = collection["PasswordConfirm"];
               // The password changes only if either field has text, so leaving both blank keeps
               // the stored one. Both values are hashed and the hashes compared; a mismatch throws
               // before Update or Insert, so nothing is saved.
               if (!string.IsNullOrEmpty(newPassword) || !string.IsNullOrEmpty(passwordConfirm))
               {
                   newPassword = SecurityHelper.GetHash(newPassword);
                   passwordConfirm = SecurityHelper.GetHash(passwordConfirm);

                   if (string.Equals(newPassword, passwordConfirm, StringComparison.CurrentCulture))
                   {
                       item.Password = newPassword;
                   }
                   else
                   {
                       throw new Exception("Passwords does not match.");
                   }
               }
               

               item.Phone1 = collection["Phone1"];
               item.Phone2 = collection["Phone2"];
               item.Phone3 = collection["Phone3"];
               item.Phone4 = collection["Phone4"];
               item.Phone5 = collection["Phone5"];

               // Each PhoneTypeN pairs with PhoneN by index, 1 through 5.
               item.PhoneType1 = StringExtensions.ToNullableInt(collection["PhoneType1"]);
               item.PhoneType2 = StringExtensions.ToNullableInt(collection["PhoneType2"]);
               item.PhoneType3 = StringExtensions.ToNullableInt(collection["PhoneType3"]);
               item.PhoneType4 = StringExtensions.ToNullableInt(collection["PhoneType4"]);
               item.PhoneType5 = StringExtensions.ToNullableInt(collection["PhoneType5"]);

               item.DepartmentId = StringExtensions.ToNullableInt(collection["DepartmentId"]);
               
               item.Title = collection["Title"];
               item.Zip = collection["Zip"];
               
               item.Changed = DateTime.Now;
               item.ChangedBy = this.User.Identity.Name;

               // Updating ignores RoleId; only a newly inserted user is added to a role.
               if (item.Id > 0)
               {
                   UserRepository.Update(item, item.Id);
               }
               else
               {
                   UserRepository.Insert(item);
                   // roleId.Value cannot be null here, because the creation branch threw when
                   // RoleId was missing.
                   UserRepository.AddToRole(item, roleId.Value);
               }

               // Cleared after saving so the hash is not serialized into the JSON reply; the
               // stored value is already written.
               item.Password = string.Empty;
               return Success(item);
           }
           catch (System.Exception ex)
           {
               return Error(ex);
           }

       }

       

       /// <summary>
       /// A positive id returns that user's view; otherwise the signed-in user's own view is
       /// returned by username.
       /// </summary>
       public JsonResult Settings(int? id)
       {
           UsersView item = null;        
           if (id.HasValue && id.Value > 0)
               item = UserRepository.GetViewById(id.Value);
           else
               item = UserRepository.GetViewByUsername(this.User.Identity.Name);

           // When no user is found the reply is still Success=true, with Data null.
           if (item != null)
               item.Password = string.Empty;

           return Json(new { Success = true, Data = item }, JsonRequestBehavior.AllowGet);
       }


       #region Departments
       public XmlResult DepartmentsList(int limit, int page)
       {
           var items = UserRepository.GetPagedDepartments(limit, page);
           return PagedResult(items);
       }


       public XmlResult Departments()
       {
           return new XmlResult(UserRepository.GetDepartments());
       }


       [HttpPost]
       public JsonResult SaveDepartment(FormCollection collection)
       {
           try
           {
               var id = StringExtensions.ToNullableInt(collection["Id"]);
               // A responsible person is required for both create and update and is checked before
               // any lookup.
               var responsibleId = StringExtensions.ToNullableInt(collection["Responsible"]);

               if (!responsibleId.HasValue)
                   throw new Exception("Need to set responsible for the department.");

               Department item;
               // With an Id the existing department is loaded and overwritten; otherwise a new one
               // is built. SaveDepartment receives both kinds.
               if (id.HasValue)
                   item = UserRepository.GetDepartmentById(id.Value);
               else
                   item = new Department();

               item.Name = collection["Name"];
               item.Responsible = responsibleId.Value;

               UserRepository.SaveDepartment(item);

               return Success(item);
           }
           catch (System.Exception ex)
           {
               return Error(ex);
           }
       }

       /// <summary>
       /// Mirrors GetNewsItem: a non-positive or missing id yields Success=true with Data null.
       /// </summary>
       public JsonResult GetDepartment(int? id)
       {
           Department item = null;
           if (id.HasValue && id.Value > 0)
               item = UserRepository.GetDepartmentById(id.Value);

           return Json(new { Success = true, Data = item }, JsonRequestBehavior.AllowGet);
       }
       #endregion
   }
}

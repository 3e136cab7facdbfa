/*
 * Authorized MVC controller for news items. Index renders published items with page defaults, and
 * List returns every item as paged XML. Save creates or updates an item from posted form fields
 * and replies with the BaseController JSON envelope. GetNewsItem fetches a single item. All data
 * access goes through the injected NewsItemRepository.
 */
using DalleLia.Controllers;
using System.Web.Mvc;
using PetaPoco;
using DalleLia.Data.Models;
using System.Collections.Generic;
using System.Threading;
using System;

namespace DalleLia.Controllers
{
    [Authorize]
    public class NewsController : BaseController
    {
        // GET: /News/
        public ActionResult Index(int? limit, int? page)
        {
            // Missing values default to 20 per page and page 1, so /News/Index?page=3 calls
            // GetPagedPublished(20, 3).
            var items = NewsItemRepository.GetPagedPublished(limit.HasValue? limit.Value : 20, page.HasValue? page.Value : 1);
            SetConfigs();
            return View(items);
        }
      
        /// <summary>
        /// Unlike Index this uses GetPaged, not the published-only query. Both parameters are
        /// non-nullable, so MVC throws when either is missing from the request.
        /// </summary>
        public XmlResult List(int limit, int page)
        {
            var items = NewsItemRepository.GetPaged(limit, page);
            return PagedResult(items);
        }

        [HttpPost]
        public JsonResult Save(FormCollection collection)
        {     
            try
            {
                NewsItem item = null;
                // An empty or missing Id means a new item, and only new items get the Created
                // stamps.
                if (string.IsNullOrEmpty(collection["Id"]))
                {
                    item = new NewsItem();
                    item.Created = DateTime.Now;
                    item.CreatedBy = Thread.CurrentPrincipal.Identity.Name;
                }
                else
                {
                    // int.Parse throws on a non-numeric Id; the catch below turns that into an
                    // error envelope.
                    int id = int.Parse(collection["Id"]);
                    item = NewsItemRepository.GetById(id);

                    if (item == null)
                        throw new Exception("News does not exists.");
                }

                item.Title = collection["Title"];
                item.Content = collection["Content"];
                
                // Unchecked HTML checkboxes post nothing, and checked ones post "on" unless given
                // a value. Only "on" publishes; any other value or an absent field unpublishes.
                if (!String.IsNullOrEmpty(collection["Published"]))
                {
                    item.Published = (collection["Published"] == "on") ? true : false;
                }
                else
                {
				    item.Published = false;
                }
				
                item.Updated = DateTime.Now;
                item.UpdatedBy = Thread.CurrentPrincipal.Identity.Name;

                // New items still carry an unset, non-positive Id, which routes them to Insert.
                if (item.Id > 0)
                    NewsItemRepository.Update(item, item.Id);
                else
                    NewsItemRepository.Insert(item);


                return Success(item);
            }
            catch (System.Exception ex)
            {
                // Any exception, including the "does not exists" case, reaches the client as
                // Success=false with its message.
                return Error(ex);
            }
            
        }

        /// <summary>
        /// A missing, zero or negative id still replies Success=true, with Data null.
        /// </summary>
        public JsonResult GetNewsItem(int? id)
        {
            NewsItem item = null;

            if (id.HasValue && id.Value > 0)
                item = NewsItemRepository.GetById(id.Value);

            return Json(new { Success = true, Data = item }, JsonRequestBehavior.AllowGet);
        }

    }
}

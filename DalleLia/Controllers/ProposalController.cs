/*
 * Handles a signed-in user's proposals, stored as Deviation records. Posted form fields are copied
 * onto a Deviation, which is then inserted or updated through DeviationRepository and bound to the
 * current user. One uploaded file can be attached, and the result or the caught exception is
 * returned as JSON. The read actions work the other way round: List turns a type name into a
 * DeviationTypeEnum and returns one page as XML, and MyProposals counts the user's deviations per
 * type into a small tree whose node ids match List's type names.
 */
using DalleLia.Data.Business.Interface;
using DalleLia.Data.Models;
using DalleLia.Helpers;
using DalleLia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace DalleLia.Controllers
{
    /// <summary>
    /// Every action needs a signed-in user, because each one reads User.Identity.Name or
    /// UserContext().UserId.
    /// </summary>
    [Authorize]
    public class ProposalController : BaseController
    {
        
        /// <summary>
        /// Each call creates and inserts a new Deviation and never updates an earlier draft. Any
        /// exception, including one from the repository or from reading the file, is returned as an
        /// Error response instead of being thrown.
        /// </summary>
        [HttpPost]
        public JsonResult SaveDraft(FormCollection collection, HttpPostedFileBase files)
        {
            try
            {

                var deviation = new Deviation();
                // An HTML checkbox is posted only when it is ticked, so any non-empty value such
                // as "on" means anonymous and a missing field means not anonymous.
                if (!string.IsNullOrEmpty(collection["Anonymous"]))
                {
                    deviation.IsAnonymous = true;
                }
                else
                {
                    deviation.IsAnonymous = false;
                }

                // Drafts are stored with the Draft type, and SaveAndSubmit later changes the type
                // to Unhandled.
                deviation.DeviationType = (int)DeviationTypeEnum.Draft;
                deviation.ProblemToSolve = collection["ProblemToSolve"];
                deviation.Subject = collection["Subject"];
                deviation.Solution = collection["MySolution"];

                deviation.Created = DateTime.Now;
                deviation.CreatedBy = User.Identity.Name;

                deviation.Updated = DateTime.Now;
                deviation.UpdatedBy = User.Identity.Name;


                //Logic
                DeviationRepository.Insert(deviation);
                //Bind to user
                DeviationRepository.BindUser(new[] { this.UserContext().UserId }, deviation.Id);

                // The file row is keyed by deviation.Id, which is read after Insert, so this block
                // must stay below the insert. Only one file is taken: for "report.pdf", Filename
                // becomes "report" and FileExtension becomes ".pdf", dot included.
                if(files!=null)
                {
                    var extension = Path.GetExtension(files.FileName);
                    var fileName = Path.GetFileNameWithoutExtension(files.FileName);
                    int size = files.ContentLength;
                    var contentType = files.ContentType;
                    var data = DalleLia.Helpers.FileHelper.ReadFully(files.InputStream);
                    new UploadedFile()
                    {
                        FileContent   = data,
                        FileContentType= contentType,
                        FileExtension=extension,
                        Filename = fileName,
                        Filesize =size,
                        DeviationId=deviation.Id
                    }.Insert();

                }
               

                //End of logic
                return Success(deviation);
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// Submits a proposal. With a positive Id it resubmits an existing deviation that the user
        /// owns; otherwise it creates a new one. In both cases the type becomes Unhandled.
        /// </summary>
        [HttpPost]
        public JsonResult SaveAndSubmit(FormCollection collection, HttpPostedFileBase files)
        {
            try
            {
                Deviation deviation = null;
                var id = collection["Id"].ToNullableInt();
                // An Id with no value, or one that is not above 0, leads to a new Deviation
                // instead of a lookup.
                if (id.HasValue && id.Value > 0)
                {
                    deviation = DeviationRepository.GetById(id.Value);

                    if (deviation == null)
                        throw new Exception("Deviation does not exists.");

                    // Ownership is checked by scanning the deviations bound to the current user,
                    // so a record that exists but is bound to someone else is refused.
                    if (!DeviationRepository.GetByUserId(this.UserContext().UserId).Any(p => p.Id == deviation.Id))
                        throw new Exception("You can only submit your own deviations.");
                }
                else
                {
                    deviation = new Deviation();
                }


                if (!string.IsNullOrEmpty(collection["Anonymous"]))
                {
                    deviation.IsAnonymous = true;
                }
                else
                {
                    deviation.IsAnonymous = false;
                }

                deviation.DeviationType = (int)DeviationTypeEnum.Unhandled;
                deviation.ProblemToSolve = collection["ProblemToSolve"];
                deviation.Subject = collection["Subject"];
                deviation.Solution = collection["MySolution"];

                // Created and CreatedBy are set only for a new record, whose Id is still 0 before
                // Insert; an existing record keeps its original values.
                if (deviation.Id == 0)
                {
                    deviation.Created = DateTime.Now;
                    deviation.CreatedBy = User.Identity.Name;
                }

                deviation.Updated = DateTime.Now;
                deviation.UpdatedBy = User.Identity.Name;


                //Logic
                if (deviation.Id > 0)
                {
                    // This branch is reached only for a record loaded by the lookup above, so
                    // id.Value holds the id that was looked up.
                    DeviationRepository.Update(deviation, id.Value);
                }
                else
                {
                    DeviationRepository.Insert(deviation);
                    // Only new records are bound to the user; an existing record has already
                    // passed the ownership check.
                    DeviationRepository.BindUser(new[] { this.UserContext().UserId }, deviation.Id);
                }
               
                // As in SaveDraft, one file is added per call, and any earlier attachments of a
                // resubmitted deviation are not touched here.
                if (files != null)
                {
                    var extension = Path.GetExtension(files.FileName);
                    var fileName = Path.GetFileNameWithoutExtension(files.FileName);
                    int size = files.ContentLength;
                    var contentType = files.ContentType;
                    var data = DalleLia.Helpers.FileHelper.ReadFully(files.InputStream);
                    new UploadedFile()
                    {
                        FileContent = data,
                        FileContentType = contentType,
                        FileExtension = extension,
                        Filename = fileName,
                        Filesize = size,
                        DeviationId = deviation.Id
                    }.Insert();

                }

                //End of logic
                return Success(deviation);
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }


        /// <summary>
        /// Returns one page of the user's deviations of the named type, passing limit and page
        /// straight through. The match is case-sensitive, so any other text, including "All",
        /// "draft" or null, leaves DeviationTypeEnum.None.
        /// </summary>
        public XmlResult List(int limit, int page, string proposaltype)
        {
            DeviationTypeEnum selectedType = DeviationTypeEnum.None;
            switch (proposaltype)
            {
                case "Draft":
                    selectedType = DeviationTypeEnum.Draft;
                    break;
                case "Unhandled":
                    selectedType = DeviationTypeEnum.Unhandled;
                    break;
                case "Pending":
                    selectedType = DeviationTypeEnum.Pending;
                    break;
                case "Postponed":
                    selectedType = DeviationTypeEnum.Postponed;
                    break;
            }

            var list = DeviationRepository.GetPagedView(limit, page,selectedType,this.UserContext().UserId);

            return this.PagedResult(list);
        }

        /// <summary>
        /// Builds the navigation tree: a root with four leaves, All, Draft, Unhandled and
        /// Postponed, each labelled with a count of the user's deviations. For example, five
        /// records that include two drafts give "All deviations (5)" and "Drafts (2)".
        /// </summary>
        public XmlResult MyProposals()
        {
            var treeitems = new List<proposaltreeitem>();

            var mydeviations = DeviationRepository.GetByUserId(this.UserContext().UserId);

            // The All count includes records of every type, including those with no DeviationType.
            treeitems.Add(new proposaltreeitem() { id="All",text=string.Format("All deviations ({0})",mydeviations.Count()),leaf=true});

            treeitems.Add(new proposaltreeitem()
            {
                id = "Draft",
                text = string.Format("Drafts ({0})", mydeviations.Where(p=>p.DeviationType==(int)DeviationTypeEnum.Draft && p.DeviationType.HasValue).Count()),
                leaf = true
            });

            treeitems.Add(new proposaltreeitem()
            {
                id = "Unhandled",
                text = string.Format("Unhandled ({0})", mydeviations.Where(p => p.DeviationType == (int)DeviationTypeEnum.Unhandled && p.DeviationType.HasValue).Count()),
                leaf=true
            });

            treeitems.Add(new proposaltreeitem()
            {
                id = "Postponed",
                text = string.Format("Postponed ({0})", mydeviations.Where(p => p.DeviationType == (int)DeviationTypeEnum.Postponed && p.DeviationType.HasValue).Count()),
                leaf = true
            });

            // Only the root has children, and its leaf flag keeps the default false.
            object root = new proposaltreeitem() { text = "Root", id = "root", children = treeitems };
            return new XmlResult(root);
        }

    }


    /// <summary>
    /// Tree node used by MyProposals; leaf is true for the nodes that have no children, and
    /// children is left null on them.
    /// </summary>
    public class proposaltreeitem
    {
        public proposaltreeitem()
        {

        }
        public string id { get; set; }
        public string text { get; set; }
        public List<proposaltreeitem> children { get; set; }
        public bool leaf { get; set; }


    }
}

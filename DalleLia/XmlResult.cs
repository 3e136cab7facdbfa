/*
 * writes the object given to the constructor into the HTTP response as XML with content type
 * text/xml.
 */
using System.Web.Mvc;
using System.Xml.Serialization;

namespace DalleLia
{
    /// <summary>
    /// action result that writes any object out as XML
    /// </summary>
    public class XmlResult : ActionResult
    {
        private readonly object _data;

        public XmlResult(object data)
        {
            _data = data;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "text/xml";
            // serializes by the runtime type so the concrete members are written; a null object
            // throws here.
            new XmlSerializer(_data.GetType()).Serialize(response.Output, _data);
        }
    }
}

/*
 * Adds HandleErrorAttribute to every MVC action, turning unhandled exceptions into the Error view.
 */
using System.Web.Mvc;

namespace DalleLia
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}

/*
 * Runs before the application starts. It builds one StructureMap container through IoC.Initialize
 * and installs that container as the dependency resolver for both MVC and Web API, so controllers
 * of either kind are created from the same registrations.
 */
using DalleLia.Controllers;
using DalleLia.DependencyResolution;
using StructureMap;
using StructureMap.Graph;
using System.Web;
using System.Web.Http;
using System.Web.Http.Dependencies;
using System.Web.Mvc;

[assembly: PreApplicationStartMethod(typeof(DalleLia.App_Start.StructuremapMvc), "Start")]

namespace DalleLia.App_Start
{
    /// <summary>
    /// Structure map MVC bindings
    /// </summary>
    public static class StructuremapMvc
    {
        public static void Start()
        {
            var container = IoC.Initialize();
         
            DependencyResolver.SetResolver(new StructureMapDependencyResolver(container));

            // Install our Structuremap-powered Web API Dependency Resolver
            GlobalConfiguration.Configuration.DependencyResolver =
                new StructureMapDependencyResolver(container);
        }
    }
}

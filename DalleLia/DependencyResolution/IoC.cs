/*
 * Builds the StructureMap container. It scans three assemblies with default conventions, then
 * explicitly maps the four service interfaces that BaseController receives by setter injection,
 * and returns the container to the caller.
 */
using CommonServiceLocator;
using System.Web.Http;
using StructureMap;
using DalleLia.CommonInterfaces;
using DalleLia.Data.Business.Interface;
using DalleLia.Data.Business;
using DalleLia.Data.Business.Services;


namespace DalleLia.DependencyResolution
{
    public static class IoC
    {
        public static IContainer Initialize()
        {
            var container = new Container(x =>
            {
                x.Scan(scan =>
                {
                    scan.Assembly("DalleLia");
                    scan.Assembly("DalleLia.Data");
                    scan.Assembly("DalleLia.CommonInterfaces");
                    // Default conventions pair an interface IName with a class Name in the scanned
                    // assemblies; the For/Use lines below pin those four mappings explicitly.
                    scan.WithDefaultConventions();
                });
                x.For<IAuthorizationService>().Use<AuthorizationService>();
                x.For<IUserRepository>().Use<UserRepository>();
                x.For<IDeviationRepository>().Use<DeviationRepository>();
                x.For<INewsItemRepository>().Use<NewsItemRepository>();
            });

            return container;
        }
    }
}

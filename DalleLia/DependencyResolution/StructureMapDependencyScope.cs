/*
 * Adapts a StructureMap container to Web API's IDependencyScope and to the Common Service Locator
 * base class. Abstract and interface types use TryGetInstance, which returns null when nothing is
 * registered, so Web API can fall back to its own defaults. Concrete types use GetInstance, which
 * StructureMap can build even without a registration. Dispose disposes the wrapped container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http.Dependencies;
using CommonServiceLocator;
using StructureMap;

namespace DalleLia.DependencyResolution
{
    public class StructureMapDependencyScope : ServiceLocatorImplBase, IDependencyScope
    {
        protected readonly IContainer Container;

        public StructureMapDependencyScope(IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            Container = container;
        }



        /// <summary>
        /// For a scope from BeginScope this disposes the nested container and its per-scope
        /// instances; for the root resolver it disposes the whole container.
        /// </summary>
        public void Dispose()
        {
            Container.Dispose();
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                // A null type yields null instead of an exception.
                return null;
            }

            if (serviceType.IsAbstract || serviceType.IsInterface)
            {
                return Container.TryGetInstance(serviceType);
            }
            return Container.GetInstance(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return Container.GetAllInstances(serviceType).Cast<object>();
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return Container.GetAllInstances(serviceType).Cast<object>();

        }

        /// <summary>
        /// Without a key this behaves like GetService; with a key it asks for that named instance,
        /// and GetInstance throws if none exists.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (string.IsNullOrEmpty(key))
            {

                if (serviceType.IsAbstract || serviceType.IsInterface)
                {
                    return Container.TryGetInstance(serviceType);
                }
                return Container.GetInstance(serviceType);


            }
            return Container.GetInstance(serviceType, key);
        }
    }
}

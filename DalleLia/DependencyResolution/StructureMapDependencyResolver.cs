/*
 * Web API dependency resolver over StructureMap. Each BeginScope wraps a nested container, so
 * instances created within a request are disposed with that scope.
 */
using System.Web;
using System.Web.Http.Dependencies;
using StructureMap;

namespace DalleLia.DependencyResolution
{
    public class StructureMapDependencyResolver : StructureMapDependencyScope, IDependencyResolver
    {
        public StructureMapDependencyResolver(IContainer container) : base(container)
        {
        }

        public IDependencyScope BeginScope()
        {
            var child = Container.GetNestedContainer();
            return new StructureMapDependencyResolver(child);
        }
    }
}

/*
 * Declares an app initializer interface and class that add nothing to their base types and pass
 * the service provider straight to the base constructor.
 */
using pE.Services.AppInitializer;

namespace Extensions.Services.AppInitializer
{
    public interface IAppInitializer : IAppInitializerBase
    {
    }

    public class AppInitializer : AppInitializerBase, IAppInitializer
    {
        public AppInitializer(IServiceProvider serviceProvider) : base(serviceProvider)
        {
            
        }
    }
}

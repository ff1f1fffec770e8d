/*
 * Declares an empty interface and a class implementing it, whose constructor ignores the service
 * provider it receives.
 */
namespace pE.Services.AppInitializer
{
    public interface IAppInitializerBase
    {
    }

    public class AppInitializerBase : IAppInitializerBase
    {
        public AppInitializerBase(IServiceProvider serviceProvider)
        {
        }
    }
}

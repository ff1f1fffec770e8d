/*
 * Declares a global-state interface and class that add nothing to their base types and only
 * forward the service provider to the base constructor.
 */
using Extensions.Services.Platform;

namespace Extensions.Services.GlobalState
{
    public interface IGlobalState : pE.Services.GlobalState.IGlobalStateBase
    {
    }

    public class GlobalState : pE.Services.GlobalState.GlobalStateBase, IGlobalState
    {
        public GlobalState(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }





    }
}

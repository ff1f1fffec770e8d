/*
 * Declares an empty model class whose only member is a parameterless constructor.
 */
namespace Extensions.Services.AppState
{
    public class AppStateModel
    {
        public AppStateModel()
        {

        }
    }
}

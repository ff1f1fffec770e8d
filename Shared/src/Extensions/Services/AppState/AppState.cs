/*
 * Adds two string values to the base app state, a Unix-timestamp location and location info, each
 * with an update method and a presence check based on emptiness. Writes go through SetProperty,
 * which drops unchanged values. Both setters pass notify: false, so these updates change the
 * stored value without raising OnChange.
 */
using pE.Services.AppState;

namespace Extensions.Services.AppState
{
    public interface IAppState : IAppStateBase
    {
        event Action OnChange;
        string Location_UnixTS { get; }
        void UpdateLocation_UnixTS(string location_UnixTS);
        bool HasLocation_UnixTS();

        string LocationInfo { get; }
        void UpdateLocationInfo(string locationInfo);
        bool HasLocationInfo();


    }

    public class AppState : AppStateBase, IAppState
    {
        private string _location_UnixTS = string.Empty;
        private string _locationInfo = string.Empty;

        public AppState(IServiceProvider serviceProvider) : base(serviceProvider)
        {
            
        }

        /// <summary>
        /// Compares using the default equality comparer, so writing "abc" over "abc" returns false
        /// and leaves both the field and the subscribers untouched. Only a real change is stored
        /// and reported as true.
        /// </summary>
        private bool SetProperty<T>(
                ref T field,
                T value,
                bool notify = true)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;

            if (notify)
                NotifyStateChanged();

            return true;
        }

        private void NotifyStateChanged()
        {
            if (OnChange is null)
                return;

            // Each handler is called on its own so that one throwing subscriber does not stop the
            // ones after it. A disposed subscriber is skipped silently, and any other exception is
            // logged at Error level.
            foreach (Delegate d in OnChange.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (ObjectDisposedException)
                {
                    // suscriptor ya no existe → ignorar
                }
                catch (Exception ex)
                {
                    LogVoid(
                        $"State subscriber failed: {ex.Message}",
                        AppLogLevel.Error);
                }
            }
        }

        public event Action? OnChange;

        public string Location_UnixTS
        {
            get => _location_UnixTS;
            private set => SetProperty(ref _location_UnixTS, value, notify: false);
        }
        public void UpdateLocation_UnixTS(string location_UnixTS) => Location_UnixTS = location_UnixTS;
        /// <summary>
        /// Only the empty string counts as absent, so a null passed to UpdateLocation_UnixTS reads
        /// as present.
        /// </summary>
        public bool HasLocation_UnixTS() => _location_UnixTS != string.Empty;

        public string LocationInfo
        {
            get => _locationInfo;
            private set => SetProperty(ref _locationInfo, value, notify: false);
        }
        public void UpdateLocationInfo(string locationInfo) => LocationInfo = locationInfo;
        public bool HasLocationInfo() => _locationInfo != string.Empty;





    }
}

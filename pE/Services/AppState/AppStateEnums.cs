namespace pE.Services.AppState
{
    /// <summary>
    /// The root component (Routes) renders by this status: APP_INIT and SUCCESS show AppStartup,
    /// APP_READY_STARTUP the app's Startup, APP_READY the router.
    /// </summary>
    public enum APP_LOADING_STATUS
    {
        APP_INIT = 0,
        APP_READY_STARTUP,
        SUCCESS,
        APP_READY,
        READY_TO_RESTART
    }

    /// <summary>
    /// Compared by name with IAppStateBase.UserRole.
    /// </summary>
    public enum UserRoleEnum
    {
        Guest = 0,
        User,
        App,
        Test,
        Settings,
        Admin
    }

    public enum AppLogLevel
    {
        Info = 0,
        Error
    }
}

namespace nortetix.UI.Services;

/// <summary>
/// Layer kinds used by the layer stack in IEventStateService. The numeric values do not follow the
/// level order, since P11PageNative is 6 and has no level. P11Modal and P11MessageBox share level
/// 4.
/// </summary>
public enum UiLayerType
{
    /// <summary>
    /// Native UI Drawer (Lv 1)
    /// </summary>
    P11DrawerNative = 0,

    /// <summary>
    /// Web menu overlay / floating helper panel (Lv 2)
    /// </summary>
    P11FloatingPanel = 1,

    /// <summary>
    /// Native UI Modal or Native Page Overlay (Lv 3)
    /// </summary>
    P11ModalNative = 2,

    /// <summary>
    /// General UI Modal component (Lv 4)
    /// </summary>
    P11Modal = 3,

    /// <summary>
    /// Message Box overlay (Lv 4)
    /// </summary>
    P11MessageBox = 4,

    /// <summary>
    /// Toast / Snackbar notification (Lv 5)
    /// </summary>
    P11Toast = 5,

    /// <summary>
    /// Standard Web Layer or Native Page inside the app
    /// </summary>
    P11PageNative = 6
}

/*
 * Shows the current location as a button and, on click, reads all locations and opens a dialog
 * listing them. OnClickOpen fills list_location and shows the dialog only when the read succeeds;
 * otherwise a message box explains and the dialog stays closed. Choosing a location runs
 * SelectLocation, which writes it to device storage and app state, closes the dialog and finally
 * invokes LoadOrdersCart, so the parent reloads orders for the new location.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Shared.Pages.Forms;

/// <summary>
/// A button with the current location that opens the list of locations. Picking one stores it
/// as Forms/Location does and lets the page load that location's orders.
/// </summary>
public class SelectLocationModal : ComponentBase
{
    [Inject] private Services.Db.LocationService _locationService { get; set; }
    [Inject] private Extensions.Services.AppState.IAppState _appState { get; set; } = default!;
    [Inject] private pE.Services.Platform.IPlatformBase _platform { get; set; } = default!;
    [Inject] private nortetix.UI.Services.IMessageBoxService MessageBoxService { get; set; } = default!;

    /// <summary>
    /// Invoked after a location is chosen and stored; with no handler bound, InvokeAsync completes
    /// without doing anything.
    /// </summary>
    [Parameter] public EventCallback LoadOrdersCart { get; set; }

    /// <summary>
    /// Null until the first successful read, which is why the body checks for null.
    /// </summary>
    private List<pE.DbApp.Models.LocationModel> list_location;
    private bool IsVisibleModalLocation = false;
    /// <summary>
    /// One id per instance for the dialog.
    /// </summary>
    private Guid idLocation = System.Guid.NewGuid();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<nortetix.UI.P11Button>(0);
        // The button shows the stored location text, or a translated placeholder while none is
        // set.
        builder.AddComponentParameter(1, "Text", string.IsNullOrEmpty(_appState.LocationInfo) ? _appState.T("Location not loaded") : _appState.LocationInfo);
        builder.AddComponentParameter(2, "IconClass", "bi bi-geo-alt");
        builder.AddComponentParameter(3, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineWarning);
        builder.AddComponentParameter(4, "Size", nortetix.UI.Size.Small);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickOpen));
        builder.CloseComponent();

        // While closed, the dialog is not rendered at all, so each opening builds it anew from the
        // freshly read list_location.
        if (!IsVisibleModalLocation)
            return;

        RenderFragment headerContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-flex align-items-center w-100");
            content.AddMarkupContent(2, "<i class=\"bi bi-geo-alt text-warning fs-4 me-3\"></i>");
            content.OpenElement(3, "h5");
            content.AddAttribute(4, "class", "modal-title text-warning fw-bold mb-0");
            content.AddContent(5, _appState.T("Change location"));
            content.CloseElement();
            content.CloseElement();
        };

        RenderFragment bodyContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-grid gap-3");
            if (list_location != null)
            {
                foreach (var item in list_location)
                {
                    content.OpenComponent<nortetix.UI.P11Button>(2);
                    content.AddComponentParameter(3, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineWarning);
                    // Each iteration has its own item variable, so every button selects its own
                    // location.
                    content.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectLocation(item)));
                    // The button content is a fragment with the name in bold on one line and the
                    // details below it.
                    content.AddComponentParameter(5, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenElement(0, "span");
                        text.AddAttribute(1, "class", "fw-bold d-block");
                        text.AddContent(2, item.DisplayName);
                        text.CloseElement();
                        text.OpenElement(3, "small");
                        text.AddContent(4, item.Details);
                        text.CloseElement();
                    }));
                    content.CloseComponent();
                }
            }
            content.CloseElement();
        };

        builder.OpenComponent<nortetix.UI.P11ModalNative>(6);
        // Closing through the modal only hides it; the stored location stays as it was.
        builder.AddComponentParameter(7, "OnClose", EventCallback.Factory.Create(this, () => IsVisibleModalLocation = false));
        builder.AddComponentParameter(8, "Id", idLocation);
        // There is no footer, because picking a location is the only action and it closes the
        // dialog.
        builder.AddComponentParameter(9, "IsFooterHide", true);
        builder.AddComponentParameter(10, "NativeDevice", _appState.NativeDeviceType);
        builder.AddComponentParameter(11, "CloseButtonText", _appState.T("Back"));
        builder.AddComponentParameter(12, "CloseButtonIconCss", _appState.NativeDeviceType == nortetix.UI.NativeDevice.iOS ? "bi bi-chevron-left" : null);
        builder.AddComponentParameter(13, "AriaLabelledby", _appState.T("Location modal window"));
        builder.AddComponentParameter(14, "CssClassContent", "bg-dark border border-warning rounded-4");
        builder.AddComponentParameter(15, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
        builder.AddComponentParameter(16, "CssClassBody", "bg-dark bg-gradient py-4");
        builder.AddComponentParameter(17, "Visible", IsVisibleModalLocation);
        builder.AddComponentParameter(18, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisibleModalLocation = value));
        builder.AddComponentParameter(19, "HeaderContent", headerContent);
        builder.AddComponentParameter(20, "BodyContent", bodyContent);
        builder.CloseComponent();
    }

    /// <summary>The list is read anew each time the dialog opens.</summary>
    private async Task OnClickOpen()
    {
        try
        {
            var res = await _locationService.Select();
            // On a failed read IsVisibleModalLocation stays false, so nothing opens and the
            // message box is the only feedback.
            if (res != null && res.out_list != null)
            {
                list_location = res.out_list;
                IsVisibleModalLocation = true;
            }
            else
            {
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadLocation"));
        }
    }

    /// <summary>
    /// Stored on the device under the key Forms/Location and Startup use, and in app state with the
    /// same "Details , DisplayName" text.
    /// </summary>
    private async Task SelectLocation(pE.DbApp.Models.LocationModel _item)
    {
        // The key is "location__" followed by the application name, so each application on the
        // device keeps its own location.
        await _platform.SetAsync("location__" + pE.Utility.Appl.ApplicationName, _item.UnixTS);
        _appState.UpdateLocation_UnixTS(_item.UnixTS);
        // For example, Details "X" and DisplayName "Y" give "X , Y", which is the text the button
        // shows.
        _appState.UpdateLocationInfo(_item.Details + " , " + _item.DisplayName);
        // The dialog closes before LoadOrdersCart runs, so the parent reloads with app state
        // already holding the new location.
        IsVisibleModalLocation = false;
        await LoadOrdersCart.InvokeAsync();
    }
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace nortetix.UI
{
    /// <summary>
    /// Represents a customizable button component with support for Bootstrap themes and icons.
    /// </summary>
    public partial class P11Button : ComponentBase, IDisposable
    {
        /// <summary>
        /// Information, if there was a configuration error within the parameters, so the Button will not be rendered correct.
        /// </summary>
        protected bool _hasConfigurationError = false;

        /// <summary>
        /// The concrete configuration error, that occurred due to an not evaluated parameter.
        /// </summary>
        protected string? _configurationErrorMessage = null;

        /// <summary>
        /// When set, the control displaying the value assigns it to the aria-live attribute.
        /// </summary>
        protected string? _currentAriaLiveMessage;


        /// <summary>
        /// Tracks the previous loading state to detect changes.
        /// </summary>
        protected bool _previousIsLoading = false;

        /// <summary>
        /// Provides a way to invalidate CancellationToken, so an announcement is set only for a period of time.
        /// </summary>
        protected CancellationTokenSource? _cancellationTokenSource;


        /// <summary>
        /// Information to the component, that it already called the Dispose method, so it can perform further steps depending on that.
        /// </summary>
        protected bool IsDisposed = false;

        /// <summary>
        /// Gets or sets the text displayed on the button.
        /// </summary>
        [Parameter]
        public string Text { get; set; } = null;

        /// <summary>
        /// Gets or sets the size of the button.
        /// </summary>
        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        /// <summary>
        /// Gets or sets the content of the button as a <see cref="RenderFragment"/>.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Gets or sets the button variant.
        /// <para>  
        /// If this parameter is not provided, the default is <see cref="nortetix.UI.ButtonVariant.Primary"/>.  
        /// </para>
        /// </summary>
        [Parameter]
        public ButtonVariant? ButtonVariant { get; set; }

        /// <summary>
        /// Gets or sets the HTML input type for the button.
        /// <para>
        /// Default is <see cref="HtmlType.Button"/>. This ensures that no default form submission behavior
        /// is triggered when the button is clicked. If you want the button to act as a form submission button,
        /// explicitly set it to <see cref="HtmlType.Submit"/>.
        /// </para>
        /// </summary>
        [Parameter]
        public HtmlType HtmlType { get; set; } = HtmlType.Button;

        /// <summary>
        /// Gets or sets the CSS class for an icon to display on the button (e.g., Bootstrap icon classes like "bi bi-save").
        /// </summary>

        /// <remarks>
        /// <para>
        /// When this parameter is used to render an icon-only button, it is <strong>highly recommended</strong>
        /// to also provide the <see cref="AriaLabel"/> parameter. This ensures that the button can be properly
        /// identified and announced by screen readers, which improves accessibility.
        /// </para>
        /// </remarks>

        [Parameter]
        public string? IconClass { get; set; }

        /// <summary>
        /// Gets or sets the position of the icon and/or content within the button.
        /// <para>
        /// The default position is the beginning of the button, unless loading, in which case the spinner
        /// always appears at the start.
        /// </para>
        /// </summary>
        [Parameter]
        public IconPosition IconPosition { get; set; } = IconPosition.Start;

        /// <summary>
        /// Determines if the button is disabled.
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; } = false;

        /// <summary>
        /// Gets or sets the <c>aria-label</c> attribute for screen readers.
        /// <para>
        /// Recommended for icon-only buttons to provide an accessible description.
        /// </para>
        /// </summary>
        [Parameter]
        public string? AriaLabel { get; set; }

        /// <summary>
        /// Gets or sets the <c>title</c> attribute, displayed as a tooltip.
        /// </summary>
        [Parameter]
        public string? Title { get; set; }

        /// <summary>
        /// Callback for click events.
        /// </summary>
        [Parameter]
        public EventCallback<MouseEventArgs> OnClick { get; set; }

        /// <summary>
        /// Callback for focus events.
        /// </summary>
        [Parameter]
        public EventCallback<FocusEventArgs> OnFocus { get; set; }

        /// <summary>
        /// Callback for blur events (when the button loses focus).
        /// </summary>
        [Parameter]
        public EventCallback<FocusEventArgs> OnBlur { get; set; }

        /// <summary>
        /// Callback for double-click events.
        /// </summary>
        [Parameter]
        public EventCallback<MouseEventArgs> OnDoubleClick { get; set; }

        /// <summary>
        /// Callback for context menu events (right-click).
        /// </summary>
        [Parameter]
        public EventCallback<MouseEventArgs> OnContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the Bootstrap data-bs-toggle attribute (e.g., "modal", "dropdown").
        /// </summary>
        [Parameter]
        public string? ToggleDataBsToggle { get; set; }

        /// <summary>
        /// Gets or sets the Bootstrap data-bs-target attribute (e.g., "#myModalId").
        /// </summary>
        [Parameter]
        public string? ToggleDataBsTarget { get; set; }

        /// <summary>
        /// Gets or sets the Bootstrap data-bs-dismiss attribute (e.g., "modal", "alert").
        /// </summary>
        [Parameter]
        public string? DismissDataBsDismiss { get; set; }

        /// <summary>
        /// Gets or sets a string of inline CSS styles to be applied to the button.
        /// </summary>
        [Parameter]
        public string? Style { get; set; }

        /// <summary>
        /// Gets or sets an additional CSS class for the button.
        /// </summary>
        [Parameter]
        public string? CssClass { get; set; }

        /// <summary>
        /// Gets or sets a dictionary of additional attributes to apply to the button.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = new();

        /// <summary>
        /// Gets or sets a flag to skip configuration validation.
        /// </summary>
        [Parameter]
        public bool SkipValidation { get; set; } = false;

        /// <summary>
        /// Determines if the button is in a loading state, preventing interactions with it.
        /// </summary>
        [Parameter]
        public bool IsLoading { get; set; } = false;

        /// <summary>
        /// Gets or sets the loading text of the button.
        /// </summary>
        [Parameter]
        public string LoadingText { get; set; } = "Loading...";

        /// <summary>
        /// Gets or sets the announcement to make when the button transitions from a non-loading to a loading state.
        /// Example: "Loading data, please wait."
        /// </summary>
        [Parameter]
        public string? LoadingStartAnnouncement { get; set; }

        /// <summary>
        /// Gets or sets the announcement to make when the button transitions from a loading to a non-loading state.
        /// Example: "Data loaded successfully."
        /// </summary>
        [Parameter]
        public string? LoadingEndAnnouncement { get; set; }

        /// <summary>
        /// Called when the component's parameters are set.
        /// Validates the configuration and sets up ARIA announcements.
        /// </summary>
        protected override void OnParametersSet()
        {
            // Rethrowing keeps the original stack trace, so this try block changes no behaviour;
            // any exception still reaches the renderer and the surrounding component tree.
            try
            {
                base.OnParametersSet();
                // Both error fields are rebuilt on every parameter pass, so a fixed configuration
                // clears the warning box on the next render instead of leaving it stuck.
                _hasConfigurationError = false; // Reset error state
                _configurationErrorMessage = null; // Reset error message

                // All checks add to one builder so that several problems are shown together in a
                // single message rather than only the first one.
                var errors = new StringBuilder();

                // --- 1. Accessibility Checks (Critical Errors) ---
                bool hasVisibleText = !string.IsNullOrEmpty(Text);
                // A ChildContent that renders nothing still counts as visible content here, so an
                // empty fragment passes the accessibility check.
                bool hasChildContent = ChildContent != null;
                bool hasIcon = !string.IsNullOrEmpty(IconClass);

                // The icon counts as visible content, so an icon-only button skips the first error
                // and is caught by the icon-only warning below instead.
                bool hasVisibleContent = hasVisibleText || hasChildContent || hasIcon;
                // Title counts as a description here because the markup falls back to Title for
                // aria-label when AriaLabel is empty.
                bool hasScreenReaderDescription = !string.IsNullOrEmpty(AriaLabel) || !string.IsNullOrEmpty(Title);

                // This fires only when the button offers nothing at all, neither visible content
                // nor a text for screen readers.
                if (!hasVisibleContent && !hasScreenReaderDescription)
                {
                    errors.AppendLine(
                        "P11Button Configuration Error: The button has neither visible content " +
                        "(text/icon/Text property) nor a description for screen readers ('AriaLabel' or 'Title'). " +
                        "Please provide at least one of these options to ensure accessibility."
                    );
                }

                // --- 2. Icon-Only Button Accessibility (Strong Warning) ---
                if (!hasVisibleText && !hasChildContent && hasIcon && string.IsNullOrEmpty(AriaLabel))
                {
                    // A Title alone does not silence this warning, although it does satisfy the
                    // first check above.
                    errors.AppendLine(
                        "P11Button Configuration Warning: This is an icon-only button without visible text. " +
                        "The 'AriaLabel' parameter is strongly recommended for accessibility to provide a descriptive label for screen readers."
                    );
                }

                // --- 3. HtmlType.Submit Check ---
                if (this.HtmlType == HtmlType.Submit)
                {
                    // A disabled submit button without a handler is accepted, because it can never
                    // be clicked.
                    if (this.OnClick.HasDelegate == false && !this.IsDisabled)
                    {
                        errors.AppendLine(
                            "P11Button Configuration Error: 'HtmlType' is set to 'Submit', but no 'OnClick' handler was provided. " +
                            "Ensure the button either has click logic or is disabled."
                        );
                    }
                }

                // --- 4. IconClass Validation ---
                if (!string.IsNullOrEmpty(IconClass))
                {
                    // Matching is prefix-only and ignores case: "BI BI-save" and "fa-solid fa-x" pass,
                    // while "bi-save" alone produces the warning.
                    bool isBootstrapIcon = IconClass.StartsWith("bi bi-", StringComparison.OrdinalIgnoreCase);
                    bool isFontAwesomeIcon = IconClass.StartsWith("fa ", StringComparison.OrdinalIgnoreCase)
                        || IconClass.StartsWith("fa-", StringComparison.OrdinalIgnoreCase);

                    // This only adds a warning and does not block an unknown icon set; it still
                    // sets the error flag, which hides the button unless SkipValidation is true.
                    if (!isBootstrapIcon && !isFontAwesomeIcon)
                    {
                        errors.AppendLine(
                            $"P11Button Configuration Warning: The '{nameof(IconClass)}' parameter ('{IconClass}') " +
                            $"does not appear to be a standard Bootstrap Icon (bi bi-*) or FontAwesome Icon (fa *). " +
                            $"Please verify the correct class."
                        );
                    }
                }


                // Store collected errors if any were found
                if (errors.Length > 0)
                {
                    // Warnings and errors are treated the same way; any text in the builder
                    // disables the button and replaces it with the alert unless SkipValidation is
                    // set.
                    _hasConfigurationError = true;
                    // Trim removes the trailing newline that AppendLine leaves after the last
                    // message.
                    _configurationErrorMessage = errors.ToString().Trim();
                }

                // --- 5. ARIA Live Announcements Logic ---
                // Detect change in loading state
                if (IsLoading && !_previousIsLoading)
                {
                    // Stopping first makes sure a clear from the previous transition cannot wipe
                    // out the new message before its own three seconds are up.
                    StopAnnouncementTimer(); // Stop any previous announcementFirst
                    // With no start text the old message was already cancelled but
                    // _currentAriaLiveMessage keeps its last value, because only the timer ever
                    // sets it to null.
                    if (!string.IsNullOrEmpty(LoadingStartAnnouncement))
                    {
                        _currentAriaLiveMessage = LoadingStartAnnouncement;
                        StartAnnouncementTimer();
                    }
                }
                else if (!IsLoading && _previousIsLoading)
                {
                    // A fast loading→idle switch replaces the start announcement and restarts the
                    // clearing delay from zero.
                    StopAnnouncementTimer(); // Stop any previous announcement first
                    if (!string.IsNullOrEmpty(LoadingEndAnnouncement))
                    {
                        _currentAriaLiveMessage = LoadingEndAnnouncement;
                        StartAnnouncementTimer();
                    }
                }
                // This has to run after the comparisons above, otherwise a transition could never
                // be detected. The first render with IsLoading true counts as a transition, since
                // _previousIsLoading starts as false.
                _previousIsLoading = IsLoading; // Update previous state
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Handles the click event for the button, preventing execution if disabled or loading.
        /// </summary>
        /// <param name="e">The mouse event arguments from the click event.</param>
        /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
        protected async Task HandleOnClick(MouseEventArgs e)
        {
            // The markup already disables the button in these states; this repeats the check in
            // code because a click event can still arrive while the disabled state is changing.
            if (IsDisabled || IsLoading || (_hasConfigurationError && !SkipValidation))
            {
                return;
            }

            if (OnClick.HasDelegate)
            {
                await OnClick.InvokeAsync(e);
            }
        }

        /// <summary>
        /// Handles the focus event for the button.
        /// </summary>
        /// <param name="e">The focus event arguments.</param>
        protected async Task HandleOnFocus(FocusEventArgs e)
        {
            if (OnFocus.HasDelegate)
            {
                await OnFocus.InvokeAsync(e);
            }
        }

        /// <summary>
        /// Handles the blur event for the button (when it loses focus).
        /// </summary>
        /// <param name="e">The focus event arguments.</param>
        protected async Task HandleOnBlur(FocusEventArgs e)
        {
            if (OnBlur.HasDelegate)
            {
                await OnBlur.InvokeAsync(e);
            }
        }

        /// <summary>
        /// Handles the double-click event for the button.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        protected async Task HandleOnDoubleClick(MouseEventArgs e)
        {
            if (OnDoubleClick.HasDelegate)
            {
                await OnDoubleClick.InvokeAsync(e);
            }
        }

        /// <summary>
        /// Handles the context menu event for the button (right-click).
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        protected async Task HandleOnContextMenu(MouseEventArgs e) // Handles the 'oncontextmenu' (right-click) event.
        {
            if (OnContextMenu.HasDelegate)
            {
                await OnContextMenu.InvokeAsync(e);
            }
        }

        /// <summary>
        /// Computes the CSS classes for the button, including custom and variant classes.
        /// </summary>
        protected string ButtonClasses =>
            $"{(string.IsNullOrEmpty(CssClass) ? "" : CssClass + " ")}" +
            $"btn btn-{(this.ButtonVariant ?? nortetix.UI.ButtonVariant.Primary).ToString().ToLower().Replace("outline", "outline-")}" +
            $"{((this.Size) switch { Size.Small => " btn-sm", Size.Large => " btn-lg", _ => "" })}" +
            $"{(AdditionalAttributes.ContainsKey("class") && !string.IsNullOrWhiteSpace(AdditionalAttributes["class"]?.ToString()) ? " " + AdditionalAttributes["class"] : "")}";

        /// <summary>
        /// Starts a timer to clear the ARIA live announcement message after a delay.
        /// </summary>
        protected void StartAnnouncementTimer()
        {
            // The previous source is cancelled here but not disposed. Callers in this class call
            // StopAnnouncementTimer first, which disposes it.
            _cancellationTokenSource?.Cancel(); // Cancel any previous timer
            // The lambda reads the field rather than a local copy, so a later replacement or
            // disposal before the delay starts can make it use a different or disposed source.
            _cancellationTokenSource = new CancellationTokenSource();

            // The task runs without being awaited; its only result is either clearing the message
            // or being cancelled silently.
            Task.Run(async () =>
            {
                try
                {
                    // The message stays set for 3000 ms, which gives screen readers time to pick
                    // up the polite live region before it is emptied.
                    await Task.Delay(3000, _cancellationTokenSource.Token);

                    // InvokeAsync moves the state change back onto the renderer's synchronization
                    // context, because Task.Run continues on a thread-pool thread.
                    await InvokeAsync(() =>
                    {
                        // This stops StateHasChanged from being called on a component that has
                        // already been disposed, if the delay finishes after Dispose was called.
                        if (IsDisposed == false)
                        {
                            _currentAriaLiveMessage = null;
                            StateHasChanged();
                        }
                    });
                }
                catch (TaskCanceledException)
                {
                    // Ignore if the timer was cancelled
                }
            });
        }
        /// <summary>
        /// Stops the timer for ARIA live announcements.
        /// </summary>
        protected void StopAnnouncementTimer()
        {
            // Cancelling before disposing lets a pending Delay end with TaskCanceledException,
            // which the timer catches.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }
        /// <summary>
        /// Stops the timer for ARIA live announLements as the component is being disposed.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before cancelling, so a clear callback that is already queued sees
            // the disposed state and does nothing.
            this.IsDisposed = true;
            StopAnnouncementTimer();
        }
    }
}

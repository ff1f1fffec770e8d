/*
 * Renders a day-long time-slot picker: the day is cut into 1440 / SlotSize slots held in a bool
 * array. Each hour from ViewRangeStartHour up to ViewRangeEndHour is drawn as a donut button that
 * can expand into per-slot checkboxes. Incoming 1-based OccupiedSlotIndices are copied into the
 * array on every parameter set, and checkbox changes edit only the array. HandleAcceptAction turns
 * the array back into an ascending 1-based list for OccupiedSlotIndicesChanged, either from the
 * accept button or after each toggle when EnableInstantBinding is on. An out-of-range slot id
 * replaces the whole UI with an error panel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace nortetix.UI;

/// <summary>
/// Parameters fall into three groups: data with its two-way change callbacks, colors pasted into
/// inline style strings as given, and texts where an empty string hides the element that would show
/// them.
/// </summary>
public class P11SlotPlanner : ComponentBase
{
    /// <summary>
    /// Default is the first 8 hex characters of a new Guid, so each instance gets its own prefix
    /// for checkbox ids and label for attributes. A caller-supplied value needs the same uniqueness
    /// on the page.
    /// </summary>
    [Parameter] public string ComponentId { get; set; } = Guid.NewGuid().ToString("N").Substring(0, 8);
    /// <summary>
    /// Minutes per slot; zero or negative is reset to 5 in InitializeStructure. Counts use integer
    /// division: 5 gives 288 slots per day and 12 per hour, 15 gives 96 and 4.
    /// </summary>
    [Parameter] public int SlotSize { get; set; } = 5; 
    /// <summary>
    /// Inclusive first hour of the grid; the loop stops before ViewRangeEndHour, so 8 to 18 shows
    /// hours 08 through 17.
    /// </summary>
    [Parameter] public int ViewRangeStartHour { get; set; } = 8;
    [Parameter] public int ViewRangeEndHour { get; set; } = 18;
    /// <summary>
    /// Raised by OnStartHourChanged with the clamped value, so a bound parent receives the value
    /// actually shown.
    /// </summary>
    [Parameter] public EventCallback<int> ViewRangeStartHourChanged { get; set; }
    [Parameter] public EventCallback<int> ViewRangeEndHourChanged { get; set; }
    /// <summary>
    /// 1-based slot ids across the whole day: id n covers minutes (n-1)*SlotSize to n*SlotSize.
    /// With SlotSize 15, id 37 is 09:00 to 09:15. Null means no selection.
    /// </summary>
    [Parameter] public List<int> OccupiedSlotIndices { get; set; } = new();
    /// <summary>
    /// Receives a new list built by HandleAcceptAction, so the parent has to store it to keep the
    /// change.
    /// </summary>
    [Parameter] public EventCallback<List<int>> OccupiedSlotIndicesChanged { get; set; }
    /// <summary>
    /// Hides the whole range card (header, sliders or selects); the grid still uses
    /// ViewRangeStartHour and ViewRangeEndHour.
    /// </summary>
    [Parameter] public bool IsVisibleRangeSelection { get; set; } = true;
    /// <summary>
    /// True renders two sliders with a track preview that report on input; false renders two select
    /// lists that report on change.
    /// </summary>
    [Parameter] public bool UseRangeSelector { get; set; } = false;
    /// <summary>
    /// Only has an effect while EnableInstantBinding is false; with instant binding the button is
    /// not drawn.
    /// </summary>
    [Parameter] public bool IsVisibleAcceptButton { get; set; } = true;
    /// <summary>
    /// When true, every checkbox toggle runs HandleAcceptAction at once, raising
    /// OccupiedSlotIndicesChanged and then OnAccept.
    /// </summary>
    [Parameter] public bool EnableInstantBinding { get; set; } = false;
    [Parameter] public string CssClass { get; set; } = "";
    [Parameter] public string ButtonCssClass { get; set; } = "";
    [Parameter] public string AcceptButtonCssClass { get; set; } = "";
    [Parameter] public string AriaLabel { get; set; } = "Time Slot Planner";

    /// <summary>
    /// Used for selected slot labels, the selected arcs of the donut and the open hour button. The
    /// hour button appends "28" to this string as an alpha pair, which forms an eight-digit color
    /// when the value is six-digit hex like the default.
    /// </summary>
    [Parameter] public string ColorActive { get; set; } = "#0d6efd";
    /// <summary>
    /// Used for unselected slot labels, the donut's base ring and the slider track background.
    /// </summary>
    [Parameter] public string ColorInactive { get; set; } = "#e9ecef";
    [Parameter] public string ColorActiveCheck { get; set; } = "#ffffff";
    [Parameter] public string ColorInactiveCheck { get; set; } = "#333";
    [Parameter] public string ColorButton { get; set; } = "#9df79c";
    [Parameter] public string ColorButtonText { get; set; } = "#333";
    /// <summary>
    /// Background of every hour wrapper.
    /// </summary>
    [Parameter] public string ColorPanel { get; set; } = "#9df79c";
    /// <summary>
    /// Used for the processing-hours badge and the highlighted part of the slider track.
    /// </summary>
    [Parameter] public string ColorAccent { get; set; } = "#0d6efd";

    /// <summary>
    /// Badge text, followed by ": start:00 - end:00"; an empty string hides the badge.
    /// </summary>
    [Parameter] public string TextProcessingHours { get; set; } = "Processing hours";
    [Parameter] public string TextRangeSelection { get; set; } = "Range Selection";
    [Parameter] public string TextStartHour { get; set; } = "Start Hour";
    [Parameter] public string TextEndHour { get; set; } = "End Hour";
    /// <summary>
    /// An empty text with a non-empty icon leaves an icon-only button.
    /// </summary>
    [Parameter] public string TextAcceptButton { get; set; } = "ACCEPT SELECTION";
    [Parameter] public string IconAcceptButton { get; set; } = "bi bi-check-circle-fill";
    /// <summary>
    /// Awaited after OccupiedSlotIndicesChanged in HandleAcceptAction, so it runs second.
    /// </summary>
    [Parameter] public EventCallback OnAccept { get; set; }

    /// <summary>
    /// Slots per day, 1440 / SlotSize; bounds both the array length and the valid ids.
    /// </summary>
    private int _maxPossibleSlots;
    /// <summary>
    /// Working copy of the selection, where index = id - 1. Toggles change only this array until
    /// HandleAcceptAction publishes it. It is rebuilt from OccupiedSlotIndices on every parameter
    /// set, which drops toggles not yet accepted.
    /// </summary>
    private bool[] _slotStates = Array.Empty<bool>();
    /// <summary>
    /// While set, BuildRenderTree renders only the error panel and no controls.
    /// </summary>
    private bool _hasValidationError = false;
    private string _validationErrorMessage = string.Empty;

    /// <summary>
    /// Hour whose slot checkboxes are expanded. Null means all hours are collapsed, and at most one
    /// hour is open at a time.
    /// </summary>
    protected int? _activeHour = null;

    protected override void OnInitialized() => InitializeStructure();

    /// <summary>
    /// Runs on first render and each time the parent re-renders with parameters, so the array
    /// always mirrors the latest OccupiedSlotIndices.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Sizing must come first, because the mapping indexes _slotStates and needs its length to
        // match the current SlotSize.
        InitializeStructure();
        MapIncomingDataToState();
    }

    private void InitializeStructure()
    {
        // Writes back to the parameter so every later division by SlotSize sees a positive value.
        if (SlotSize <= 0) SlotSize = 5;
        _maxPossibleSlots = 1440 / SlotSize;
        
        // Reallocates only on a size change; otherwise the same array is kept and cleared by
        // MapIncomingDataToState.
        if (_slotStates.Length != _maxPossibleSlots) 
            _slotStates = new bool[_maxPossibleSlots];
    }

    private void MapIncomingDataToState()
    {
        // Clearing the flag first lets a corrected parameter set bring the grid back.
        _hasValidationError = false;
        Array.Clear(_slotStates, 0, _slotStates.Length);

        if (OccupiedSlotIndices == null) return;

        foreach (int id in OccupiedSlotIndices)
        {
            // Valid ids run from 1 to _maxPossibleSlots. With SlotSize 5 that is 1..288, so either
            // 0 or 289 sets the error.
            if (id < 1 || id > _maxPossibleSlots)
            {
                _hasValidationError = true;
                _validationErrorMessage = $"Configuration Mismatch: Slot #{id} exceeds the limit of {_maxPossibleSlots} slots for a {SlotSize} min interval.";
                // Stops at the first bad id. Ids before it stay marked, but nothing but the
                // message is rendered while the flag is set.
                return; 
            }
            _slotStates[id - 1] = true; 
        }
    }

    /// <summary>
    /// Scans the array in index order, so the list is ascending and duplicate input ids come back
    /// once. Example with SlotSize 15: indices 36 and 37 set give [37, 38].
    /// </summary>
    protected async Task HandleAcceptAction()
    {
        var resultList = new List<int>();
        for (int i = 0; i < _slotStates.Length; i++)
        {
            if (_slotStates[i]) resultList.Add(i+1);
        }
        // Raised even when nothing changed; an EventCallback with no delegate just completes.
        await OccupiedSlotIndicesChanged.InvokeAsync(resultList);
        if(OnAccept.HasDelegate) await OnAccept.InvokeAsync();
    }

    /// <summary>
    /// index is 0-based and comes from the checkbox lambda in BuildRenderTree.
    /// </summary>
    protected async Task OnSlotToggled(int index, ChangeEventArgs e)
    {
        // A checkbox change carries a bool in Value; null counts as unchecked.
        _slotStates[index] = (bool)(e.Value ?? false);
        
        if (EnableInstantBinding)
        {
            await HandleAcceptAction();
        }
    }

    // --- CSS HELPERS ---
    protected string GetHourButtonClasses(bool isActive) => 
        $"nortetix-hour-card-btn {(isActive ? "active" : "")} {(string.IsNullOrEmpty(ButtonCssClass) ? "" : ButtonCssClass)}".Trim();

    /// <summary>
    /// Trim drops the trailing space left when AcceptButtonCssClass is empty.
    /// </summary>
    protected string GetAcceptButtonClasses() => 
        $"btn fw-bold px-5 py-2 shadow-sm {(string.IsNullOrEmpty(AcceptButtonCssClass) ? "" : AcceptButtonCssClass)}".Trim();

    protected void ToggleHour(int hour)
    {
        // Clicking the open hour closes it; clicking another hour moves the expansion there.
        _activeHour = _activeHour == hour ? null : hour;
    }

    /// <summary>
    /// Left offset of the slider highlight as a percent of 24 hours, e.g. start 8 gives 33.33.
    /// Invariant culture keeps a dot as the decimal point inside the CSS value.
    /// </summary>
    protected string GetStartPercent() => (ViewRangeStartHour / 24.0 * 100.0).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    /// <summary>
    /// Highlight width: 8 to 18 gives 10 / 24 * 100 = 41.67.
    /// </summary>
    protected string GetRangeWidthPercent() => ((ViewRangeEndHour - ViewRangeStartHour) / 24.0 * 100.0).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

    protected void OnStartHourChanged(ChangeEventArgs e) {
        // Values that do not parse are ignored and nothing is raised.
        if(int.TryParse(e.Value?.ToString(), out int val)) {
            // Keeps start below end: with end 18, choosing 20 sets start to 17.
            ViewRangeStartHour = Math.Min(val, ViewRangeEndHour - 1);
            ViewRangeStartHourChanged.InvokeAsync(ViewRangeStartHour);
        }
    }
    protected void OnEndHourChanged(ChangeEventArgs e) {
        if(int.TryParse(e.Value?.ToString(), out int val)) {
            // Keeps end above start: with start 8, choosing 5 sets end to 9.
            ViewRangeEndHour = Math.Max(val, ViewRangeStartHour + 1);
            ViewRangeEndHourChanged.InvokeAsync(ViewRangeEndHour);
        }
    }

    /// <summary>
    /// Sequence numbers are constant per call site, including inside loops, so the renderer can
    /// match elements between renders. New calls need their own constant numbers rather than
    /// computed ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", $"nortetix-slotplanner-container {CssClass} p-3 rounded");
        __builder.AddAttribute(2, "role", "application");
        __builder.AddAttribute(3, "aria-label", AriaLabel);

        // An invalid slot id replaces every control with this message, so nothing can be toggled
        // or accepted until valid data arrives.
        if (_hasValidationError)
        {
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "alert alert-danger shadow-sm border-start border-4 border-danger");
            __builder.AddMarkupContent(6, "<h6 class=\"fw-bold\"><i class=\"bi bi-shield-lock-fill me-2\"></i> Safety Gating Active</h6>\r\n            ");
            __builder.OpenElement(7, "p");
            __builder.AddAttribute(8, "class", "mb-0 small");
            __builder.AddContent(9, _validationErrorMessage);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            if (IsVisibleRangeSelection) {
                __builder.OpenElement(10, "div");
                __builder.AddAttribute(11, "class", "card shadow-sm mb-4 border-0 bg-light");
                __builder.OpenElement(12, "div");
                __builder.AddAttribute(13, "class", "card-body p-3");

                // The header row is emitted only when at least one of its two texts is non-empty.
                if (!string.IsNullOrEmpty(TextProcessingHours) || !string.IsNullOrEmpty(TextRangeSelection)) {
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "d-flex justify-content-between align-items-center mb-3");
                    if (!string.IsNullOrEmpty(TextProcessingHours)) {
                        __builder.OpenElement(16, "span");
                        __builder.AddAttribute(17, "class", "badge px-3 py-2");
                        __builder.AddAttribute(18, "style", "background-color: " + ColorAccent + ";");
                        __builder.AddContent(19, TextProcessingHours);
                        __builder.AddContent(20, ": ");
                        __builder.AddContent(21, ViewRangeStartHour);
                        __builder.AddContent(22, ":00 - ");
                        __builder.AddContent(23, ViewRangeEndHour);
                        __builder.AddMarkupContent(24, ":00\r\n                                ");
                        __builder.CloseElement();
                    }
                    if (!string.IsNullOrEmpty(TextRangeSelection)) {
                        __builder.OpenElement(25, "span");
                        __builder.AddAttribute(26, "class", "small text-muted");
                        __builder.AddContent(27, TextRangeSelection);
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }

                // RANGE SELECTOR
                if (UseRangeSelector) {
                    // The start slider spans 0-23 and the end slider 1-24, so each leaves room for
                    // the other; the change handlers enforce the one-hour gap.
                    __builder.OpenElement(28, "input");
                    __builder.AddAttribute(29, "type", "range");
                    __builder.AddAttribute(30, "class", "form-range");
                    __builder.AddAttribute(31, "min", "0");
                    __builder.AddAttribute(32, "max", "23");
                    __builder.AddAttribute(33, "value", ViewRangeStartHour);
                    // oninput fires on every drag step, so the grid and track redraw while
                    // sliding.
                    __builder.AddAttribute(34, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnStartHourChanged));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(35, "\r\n                        ");
                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "nortetix-range-track my-2");
                    __builder.AddAttribute(38, "style", "height:8px; background:" + ColorInactive + "; border-radius:4px; position:relative; overflow:hidden;");
                    __builder.OpenElement(39, "div");
                    // Positioned by GetStartPercent and sized by GetRangeWidthPercent over a track
                    // that stands for 24 hours.
                    __builder.AddAttribute(40, "style", "position:absolute; background:" + ColorAccent + "; height:100%; left:" + GetStartPercent() + "%; width:" + GetRangeWidthPercent() + "%; transition: all 0.2s ease;");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(41, "\r\n                        ");
                    __builder.OpenElement(42, "input");
                    __builder.AddAttribute(43, "type", "range");
                    __builder.AddAttribute(44, "class", "form-range");
                    __builder.AddAttribute(45, "min", "1");
                    __builder.AddAttribute(46, "max", "24");
                    __builder.AddAttribute(47, "value", ViewRangeEndHour);
                    __builder.AddAttribute(48, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnEndHourChanged));
                    __builder.CloseElement();
                }
                else {
                    // FALLBACK SELECTS
                    __builder.OpenElement(49, "div");
                    __builder.AddAttribute(50, "class", "d-flex gap-2");
                    __builder.OpenElement(51, "div");
                    __builder.AddAttribute(52, "class", "flex-fill");
                    if (!string.IsNullOrEmpty(TextStartHour)) {
                        __builder.OpenElement(53, "label");
                        __builder.AddAttribute(54, "class", "small fw-bold mb-1");
                        __builder.AddContent(55, TextStartHour);
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(56, "select");
                    __builder.AddAttribute(57, "class", "form-select form-select-sm");
                    // Binding value keeps the shown option in step with the clamped parameter
                    // after each change.
                    __builder.AddAttribute(58, "value", ViewRangeStartHour);
                    __builder.AddAttribute(59, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnStartHourChanged));
                    // Start options run 0:00 to 23:00; the end list below runs 1:00 to 24:00.
                    for(int i=0; i<=23; i++) { __builder.OpenElement(60, "option"); __builder.AddAttribute(61, "value", i); __builder.AddContent(62, i); __builder.AddContent(63, ":00"); __builder.CloseElement(); }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(64, "\r\n                            ");
                    __builder.OpenElement(65, "div");
                    __builder.AddAttribute(66, "class", "flex-fill");
                    if (!string.IsNullOrEmpty(TextEndHour)) {
                        __builder.OpenElement(67, "label");
                        __builder.AddAttribute(68, "class", "small fw-bold mb-1");
                        __builder.AddContent(69, TextEndHour);
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(70, "select");
                    __builder.AddAttribute(71, "class", "form-select form-select-sm");
                    __builder.AddAttribute(72, "value", ViewRangeEndHour);
                    __builder.AddAttribute(73, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnEndHourChanged));
                    for(int i=1; i<=24; i++) { __builder.OpenElement(74, "option"); __builder.AddAttribute(75, "value", i); __builder.AddContent(76, i); __builder.AddContent(77, ":00"); __builder.CloseElement(); }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // GRID
            __builder.OpenElement(78, "div");
            __builder.AddAttribute(79, "class", "d-flex flex-wrap gap-2 justify-content-start align-items-start");
            
            // The end hour is exclusive, so a range of 8 to 18 draws ten hour buttons.
            for (int currentHour = ViewRangeStartHour; currentHour < ViewRangeEndHour; currentHour++)
            {
                // Copied per iteration because the click lambda captures it; capturing currentHour
                // would give every button the loop's final value.
                int hour = currentHour;
                // находимось ли в аккардионе час, в котором еще перечисленные более подиробно слоты
                bool isActive = this._activeHour == hour;
                
                // Example with SlotSize 15 and hour 9: four slots per hour, starting at array
                // index 36 and covering ids 37 to 40.
                int slotsPerHour = 60 / SlotSize;
                int startIndex = hour * 60 / SlotSize;

                __builder.OpenElement(80, "div");
                __builder.AddAttribute(81, "class", $"nortetix-hour-wrapper d-flex align-items-center {(isActive ? "nortetix-is-active shadow-sm" : "")}");
                __builder.AddAttribute(82, "style", $"background: {ColorPanel};");
                    // HOUR BUTTON (DONUT)
                    __builder.OpenElement(83, "button");
                    __builder.AddAttribute(84, "type", "button");
                    __builder.AddAttribute(85, "class", $"nortetix-hour-card-btn {(isActive ? "active" : "")}");
                    // Appending 28 to the hex color adds an alpha pair, so the fill is a light
                    // tint of the border color.
                    __builder.AddAttribute(86, "style", isActive ? 
                        $"border-color: {ColorActive}; background: {ColorActive}28;" : 
                        $"border-color: {ColorButton}; background: {ColorButton}28;");
                    __builder.AddAttribute(87, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleHour(hour)));
                        __builder.OpenElement(88, "div");
                        __builder.AddAttribute(89, "class", "nortetix-donut-container");
                            // SVG DONUT
                            __builder.OpenElement(90, "svg");
                            // Radius 9.549 gives a circumference of about 60 units, so one dash
                            // unit equals one minute of the hour. The -90 degree rotation starts
                            // the ring at the top.
                            __builder.AddAttribute(91, "viewBox", "0 0 24 24");
                            __builder.AddAttribute(92, "class", "nortetix-donut-svg");
                            __builder.AddAttribute(93, "style", "transform: rotate(-90deg); width: 38px; height: 38px;");
                            __builder.OpenElement(94, "circle");
                            // Full base ring in ColorInactive; selected arcs are drawn over it.
                            __builder.AddAttribute(95, "cx", "12"); __builder.AddAttribute(96, "cy", "12"); __builder.AddAttribute(97, "r", "9.549"); __builder.AddAttribute(98, "fill", "transparent"); __builder.AddAttribute(99, "stroke", ColorInactive); __builder.AddAttribute(100, "stroke-width", "3");
                            __builder.CloseElement();

                            // One extra circle per selected slot. Example with SlotSize 15 and i =
                            // 2: dash 15, gap 45, shifted by -30 so the arc covers minutes 30 to
                            // 45.
                            for (int i = 0; i < slotsPerHour; i++) {
                                if (_slotStates[startIndex + i]) {
                                    int segmentSize = SlotSize;
                                    int offset = i * SlotSize;
                                    __builder.OpenElement(101, "circle");
                                    __builder.AddAttribute(102, "cx", "12"); __builder.AddAttribute(103, "cy", "12"); __builder.AddAttribute(104, "r", "9.549"); __builder.AddAttribute(105, "fill", "transparent"); __builder.AddAttribute(106, "stroke", ColorActive); __builder.AddAttribute(107, "stroke-width", "3");
                                    __builder.AddAttribute(108, "stroke-dasharray", $"{segmentSize} {60 - segmentSize}");
                                    __builder.AddAttribute(109, "stroke-dashoffset", -offset);
                                    __builder.CloseElement();
                                }
                            }
                            __builder.CloseElement(); // svg
                            __builder.AddMarkupContent(110, "\r\n                            ");
                            __builder.OpenElement(111, "div");
                            __builder.AddAttribute(112, "class", "nortetix-donut-text");
                            __builder.AddAttribute(113, "style", "color: " + ColorButtonText + ";");
                            // Two-digit hour label, so 9 shows as 09.
                            __builder.AddContent(114, hour.ToString("D2"));
                            __builder.CloseElement();
                        __builder.CloseElement();
                    __builder.CloseElement();
                    
                    // INLINE SLOTS
                    if (isActive) {
                        __builder.OpenElement(115, "div");
                        __builder.AddAttribute(116, "class", "nortetix-inline-slots d-flex flex-wrap gap-1 px-2 animate-slide-right");
                        for (int m = 0; m < slotsPerHour; m++) {
                            int currentIdx = startIndex + m;
                            // Labels show the end minute of each slot: with SlotSize 15 they read
                            // 15, 30, 45, 60.
                            int minVal = (m + 1) * SlotSize;
                            string minStr = minVal.ToString("D2");
                            // Унікальний ID включає ComponentId, щоб не конфліктувати з іншими компонентами
                            string inputId = $"chk-{ComponentId}-{currentIdx}";

                            // The label's color and the checkbox's checked state read the same
                            // array entry, so they always agree.
                            bool isSelected = _slotStates[currentIdx];
                            
                            __builder.OpenElement(117, "div");
                            __builder.AddAttribute(118, "class", "nortetix-checkbox-wrapper");
                                // The style block makes this input transparent and stretches it
                                // over its label. Clicks and keyboard focus therefore land on the
                                // real checkbox while the label carries the look.
                                __builder.OpenElement(119, "input");
                                __builder.AddAttribute(120, "type", "checkbox");
                                __builder.AddAttribute(121, "id", inputId);
                                __builder.AddAttribute(122, "class", "nortetix-a11y-chk");
                                // Rendered from the array on each render, so the box follows state
                                // rebuilt by OnParametersSet.
                                __builder.AddAttribute(123, "checked", _slotStates[currentIdx]);
                                // currentIdx is declared inside the loop body, so each lambda
                                // keeps its own index.
                                __builder.AddAttribute(124, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, async (e) => await OnSlotToggled(currentIdx, e)));
                                __builder.CloseElement();
                                __builder.AddMarkupContent(125, "\r\n                                    \r\n                                    ");
                                __builder.OpenElement(126, "label");
                                __builder.AddAttribute(127, "for", inputId);
                                __builder.AddAttribute(128, "class", $"nortetix-human-label {(isSelected ? "is-selected" : "")}");
                                __builder.AddAttribute(129, "style", isSelected ? 
                                    $"background-color: {ColorActive}; border-color: {ColorActive}; color: {ColorActiveCheck};" : 
                                    $"background-color: {ColorInactive}; border-color: {ColorInactive}; color: {ColorInactiveCheck};");
                                __builder.AddContent(130, minStr);
                                __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();                  
                    }
                __builder.CloseElement();
            }
            __builder.CloseElement();

            // ACCEPT
            if (IsVisibleAcceptButton && !EnableInstantBinding) {
                __builder.OpenElement(131, "div");
                __builder.AddAttribute(132, "class", "mt-5 p-3 d-flex justify-content-end border-top");
                    __builder.OpenElement(133, "button");
                    __builder.AddAttribute(134, "type", "button");
                    __builder.AddAttribute(135, "class", GetAcceptButtonClasses());
                    __builder.AddAttribute(136, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, HandleAcceptAction));
                        if (!string.IsNullOrEmpty(TextAcceptButton)) __builder.AddContent(137, TextAcceptButton);
                        if (!string.IsNullOrEmpty(IconAcceptButton)) {
                            __builder.OpenElement(138, "i");
                            __builder.AddAttribute(139, "class", IconAcceptButton + " ms-2");
                            __builder.CloseElement();
                        }
                    __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();

        __builder.AddMarkupContent(140, "\r\n\r\n");
        // The style block is part of each instance's output, and its class names are shared by
        // every planner on the page.
        __builder.OpenElement(141, "style");
        __builder.AddMarkupContent(142, "\r\n    /* WRAPPER & GRID */\r\n    .nortetix-hour-wrapper {\r\n        border-radius: 12px;\r\n        transition: all 0.25s cubic-bezier(0.4, 0, 0.2, 1);\r\n        border: 1px solid transparent;\r\n        background: transparent;\r\n        padding: 2px;\r\n    }\r\n\r\n    .nortetix-hour-wrapper.nortetix-is-active {\r\n        /* background: white; */\r\n        border-color: #dee2e6;\r\n        padding-right: 8px;\r\n        max-width: 100%;\r\n    }\r\n\r\n    /* HOUR BUTTONS */\r\n    .nortetix-hour-card-btn { \r\n        width: 68px; height: 52px; border: 1px solid #dee2e6; background: white; \r\n        border-radius: 10px; padding: 0 !important; display: flex; align-items: center; \r\n        justify-content: center; transition: all 0.2s; position: relative;\r\n        flex-shrink: 0;\r\n    }\r\n    \r\n    .nortetix-hour-card-btn:hover:not(.active) { border-color: #ced4da; background: #f8f9fa; transform: translateY(-1px); }\r\n\r\n    /* DONUT */\r\n    .nortetix-donut-container { position: relative; width: 38px; height: 38px; display: flex; align-items: center; justify-content: center; }\r\n    .nortetix-donut-svg { width: 100%; height: 100%; }\r\n    .nortetix-donut-text { position: absolute; font-size: 0.75rem; font-weight: bold; top: 50%; left: 50%; transform: translate(-50%, -50%); }\r\n    \r\n    /* CHECKBOX / LABEL DESIGN */\r\n    .nortetix-checkbox-wrapper { position: relative; }\r\n    \r\n    .nortetix-a11y-chk {\r\n        position: absolute;\r\n        opacity: 0;\r\n        cursor: pointer;\r\n        width: 100%;\r\n        height: 100%;\r\n        z-index: 1;\r\n    }\r\n\r\n    .nortetix-human-label {\r\n        display: block;\r\n        min-width: 38px;\r\n        padding: 4px 2px;\r\n        text-align: center;\r\n        border: 1px solid #dee2e6;\r\n        border-radius: 6px;\r\n        font-family: monospace;\r\n        font-size: 0.7rem;\r\n        font-weight: bold;\r\n        cursor: pointer;\r\n        transition: all 0.15s;\r\n        /* background: white; */\r\n        margin-bottom: 0;\r\n    }\r\n\r\n    .nortetix-human-label:hover { background: #f8f9fa; border-color: #ced4da; }\r\n\r\n    .nortetix-a11y-chk:focus + .nortetix-human-label {\r\n        outline: 2px solid #000;\r\n        outline-offset: 1px;\r\n    }\r\n\r\n    /* ANIMATIONS */\r\n    .animate-slide-right { animation: p11SlideRight 0.3s ease-out; }\r\n    ");
        // The "@", this content and the next markup join into one @keyframes rule for the slide-in
        // animation of expanded slot rows.
        __builder.AddContent(143, "@");
        __builder.AddMarkupContent(144, "keyframes p11SlideRight { \r\n        from { opacity: 0; transform: translateX(-10px); } \r\n        to { opacity: 1; transform: translateX(0); } \r\n    }\r\n");
        __builder.CloseElement();
    }
}

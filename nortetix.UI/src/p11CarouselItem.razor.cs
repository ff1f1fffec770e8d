using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace nortetix.UI
{
    public partial class P11CarouselItem<TItem> : ComponentBase, IDisposable where TItem : IP11CarouselEntity
    {
        // --- Parameters ---
        [CascadingParameter] public P11Carousel<TItem>? Parent { get; set; }
        [Parameter] public IList<TItem> Items { get; set; } = new List<TItem>();

        /// <summary>
        /// Template für den dynamischen Bild-Content.
        /// Erhält das aktuelle TItem als Context.
        /// </summary>
        [Parameter] public RenderFragment<TItem>? ItemTemplate { get; set; }

        /// <summary>
        /// Template für den statischen Content (z.B. Counter, Titel).
        /// Erhält das aktuelle TItem als Context.
        /// </summary>
        [Parameter] public RenderFragment<TItem>? StaticOverlayTemplate { get; set; }

        [Parameter] public string? Class { get; set; }
        [Parameter] public P11AnimationType Animation { get; set; }
        /// <summary>
        /// Milliseconds a slide change takes; unset keeps the animation's own.
        /// </summary>
        [Parameter] public int? TransitionDuration { get; set; }
        /// <summary>
        /// Told every new position, as the parent is.
        /// </summary>
        [Parameter] public EventCallback<int> OnIndexChanged { get; set; }

        [Parameter] public int StartIndex { get; set; }
        [Parameter] public P11GalleryOrder Order { get; set; }

        // --- State ---
        private int _currentIndex = 0;
        /// <summary>
        /// -1 matches no slide, so no slide gets the exiting class before the first change.
        /// </summary>
        private int _lastIndex = -1; // Wer ging gerade?
        private System.Timers.Timer? _timer;
        private static readonly Random _rng = new();
        private bool _isPaused;


        protected override void OnInitialized()
        {
            if (Items != null && Items.Any())
            {
                // StartIndex wraps around the list, e.g. 7 with 5 items starts at index 2.
                _currentIndex = StartIndex % Items.Count;
            }

            // 1. Parent-Kontrolle definitiv deaktivieren, wenn der Typ Independent (0) ist
            if (Parent != null && Parent.Type == P11CarouselType.Independent)
            {
                IsControlledByParent = false;
            }

            // 2. SETUP: Nur subscriben, wenn wir im Master-Modus sind
            if (RunsOnMasterTicks)
            {
                // Subscribing to the parent and running an own timer exclusively; these handlers
                // are removed again in Dispose.
                Parent.OnMasterTick += HandleMasterTick;
                Parent.OnPauseRequested += HandlePauseSignal;
                Parent.OnResumeRequested += HandleResumeSignal;
            }
            else
            {
                // WICHTIG: Wenn wir NICHT in der Master-Kontrolle sind,
                // müssen wir uns SELBST um die Rotation kümmern (WICHTIG bei Gallery-Infinite)
                if (AutoCycle)
                {
                    StartRotation();
                }
            }
        }
        protected override void OnParametersSet()
        {
            if (Items != null)
            {
                int count = Items.Count();
                if (count == 0)
                {
                    _currentIndex = 0;
                    return;
                }

                // Absicherung: Falls der Index nach einem Swap "out of range" ist
                if (_currentIndex >= count)
                {
                    _currentIndex = Math.Max(0, count - 1);
                }
            }
        }

        public int GetCurrentIndex()
        {
            return _currentIndex;
        }

        /// <summary>
        /// Master ticks can arrive off the render thread, so the move and re-render run through
        /// InvokeAsync.
        /// </summary>
        private void HandleMasterTick()
        {
            InvokeAsync(() =>
            {
                MoveToNext();
                StateHasChanged();
            });
        }

        // 1. Deine Logik (bleibt im Carousel, da sie Zugriff auf _currentIndex braucht)
        private async Task HandleItemClick()
        {
            // Clicks are reported only with a parent; the current slide is passed.
            if (Items is not null && Items.Any() && Parent != null)
            {
                var item = Items[_currentIndex];
                await Parent.OnItemClick.InvokeAsync(item);
            }
        }

        // 2. Die Empfänger-Methoden (Hier steckt der Fix für den Progress-Bar-Stopp)
        private void HandlePauseSignal()
        {
            _isPaused = true;
            // Timer physisch stoppen, wenn das Parent "Pause" schreit
            StopRotation();
        }

        private void HandleResumeSignal()
        {
            _isPaused = false;
            // Timer wieder anwerfen, wenn das Parent "Weiter" sagt
            if (AutoCycle && !IsControlledByParent)
            {
                StartRotation();
            }

        }

        // Liefert das aria-label, damit Screenreader den aktuellen Inhalt ansagen können
        private string GetAriaLabel()
        {
            // An empty list gives an empty label; otherwise the item's AriaLabel or a one-based
            // fallback, e.g. index 0 of 3 reads "Item 1 of 3".
            if (Items == null || !Items.Any())
            {
                return string.Empty;
            }

            var currentItem = (IP11CarouselEntity)Items[_currentIndex];

            // Nutze die AriaLabel-Property des aktuellen Textes (impliziert IP11CarouselEntity-Cast)
            if (currentItem != null && !string.IsNullOrWhiteSpace(currentItem.AriaLabel))
            {
                return currentItem.AriaLabel;
            }

            // Fallback, falls die AriaLabel-Property im Text leer ist
            return $"Item {_currentIndex + 1} of {Items.Count}";
        }




        private void MoveToNext()
        {
            // While paused, ticks are dropped, not queued.
            if (_isPaused || Items == null || !Items.Any()) return;

            // SICHERSTELLEN: Das aktuelle Bild wird gemerkt, bevor der Index wechselt
            _lastIndex = _currentIndex;

            switch (Order)
            {
                case P11GalleryOrder.Desc:
                    // Adding Count before the modulo keeps the result non-negative, e.g. index 0
                    // of 5 becomes 4.
                    _currentIndex = (_currentIndex - 1 + Items.Count) % Items.Count;
                    break;
                case P11GalleryOrder.Random:
                    _currentIndex = _random.Next(Items.Count);
                    break;
                case P11GalleryOrder.Asc:
                default:
                    // Wraps at the end, e.g. index 4 of 5 becomes 0.
                    _currentIndex = (_currentIndex + 1) % Items.Count;
                    break;
            }
            // Wir melden dem Parent, dass der Index (neue Position) vorliegt
            Parent?.NotifyStateChanged();
            OnIndexChanged.InvokeAsync(_currentIndex);
        }

        private void StartRotation()
        {
            // No timer runs for fewer than two items or a non-positive interval.
            if (Items == null || Items.Count <= 1 || Interval <= 0) return;
            // The old timer is released first so a restart never leaves two timers firing.
            _timer?.Stop();
            _timer?.Dispose();
            _timer = new System.Timers.Timer(Interval);

            _timer.Elapsed += async (sender, e) =>
            {
                try
                {
                    // Zufällige Verzögerung auf Basis von AsyncRandom
                    int jitterMs = (int)(Interval * AsyncRandom);
                    // Random.Next takes an exclusive upper bound, so the delay is 0 to jitterMs-1
                    // ms, e.g. Interval 5000 and AsyncRandom 0.85 give up to 4249 ms. Math.Max
                    // keeps that bound at least 1, so a zero or negative AsyncRandom gives no
                    // delay instead of an exception.
                    await Task.Delay(_rng.Next(0, Math.Max(1, jitterMs)));

                    await InvokeAsync(() =>
                    {
                        MoveToNext();
                        StateHasChanged();
                    });
                }
                catch (Exception)
                {
                    // Falls die Template-Engine crasht, fangen wir es hier leise ab
                }

            };

            // The timer keeps firing every Interval while a delayed move is still pending, so the
            // delay shifts each move within its period without lengthening the cycle.
            _timer.AutoReset = true;
            _timer.Enabled = true;
        }

        /// <summary>
        /// Only stops the timer; it stays for a later restart or Dispose.
        /// </summary>
        private void StopRotation() => _timer?.Stop();

        /// <summary>
        /// A unit on its parent's master ticks runs no timer of its own, neither from
        /// OnInitialized nor after a manual step.
        /// </summary>
        private bool RunsOnMasterTicks => IsControlledByParent && Parent != null;

        

        // --- Public API (für Buttons oder Kommandos) ---

        public async Task Next()
        {
            // Stopping first gives a full interval after a manual step.
            StopRotation();
            MoveToNext();
            await InvokeAsync(StateHasChanged);
            if (AutoCycle && !RunsOnMasterTicks) StartRotation();
        }

        public async Task Previous()
        {
            if (Items == null || !Items.Any()) return;
            StopRotation();
            // SICHERSTELLEN: Das aktuelle Bild wird gemerkt, bevor der Index wechselt
            _lastIndex = _currentIndex;
            _currentIndex = (_currentIndex - 1 + Items.Count) % Items.Count;
            Parent?.NotifyStateChanged();
            await OnIndexChanged.InvokeAsync(_currentIndex);
            await InvokeAsync(StateHasChanged);
            if (AutoCycle && !RunsOnMasterTicks) StartRotation();
        }

        public async Task GoTo(int index)
        {
            // Out-of-range indexes are ignored without changing state.
            if (Items == null || index < 0 || index >= Items.Count) return;
            StopRotation();
            // SICHERSTELLEN: Das aktuelle Bild wird gemerkt, bevor der Index wechselt
            _lastIndex = _currentIndex;
            _currentIndex = index;
            Parent?.NotifyStateChanged();
            await OnIndexChanged.InvokeAsync(_currentIndex);
            await InvokeAsync(StateHasChanged);
            if (AutoCycle && !RunsOnMasterTicks) StartRotation();
        }

        public void Dispose()
        {
            _timer?.Stop();
            _timer?.Dispose();
            if (Parent != null)
            {
                Parent.OnMasterTick -= HandleMasterTick;
                Parent.OnPauseRequested -= HandlePauseSignal;
                Parent.OnResumeRequested -= HandleResumeSignal;
            }
        }

        /// <summary>
        /// Milliseconds, as System.Timers.Timer expects.
        /// </summary>
        [Parameter] public int Interval { get; set; } = 5000; // Standard: 5s
        [Parameter] public bool IsControlledByParent { get; set; } = true; // Standard: Synchronisiert
        [Parameter] public bool AutoCycle { get; set; } = true;

        [Parameter] public string OverlayColor { get; set; } = "black";
        [Parameter] public double OverlayOpacity { get; set; }

        /// <summary>
        /// Share of Interval used as the maximum random delay before each timed move.
        /// </summary>
        [Parameter] public double AsyncRandom { get; set; } = 0.85;
        private Random _random = new Random();


    }
}

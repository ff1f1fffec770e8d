// p11Js: the browser half of nortetix.UI, called by the components through IJSRuntime
// (UiUtilities.cs). Needs Bootstrap 5.3 (global bootstrap) for toasts and offcanvas and
// Chart.js 4 (global Chart) for charts; the page loads both.
window.p11Js = (() => {
    let eventRef = null, chartRef = null, modalRef = null, debug = false, swipeEnabled = false;
    // Field names as SwipeConfigurationModel serializes them.
    const config = { edgeSize: 25, threshold: 80, maxVerticalDelta: 60, iosEdgeSize: 25, iosThreshold: 80 };
    const traps = [];     // open dialogs and drawers; the last one gets the keys and outside clicks
    const panels = new Set();  // ids of open floating panels: the last one gets Escape when no trap is open
    const locks = new Set();  // ids that keep the page from scrolling
    const cleanups = {};  // listeners to remove, by the id the component releases them with
    const charts = {};
    const focusable = 'a[href], button:not([disabled]), input:not([disabled]), select:not([disabled]), textarea:not([disabled]), [tabindex]:not([tabindex="-1"]), summary';
    // Only the focusable elements that are shown, not those in a closed <details> or hidden otherwise.
    const shown = el => [...el.querySelectorAll(focusable)].filter(i => i.checkVisibility());

    const call = (ref, method, ...args) => ref?.invokeMethodAsync(method, ...args)
        .catch(e => debug && console.log('[p11Js]', method, e));
    const drop = id => { cleanups[id]?.(); delete cleanups[id]; };
    const lock = (id, on) => {
        on ? locks.add(id) : locks.delete(id);
        document.body.style.overflow = locks.size ? 'hidden' : '';
    };
    const on = (target, type, fn, opts) => {
        target.addEventListener(type, fn, opts);
        return () => target.removeEventListener(type, fn, opts);
    };

    // Reports a finished touch swipe to fn(dx, dy, startX).
    function swipe(target, fn) {
        let x0 = 0, y0 = 0;
        const offs = [
            on(target, 'touchstart', e => { x0 = e.touches[0].clientX; y0 = e.touches[0].clientY; }, { passive: true }),
            on(target, 'touchend', e => fn(e.changedTouches[0].clientX - x0, e.changedTouches[0].clientY - y0, x0))
        ];
        return () => offs.forEach(off => off());
    }
    const edgeSwipe = (dx, dy, x0, edge, threshold) =>
        x0 <= edge && dx >= threshold && Math.abs(dy) <= config.maxVerticalDelta;

    // Pointer drag on handle: start(e) returns { move(dx, dy), end() }, or nothing to ignore the press.
    function drag(handle, start) {
        return on(handle, 'pointerdown', e => {
            const s = start(e);
            if (!s) return;
            e.preventDefault();
            const x0 = e.clientX, y0 = e.clientY;
            const move = m => s.move(m.clientX - x0, m.clientY - y0);
            const up = () => {
                document.removeEventListener('pointermove', move);
                document.removeEventListener('pointerup', up);
                s.end();
            };
            document.addEventListener('pointermove', move);
            document.addEventListener('pointerup', up);
        });
    }

    function wrapTab(el, backwards) {
        const items = shown(el);
        ((backwards ? items[items.length - 1] : items[0]) ?? el).focus();
    }

    function trap(t) {
        release(t.id, false);
        t.back = document.activeElement;
        traps.push(t);
        if (t.preventScroll) lock(t.id, true);
        t.el.focus({ preventScroll: true });
    }

    function release(id, restoreFocus = true) {
        const i = traps.findIndex(t => t.id === id);
        if (i < 0) return;
        const [t] = traps.splice(i, 1);
        lock(id, false);
        if (restoreFocus) (document.getElementById(t.restoreFocusId) ?? t.back)?.focus?.();
    }

    // Modals render their backdrop right after the .modal element, which covers it; a click on
    // the .modal itself is a click outside the dialog and goes to the backdrop's own handler.
    const clickBackdrop = (e, el) => {
        const backdrop = el.nextElementSibling;
        if (e.target === el && backdrop?.classList.contains('modal-backdrop')) backdrop.click();
    };

    const chartOptions = (id, cfg) => ({
        ...cfg.options,
        onClick: (e, items) => items.length && call(chartRef, 'HandleChartClick', id, items[0].datasetIndex, items[0].index)
    });
    const chartData = d => ({
        labels: d.labels,
        datasets: d.datasets.map(s => ({ ...s.styles, label: s.label, data: s.data }))
    });

    document.addEventListener('keydown', e => {
        const t = traps[traps.length - 1];
        // An Escape pressed in an open dropdown menu closes only that menu (it hears it on its own panel),
        // before any dialog, drawer or panel; an Escape elsewhere goes on to them.
        if (e.key === 'Escape' && e.target.closest('.dropdown-menu.show')) return;
        // A floating panel closes on Escape unless an overlay or offcanvas is open over it; those close themselves.
        if (!t && e.key === 'Escape' && panels.size && !document.querySelector('.nortetix-overlay-wrapper, .offcanvas.show, .offcanvas.showing'))
            call(eventRef, 'HandleNativeBack', false, [...panels].pop());
        if (!t) return;
        if (e.key === 'Escape') t.escape();
        if (e.key !== 'Tab' || t.noTabTrap) return;
        const items = shown(t.el), cur = document.activeElement;
        const leaving = !t.el.contains(cur) || (e.shiftKey ? cur === t.el || cur === items[0] : cur === items[items.length - 1]);
        if (leaving || !items.length) {
            e.preventDefault();
            wrapTab(t.el, e.shiftKey);
        }
    });
    document.addEventListener('pointerdown', e => {
        traps[traps.length - 1]?.outside(e);
        // The floating panel opens where the last click was.
        call(eventRef, 'SetLastClickPosition', e.clientX, e.clientY);
    }, true);
    // iPhone back gesture: a swipe from the left edge closes the top layer or goes back.
    swipe(document, (dx, dy, x0) => swipeEnabled && edgeSwipe(dx, dy, x0, config.iosEdgeSize, config.iosThreshold)
        && call(eventRef, 'HandleNativeBack', true, null));

    return {
        setEventStateRef(ref) {
            eventRef = ref;
            call(ref, 'NotifyJsReady');
        },
        setChartEventRef(ref) { chartRef = ref; },

        Utility: {
            setDebugMode(enabled) { debug = enabled; },
            clearBodyStyles() {
                locks.clear();
                document.body.style.overflow = '';
            },
            focusElement(el) { el?.focus(); },
            // Called after the Tab key already moved the focus: bring it back inside.
            handleTabTrap(args, el) {
                if (!el.contains(document.activeElement)) wrapTab(el, args.shiftKey);
            },
            showSimpleOverlay(el, preventScroll) {
                if (preventScroll) lock(el.id, true);
                el.focus({ preventScroll: true });
                // A click on the overlay's own empty parts, not on the caller's content or the header, goes to the backdrop.
                drop(el.id);
                cleanups[el.id] = on(el, 'click', e => e.target.matches('.nortetix-overlay-container, .nortetix-overlay-body, .nortetix-overlay-scroll-container')
                    && el.querySelector('.nortetix-overlay-backdrop')?.click());
            },
            hideSimpleOverlay(elementId) { lock(elementId, false); drop(elementId); },
            toggleBodyClass(className, force) { document.body.classList.toggle(className, force); }
        },

        Modal: {
            registerEventStateService(ref) { modalRef = ref; },
            // A P11Modal passes its own reference for Escape; the message boxes registered theirs above.
            focusModalAndTrap(el, elementId, restoreFocusId, preventScroll, closeOnOutsideClick, ref) {
                trap({
                    el, id: elementId, restoreFocusId, preventScroll,
                    escape: () => ref ? call(ref, 'HandleEscapeKey') : call(modalRef, 'HandleNativeBack', false, elementId),
                    outside: e => closeOnOutsideClick && clickBackdrop(e, el)
                });
            },
            releaseModal(elementId) { release(elementId); }
        },

        ModalNative: {
            registerEventStateService(ref) { eventRef = ref; },
            setSwipeEnabled(enabled) { swipeEnabled = enabled; },
            updateConfiguration(cfg) { Object.assign(config, cfg); },
            // On navigation every layer is gone: drop the traps without moving the focus.
            forceReset() {
                traps.length = 0;
                locks.clear();
                document.body.style.overflow = '';
            },
            focusModalAndTrapModalNative(el, elementId, restoreFocusId, preventScroll) {
                trap({
                    el, id: elementId, restoreFocusId, preventScroll,
                    escape: () => call(eventRef, 'HandleNativeBack', false, elementId),
                    outside: e => clickBackdrop(e, el)
                });
            },
            releaseModalNative(elementId) { release(elementId); }
        },

        DrawerNative: {
            focusDrawerAndTrapNative(el, elementId, position, preventScroll, enableFocusTrap, ref) {
                trap({
                    el, id: elementId, preventScroll, noTabTrap: !enableFocusTrap,
                    escape: () => call(ref, 'HandleEscapeKey'),
                    outside: e => el.contains(e.target) || call(ref, 'HandleOutsideClick')
                });
                // A swipe toward the edge the drawer sits on closes it.
                const [sx, sy] = { left: [-1, 0], right: [1, 0], top: [0, -1], bottom: [0, 1] }[position] ?? [-1, 0];
                drop(elementId);
                cleanups[elementId] = swipe(el, (dx, dy) => sx * dx + sy * dy >= config.threshold && call(ref, 'HandleSwipeClose'));
            },
            releaseDrawerNative(elementId) {
                release(elementId);
                drop(elementId);
            }
        },

        FloatingPanel: {
            initializeFloatingPanel(el, elementId, header, ref, resizeHandle) {
                drop(elementId);
                // Not a trap: Escape asks the service to close it, and Tab, clicks and swipes stay free.
                panels.delete(elementId);
                panels.add(elementId);
                const offs = [
                    on(el, 'pointerdown', () => call(ref, 'ActivatePanel')),
                    drag(header, e => {
                        if (e.target.closest('button')) return;
                        const top = el.offsetTop, left = el.offsetLeft;
                        return {
                            move: (dx, dy) => { el.style.top = top + dy + 'px'; el.style.left = left + dx + 'px'; },
                            end: () => call(ref, 'UpdatePosition', el.offsetTop, el.offsetLeft)
                        };
                    })
                ];
                // Without resizing the handle was never rendered and arrives as an empty reference.
                if (resizeHandle instanceof Element) {
                    offs.push(drag(resizeHandle, () => {
                        const width = el.offsetWidth, height = el.offsetHeight;
                        return {
                            move: (dx, dy) => { el.style.width = width + dx + 'px'; el.style.height = height + dy + 'px'; },
                            end: () => call(ref, 'UpdateSize', el.offsetWidth, el.offsetHeight)
                        };
                    }));
                }
                cleanups[elementId] = () => offs.forEach(off => off());
            },
            releaseFloatingPanel(elementId) {
                panels.delete(elementId);
                drop(elementId);
            }
        },

        // A native <progress> is styled through pseudo-elements, so the styles go into a <style>
        // element for the bar's class.
        ProgressBar: {
            setProgressBarStyles(elementClass, color, height, radius, trackColor, isAnimated) {
                const sel = 'progress.' + elementClass.trim().split(/\s+/).join('.');
                let style = document.querySelector(`style[data-p11-progress="${sel}"]`);
                if (!style) {
                    style = document.createElement('style');
                    style.dataset.p11Progress = sel;
                    document.head.appendChild(style);
                }
                style.textContent =
                    `${sel} { appearance: none; width: 100%; height: ${height}; border: 0; border-radius: ${radius}; overflow: hidden; background: ${trackColor}; }
${sel}::-webkit-progress-bar { background: ${trackColor}; }
${sel}::-webkit-progress-value { background: ${color}; transition: ${isAnimated ? 'width .4s ease' : 'none'}; }
${sel}::-moz-progress-bar { background: ${color}; }`;
            }
        },

        Toast: {
            initializeToast(el, ref, toastId, options) {
                drop(toastId);
                cleanups[toastId] = on(el, 'hidden.bs.toast', () => call(ref, 'OnToastHidden', toastId));
                bootstrap.Toast.getOrCreateInstance(el, options);
            },
            showToast(el) { bootstrap.Toast.getOrCreateInstance(el).show(); },
            hideToast(el) { bootstrap.Toast.getOrCreateInstance(el).hide(); },
            disposeToast(el, toastId) {
                drop(toastId);
                bootstrap.Toast.getInstance(el)?.dispose();
            }
        },

        Offcanvas: {
            // Returns the Bootstrap instance; the caller holds it as an IJSObjectReference.
            initializeOffcanvas(el, ref) {
                drop(el.id);
                cleanups[el.id] = on(el, 'hidden.bs.offcanvas', () => call(ref, 'OnBootstrapHidden'));
                return bootstrap.Offcanvas.getOrCreateInstance(el);
            },
            showOffcanvas(el) { bootstrap.Offcanvas.getOrCreateInstance(el).show(); },
            hideOffcanvas(el) { bootstrap.Offcanvas.getOrCreateInstance(el).hide(); },
            disposeOffcanvas(elementId) {
                drop(elementId);
                const el = document.getElementById(elementId);
                if (el) bootstrap.Offcanvas.getInstance(el)?.dispose();
            }
        },

        Chart: {
            initialize(instanceId, canvas, cfg, ref) {
                charts[instanceId]?.destroy();
                charts[instanceId] = new Chart(canvas, { type: cfg.type, data: chartData(cfg.data), options: chartOptions(instanceId, cfg) });
            },
            updateData(instanceId, cfg) {
                const chart = charts[instanceId];
                if (!chart) return;
                chart.data = chartData(cfg.data);
                chart.options = chartOptions(instanceId, cfg);
                chart.update();
            },
            dispose(instanceId) {
                charts[instanceId]?.destroy();
                delete charts[instanceId];
            }
        },

        Carousel: {
            initialize(el, instanceId, ref) {
                drop(instanceId);
                cleanups[instanceId] = swipe(el, (dx, dy) => Math.abs(dx) >= config.threshold && Math.abs(dx) > Math.abs(dy)
                    && call(ref, dx < 0 ? 'Next' : 'Previous'));
            },
            dispose(instanceId) { drop(instanceId); },
            getWindowWidth() { return window.innerWidth; },
            // Scrolls a scrollable row of items by one item toward direction ("prev" or "next").
            rotateSelection(el, direction, itemsBefore, itemsAfter) {
                const step = el.firstElementChild?.offsetWidth ?? el.clientWidth;
                el.scrollBy({ left: direction === 'prev' ? -step : step, behavior: 'smooth' });
            }
        },

        PageNative: {
            // A swipe from the left edge is the page's back action, unless a dialog is open on it.
            initPageSwipe(el, elementId, ref) {
                drop(elementId);
                cleanups[elementId] = swipe(el, (dx, dy, x0) => !traps.length
                    && edgeSwipe(dx, dy, x0, config.edgeSize, config.threshold) && call(ref, 'CloseFromJS'));
            },
            releasePageSwipe(elementId) { drop(elementId); }
        }
    };
})();

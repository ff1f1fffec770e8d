/*
 * Holds two complete CSS stylesheets as C# strings. The first sets Bootstrap-named and
 * --nortetix-* custom properties on :root. Later entries, such as the accordion, toast, tooltip
 * and popover ones, read earlier values through var(), so they follow when a base colour changes.
 * The second declares two colours and their rgb triples on :root and swaps the colours under
 * [data-theme="dark"]. Then, class by class, it points Bootstrap component variables and the
 * --nortetix-* panel, accordion and offcanvas variables at those two colours, and derives hover,
 * active and disabled shades with color-mix.
 */
using System;

namespace nortetix.UI.Models
{
    /// <summary>
    /// The mono rules set variables on component classes such as .btn-primary or
    /// .nortetix-floating-panel. A custom property declared on an element beats the value it would
    /// inherit from :root, so those settings win over the :root values whichever string comes later
    /// in the page. Shades are mixed in the browser. With the default light colour #FFFFFF, mixing
    /// 80% with black gives rgb(204, 204, 204) for hover, 60% gives rgb(153, 153, 153) for active,
    /// and 50% with gray gives about rgb(192, 192, 192) for disabled.
    /// </summary>
    public static class CssColorThemeBootstrapAndMono
    {
        /// <summary>
        /// Mirrors Bootstrap's default custom properties under :root and adds the --nortetix-* panel,
        /// accordion and drawer variables the components read. Any renamed --bs-* key stops
        /// overriding Bootstrap, because Bootstrap only reads its own names.
        /// </summary>
        public static string CssBootstrapColor =
            @":root {
    /* === BOOTSTRAP COLORS (Default) === */
    --bs-blue: #0d6efd;
    --bs-indigo: #6610f2;
    --bs-purple: #6f42c1;
    --bs-pink: #d63384;
    --bs-red: #dc3545;
    --bs-orange: #fd7e14;
    --bs-yellow: #ffc107;
    --bs-green: #198754;
    --bs-teal: #20c997;
    --bs-cyan: #0dcaf0;
    --bs-black: #000;
    --bs-white: #fff;
    --bs-gray: #6c757d;
    --bs-gray-dark: #343a40;
    --bs-gray-100: #f8f9fa;
    --bs-gray-200: #e9ecef;
    --bs-gray-300: #dee2e6;
    --bs-gray-400: #ced4da;
    --bs-gray-500: #adb5bd;
    --bs-gray-600: #6c757d;
    --bs-gray-700: #495057;
    --bs-gray-800: #343a40;
    --bs-gray-900: #212529;
    --bs-primary: #0d6efd;
    --bs-secondary: #6c757d;
    --bs-success: #198754;
    --bs-info: #0dcaf0;
    --bs-warning: #ffc107;
    --bs-danger: #dc3545;
    --bs-light: #f8f9fa;
    --bs-dark: #212529;
    /* RGB versions (for rgba() and color-mix) */
    --bs-primary-rgb: 13, 110, 253;
    --bs-secondary-rgb: 108, 117, 125;
    --bs-success-rgb: 25, 135, 84;
    --bs-info-rgb: 13, 202, 240;
    --bs-warning-rgb: 255, 193, 7;
    --bs-danger-rgb: 220, 53, 69;
    --bs-light-rgb: 248, 249, 250;
    --bs-dark-rgb: 33, 37, 41;
    --bs-white-rgb: 255, 255, 255;
    --bs-black-rgb: 0, 0, 0;
    /* Text emphasis colors (darker variants for contrast on light backgrounds) */
    --bs-primary-text-emphasis: #052c65;
    --bs-secondary-text-emphasis: #2b2f32;
    --bs-success-text-emphasis: #0a3622;
    --bs-info-text-emphasis: #055160;
    --bs-warning-text-emphasis: #664d03;
    --bs-danger-text-emphasis: #58151c;
    --bs-light-text-emphasis: #495057;
    --bs-dark-text-emphasis: #495057;
    /* Subtle background tints (very light versions of theme colors) */
    --bs-primary-bg-subtle: #cfe2ff;
    --bs-secondary-bg-subtle: #e2e3e5;
    --bs-success-bg-subtle: #d1e7dd;
    --bs-info-bg-subtle: #cff4fc;
    --bs-warning-bg-subtle: #fff3cd;
    --bs-danger-bg-subtle: #f8d7da;
    --bs-light-bg-subtle: #fcfcfd;
    --bs-dark-bg-subtle: #ced4da;
    /* Subtle border colors (slightly stronger than bg-subtle) */
    --bs-primary-border-subtle: #9ec5fe;
    --bs-secondary-border-subtle: #c4c8cb;
    --bs-success-border-subtle: #a3cfbb;
    --bs-info-border-subtle: #9eeaf9;
    --bs-warning-border-subtle: #ffe69c;
    --bs-danger-border-subtle: #f1aeb5;
    --bs-light-border-subtle: #e9ecef;
    --bs-dark-border-subtle: #adb5bd;
    /* === NXL (Nexaline Labs) Custom Colors === */
    --nortetix-panel-bg: #ffffde; /* Light yellow-tinted panel background */
    --nortetix-panel-border: 3px solid #bdbdbd; /* Medium gray border */
    --nortetix-panel-header-bg: #00007b; /* Dark blue header */
    --nortetix-panel-header-color: #fff; /* White text in header */
    --nortetix-panel-close-color: #fff; /* White close button */
    --nortetix-panel-close-hover-color: #bdbdbd; /* Gray on hover */
    --nortetix-panel-content-bg: white; /* Pure white content area */
    --nortetix-panel-content-color: #333; /* Dark gray text */
    /* === Other Colors from Components === */
    --bs-body-color: #212529; /* Default text color */
    --bs-body-bg: #fff; /* Page background */
    --bs-body-color-rgb: 33, 37, 41;
    --bs-body-bg-rgb: 255, 255, 255;
    --bs-emphasis-color: #000; /* Strong text (bold) */
    --bs-secondary-color: rgba(33, 37, 41, 0.75); /* Muted text */
    --bs-tertiary-color: rgba(33, 37, 41, 0.5); /* Even more muted */
    --bs-link-color: #0d6efd; /* Default link */
    --bs-link-hover-color: #0a58ca; /* Link on hover */
    --bs-code-color: #d63384; /* Inline code */
    --bs-highlight-bg: #fff3cd; /* Marked text background */
    --bs-border-color: #dee2e6; /* Default border */
    --bs-border-color-translucent: rgba(0, 0, 0, 0.175); /* Semi-transparent border */
    /* Accordion (Bootstrap) */
    --bs-accordion-color: var(--bs-body-color);
    --bs-accordion-bg: var(--bs-body-bg);
    --bs-accordion-border-color: var(--bs-border-color);
    --bs-accordion-active-color: var(--bs-primary-text-emphasis);
    --bs-accordion-active-bg: var(--bs-primary-bg-subtle); /* #cfe2ff */
    /* Accordion Native (NXL) */
    --nortetix-accordion-header-bg: var(--bs-light);
    --nortetix-accordion-header-color: var(--bs-body-color);
    --nortetix-accordion-content-bg: white;
    --nortetix-accordion-content-color: var(--bs-body-color);
    --nortetix-accordion-icon-color: var(--bs-body-color);
    /* Drawer / Offcanvas */
    --nortetix-drawer-bg: var(--bs-body-bg, #fff);
    --nortetix-drawer-overlay-bg: var(--bs-offcanvas-backdrop-bg, rgba(0, 0, 0, 0.5));
    --nortetix-drawer-close-color: var(--bs-secondary-color, #6c757d);
    /* Button Colors (Examples) */
    --bs-btn-color: var(--bs-body-color);
    --bs-btn-bg: transparent;
    --bs-btn-border-color: transparent;
    /* Button Primary */
    --bs-btn-primary-color: #fff;
    --bs-btn-primary-bg: #0d6efd;
    --bs-btn-primary-border-color: #0d6efd;
    --bs-btn-primary-hover-bg: #0b5ed7;
    --bs-btn-primary-active-bg: #0a58ca;
    /* Other Button Colors (Summary) */
    --bs-btn-secondary-bg: #6c757d;
    --bs-btn-success-bg: #198754;
    --bs-btn-danger-bg: #dc3545;
    --bs-btn-warning-bg: #ffc107;
    --bs-btn-info-bg: #0dcaf0;
    --bs-btn-light-bg: #f8f9fa;
    --bs-btn-dark-bg: #212529;
    /* Outline Buttons (Example) */
    --bs-btn-outline-primary-hover-bg: #fd0d40; /* Note: Likely a typo? Should be #0d6efd */
    /* Progress Bar */
    --bs-progress-bg: var(--bs-secondary-bg);
    --bs-progress-bar-bg: #0d6efd;
    --bs-progress-bar-color: #fff;
    /* Toast */
    --bs-toast-bg: rgba(var(--bs-body-bg-rgb), 0.85);
    --bs-toast-header-bg: rgba(var(--bs-body-bg-rgb), 0.85);
    --bs-toast-header-color: var(--bs-secondary-color);
    /* Tooltip */
    --bs-tooltip-bg: var(--bs-emphasis-color);
    --bs-tooltip-color: var(--bs-body-bg);
    /* Popover */
    --bs-popover-bg: var(--bs-body-bg);
    --bs-popover-header-bg: var(--bs-secondary-bg);
    --bs-popover-body-color: var(--bs-body-color);
}";
    
        /// <summary>
        /// Two-colour theme in which almost every rule is driven by --nortetix-color-light and
        /// --nortetix-color-dark. Each hex value needs a matching -rgb triple, because the focus shadows
        /// are built from the triple, e.g. rgba(255, 255, 255, 0.5) for the default light colour.
        /// </summary>
        public static string CssMonoColor =
          @"/* ============================================================= */
/* === MONO THEME: 2 COLORS CONTROL EVERYTHING (CLASS-BASED) === */
/* ============================================================= */

/* Define your 2 colors here – change only these! */
:root {
    /* LIGHT: Main accent color (buttons, links, highlights) */
    --nortetix-color-light: #FFFFFF; /* Default: White */
    --nortetix-color-light-rgb: 255, 255, 255;
    /* DARK: Text, backgrounds, borders, secondary elements */
    --nortetix-color-dark: #0A0A0A; /* Default: Near Black */
    --nortetix-color-dark-rgb: 10, 10, 10;
}

/* Optional: Dark Mode Toggle (via class) */
[data-theme=""dark""] {
    --nortetix-color-light: #FF00FF; /* Hot Magenta */
    --nortetix-color-dark: #000000;
}

/* P11Accordion */
.accordion {
    color: var(--nortetix-color-light);
    --bs-accordion-btn-active-icon: var(--bs-accordion-btn-icon);
    --bs-accordion-btn-focus-box-shadow: 0 0 0 0.25rem rgba(var(--nortetix-color-light-rgb), 0.5);
}
.accordion-button:not(.collapsed) {
    background-color: var(--nortetix-color-light);
}

/* P11AccordionNative */
.nortetix-accordion-nativ > div {
    --nortetix-accordion-content-bg: var(--nortetix-color-light);
}

/* P11Button - Base */
.btn {
    --bs-btn-font-weight: 700;
    --bs-btn-box-shadow: inset 0 1px 0 rgba(255, 255, 255, 0.3), 0 3px 6px rgba(0, 0, 0, 0.5);
}

/* SOLID BUTTONS – ALL USE --nortetix-color-light */
.btn-primary,
.btn-secondary,
.btn-success,
.btn-danger,
.btn-warning,
.btn-info {
    --bs-btn-bg: var(--nortetix-color-light);
    --bs-btn-border-color: var(--nortetix-color-dark);
    --bs-btn-color: #000;
    --bs-btn-hover-bg: color-mix(in srgb, var(--nortetix-color-light) 80%, black);
    --bs-btn-hover-border-color: color-mix(in srgb, var(--nortetix-color-light) 70%, black);
    --bs-btn-active-bg: color-mix(in srgb, var(--nortetix-color-light) 60%, black);
    --bs-btn-active-border-color: color-mix(in srgb, var(--nortetix-color-light) 50%, black);
    --bs-btn-active-shadow: inset 0 3px 5px rgba(0, 0, 0, 0.5), 0 0 10px var(--nortetix-color-light);
    --bs-btn-focus-shadow-rgb: var(--nortetix-color-light-rgb);
    --bs-btn-disabled-bg: color-mix(in srgb, var(--nortetix-color-light) 50%, gray);
    --bs-btn-disabled-border-color: color-mix(in srgb, var(--nortetix-color-light) 50%, gray);
}

/* LIGHT & DARK Buttons (Inverted for contrast) */
.btn-light {
    --bs-btn-bg: var(--nortetix-color-dark);
    --bs-btn-border-color: color-mix(in srgb, var(--nortetix-color-light) 30%, white);
    --bs-btn-color: var(--nortetix-color-light);
    --bs-btn-hover-bg: color-mix(in srgb, var(--nortetix-color-dark) 80%, white);
    --bs-btn-active-bg: color-mix(in srgb, var(--nortetix-color-dark) 60%, white);
}

.btn-dark {
    --bs-btn-bg: var(--nortetix-color-light);
    --bs-btn-color: #000;
    --bs-btn-hover-bg: color-mix(in srgb, var(--nortetix-color-light) 80%, black);
}

/* OUTLINE BUTTONS */
.btn-outline-primary,
.btn-outline-secondary,
.btn-outline-success,
.btn-outline-danger,
.btn-outline-warning,
.btn-outline-info {
    --bs-btn-color: var(--nortetix-color-light);
    --bs-btn-border-color: var(--nortetix-color-light);
    --bs-btn-hover-color: #000;
    --bs-btn-active-color: #000;
    --bs-btn-hover-bg: var(--nortetix-color-light);
    --bs-btn-active-bg: var(--nortetix-color-light);
    --bs-btn-active-shadow: inset 0 3px 5px rgba(0, 0, 0, 0.5), 0 0 10px var(--nortetix-color-light);
    --bs-btn-disabled-color: color-mix(in srgb, var(--nortetix-color-light) 40%, gray);
}

/* LINK BUTTON */
.btn-link {
    --bs-btn-color: var(--nortetix-color-light);
    --bs-btn-focus-shadow-rgb: var(--nortetix-color-light-rgb);
}

/* P11Offcanvas */
.offcanvas {
    --bs-offcanvas-bg: var(--nortetix-color-dark);
    --bs-offcanvas-color: var(--nortetix-color-light);
}

/* P11FloatingPanel */
.nortetix-floating-panel {
    --nortetix-panel-bg: var(--nortetix-color-dark);
    --nortetix-panel-border: 5px solid var(--nortetix-color-light);
    --nortetix-panel-shadow: 0 0 20px var(--nortetix-color-light);
}

.nortetix-floating-panel-header {
    --nortetix-panel-header-bg: var(--nortetix-color-light);
    --nortetix-panel-header-color: #000;
}

.nortetix-floating-panel-close:hover {
    --nortetix-panel-close-hover-color: var(--nortetix-color-light);
}

.nortetix-floating-panel-content {
    --nortetix-panel-content-bg: var(--nortetix-color-dark);
    --nortetix-panel-content-color: var(--nortetix-color-light);
}

/* P11Modal */
.modal {
    --bs-modal-bg: var(--nortetix-color-dark);
    --bs-modal-color: var(--nortetix-color-light);
    --bs-modal-border-color: var(--nortetix-color-light);
}

/* P11ProgressBar */
.progress {
    --bs-progress-bar-bg: var(--nortetix-color-light);
    --bs-progress-bar-color: #000;
}

/* P11Toast */
.toast {
    --bs-toast-bg: var(--nortetix-color-dark);
    --bs-toast-color: var(--nortetix-color-light);
    --bs-toast-border-color: var(--nortetix-color-light);
}

/* P11Checkbox */
.form-check-input:checked {
    background-color: var(--nortetix-color-dark);
    border-color: var(--nortetix-color-dark);
}

.alert-primary,
.alert-secondary,
.alert-success,
.alert-danger,
.alert-warning,
.alert-info {
    --bs-alert-color: var(--nortetix-color-light);
    --bs-alert-bg: var(--nortetix-color-dark);
}
";
    }
}

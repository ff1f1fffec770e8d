/*
 * Declares the kinds of toast a ToastRequest can carry and a tree of string constants that name
 * chart options. Each constant is either a bare option name or a dotted path whose segments give
 * the nesting, such as plugins.legend.labels.color. The nested static classes mirror that option
 * tree, so callers can write P11ChartProps.Plugins.Legend.Labels.Color instead of typing the path.
 */
using System;

namespace nortetix.UI.Models
{
    /// <summary>
    /// Info is 0, so a ToastType field that is never set reads as Info, which matches the
    /// ToastRequest default.
    /// </summary>
    public enum ToastType
    {
        Info,
        Success,
        Warning,
        Error,
        Custom
    }

    /// <summary>
    /// Every member is a const string, so its value is copied into each calling assembly at compile
    /// time. A changed path reaches callers in other assemblies only after they are rebuilt.
    /// </summary>
    public static class P11ChartProps
    {
        // ➤ TOP LEVEL
        public static class General
        {
            /// <summary>
            /// General keys have no prefix because they sit at the top level of the options, unlike
            /// the dotted paths below.
            /// </summary>
            public const string Responsive = "responsive";
            public const string MaintainAspectRatio = "maintainAspectRatio";
            public const string AspectRatio = "aspectRatio";
            public const string ResizeDelay = "resizeDelay";
            public const string DevicePixelRatio = "devicePixelRatio";
        }

 
        // ➤ INTERACTION
        public static class Interaction
        {
            /// <summary>
            /// Both interaction and tooltip expose mode and intersect keys. These sit under
            /// interaction, while the tooltip ones sit under plugins.tooltip, so the same word
            /// selects a different option depending on the class used.
            /// </summary>
            public const string Mode = "interaction.mode";
            public const string Intersect = "interaction.intersect";
            public const string Axis = "interaction.axis";
        }

        // ➤ ANIMATION
        public static class Animation
        {
            public const string Duration = "animation.duration";
            public const string Easing = "animation.easing";
            public const string Delay = "animation.delay";
            public const string Loop = "animation.loop";
        }

      
        // ➤ DATASET (per-series)
        public static class Dataset
        {
            /// <summary>
            /// Dataset names carry no path because they are set on one series rather than on the
            /// options tree. Several share a last segment with Elements keys, for example
            /// borderRadius here versus elements.bar.borderRadius for all bars.
            /// </summary>
            public const string BackgroundColor = "backgroundColor";
            public const string BorderColor = "borderColor";
            public const string BorderWidth = "borderWidth";
            public const string PointRadius = "pointRadius";
            public const string PointBackgroundColor = "pointBackgroundColor";
            public const string PointBorderColor = "pointBorderColor";
            public const string PointHoverBackgroundColor = "pointHoverBackgroundColor";
            public const string PointHoverBorderColor = "pointHoverBorderColor";
            public const string Tension = "tension"; // Line chart: 0 = sharp, 1 = smooth
            public const string Fill = "fill";         // Area fill under line
            public const string Type = "type";         // For mixed charts (bar + line)
            public const string BorderRadius = "borderRadius"; // Bar: rounded top
            public const string Stepped = "stepped";   // Line: step-style
        }

        // ➤ ELEMENTS (global styling)
        public static class Elements
        {
            public static class Bar
            {
                public const string BorderRadius = "elements.bar.borderRadius";
                public const string BorderWidth = "elements.bar.borderWidth";
            }

            public static class Line
            {
                public const string Tension = "elements.line.tension";
                public const string BorderWidth = "elements.line.borderWidth";
                public const string Stepped = "elements.line.stepped";
            }

            public static class Point
            {
                /// <summary>
                /// This is the global default path for point radius; Dataset.PointRadius sets it
                /// for one series only.
                /// </summary>
                public const string Radius = "elements.point.radius";
                public const string PointStyle = "elements.point.pointStyle"; // circle, rect, star
                public const string HoverRadius = "elements.point.hoverRadius";
            }
        }

        // ➤ SCALES (X & Y axes)
        public static class Scales
        {
            public static class X
            {
                public const string Display = "scales.x.display";
                public const string Type = "scales.x.type"; // linear, category, logarithmic
                public const string Position = "scales.x.position"; // top, bottom
                public const string Stacked = "scales.x.stacked";
                public const string BeginAtZero = "scales.x.beginAtZero";
                /// <summary>
                /// Title is the path of the axis title's display setting, not of its wording; the
                /// wording goes under TitleText.
                /// </summary>
                public const string Title = "scales.x.title.display";
                public const string TitleText = "scales.x.title.text";
                /// <summary>
                /// Min and Max are paths to the axis bounds. The X and Y classes differ only in the
                /// x or y segment, so a key added to one keeps them aligned only if its twin is
                /// added to the other.
                /// </summary>
                public const string Min = "scales.x.min";
                public const string Max = "scales.x.max";
            }

            public static class Y
            {
                public const string Display = "scales.y.display";
                public const string Type = "scales.y.type";
                public const string Position = "scales.y.position"; // left, right
                public const string Stacked = "scales.y.stacked";
                public const string BeginAtZero = "scales.y.beginAtZero";
                public const string Title = "scales.y.title.display";
                public const string TitleText = "scales.y.title.text";
                public const string Min = "scales.y.min";
                public const string Max = "scales.y.max";
            }
        }

        // ➤ PLUGINS
        public static class Plugins
        {
            public static class Legend
            {
                public const string Display = "plugins.legend.display";
                public const string Position = "plugins.legend.position"; // top, bottom, left, right
                public const string Align = "plugins.legend.align"; // start, center, end
                public const string Reverse = "plugins.legend.reverse";
                /// <summary>
                /// Labels is nested inside Legend, which gives four-segment paths such as
                /// plugins.legend.labels.padding.
                /// </summary>
                public static class Labels
                {
                    public const string Color = "plugins.legend.labels.color";
                    public const string BoxWidth = "plugins.legend.labels.boxWidth";
                    public const string Padding = "plugins.legend.labels.padding";
                    public const string UsePointStyle = "plugins.legend.labels.usePointStyle";
                }
            }

            public static class Title
            {
                /// <summary>
                /// These paths set the chart's own title, separate from the axis titles under
                /// Scales.
                /// </summary>
                public const string Display = "plugins.title.display";
                public const string Text = "plugins.title.text";
                public const string Color = "plugins.title.color";
                public const string Position = "plugins.title.position"; // top, bottom, left, right
                public const string Align = "plugins.title.align"; // start, center, end
            }

            public static class Tooltip
            {
                public const string Enabled = "plugins.tooltip.enabled";
                public const string Mode = "plugins.tooltip.mode"; // index, dataset, nearest, x, y
                public const string Intersect = "plugins.tooltip.intersect";
                public const string BackgroundColor = "plugins.tooltip.backgroundColor";
                public const string TitleColor = "plugins.tooltip.titleColor";
                public const string BodyColor = "plugins.tooltip.bodyColor";
                public const string BorderWidth = "plugins.tooltip.borderWidth";
                public const string CornerRadius = "plugins.tooltip.cornerRadius";
            }
        }
    }
}

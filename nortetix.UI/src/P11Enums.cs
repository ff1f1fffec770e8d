/*
 * Declares the enums and two small interfaces that components take as parameters, keeping the
 * selectable variants, positions, sizes, effects and results in one place. Several enums give a
 * second name to an existing value, such as Info = Information or TopRight = TopEnd. An alias is
 * the same number, so ToString on that value may return either name, and a switch cannot list both
 * as separate cases. Unless a value is given, members count up from 0, so the first member is also
 * what an unassigned field holds.
 */
using System;

namespace nortetix.UI
{
    /// <summary>
    /// Primary is 0, so an unset BackgroundVariant is Primary, not Transparent or Body.
    /// </summary>
    public enum BackgroundVariant
    {
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info,
        Light,
        Dark,
        Body,
        Body_Secondary,
        Body_Tertiary,
        White,
        Transparent,
        Primary_Subtle,
        Secondary_Subtle,
        Success_Subtle,
        Danger_Subtle,
        Warning_Subtle,
        Info_Subtle,
        Light_Subtle,
        Dark_Subtle
    }


    public enum ButtonOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// None is 0, so a ButtonVariant field that is never set reads as None rather than Primary.
    /// </summary>
    public enum ButtonVariant
    {
        None, Primary, Secondary, Success, Danger,
        Warning, Info, Light, Dark, Link,
        OutlinePrimary, OutlineSecondary, OutlineSuccess, OutlineDanger,
        OutlineWarning, OutlineInfo, OutlineLight, OutlineDark
    }

    public enum CheckboxTextPosition
    {
        Right,
        Left
    }

    public enum CssUnit
    {
        Px,
        Percent,
        Em,
        Rem,
        Vh,
        Vw
    }

    /// <summary>
    /// Values run from Information 0 to None 6; Info and Neutral add no new values, being 0 and 6
    /// again.
    /// </summary>
    public enum DialogPurpose
    {
        Information,
        Warning,
        Error,
        Question,
        Success,
        Custom,
        None,
        Info = Information,
        Neutral = None
    }

    public enum DrawerPosition
    {
        Top,
        Right,
        Bottom,
        Left
    }

    public enum DropdownAlignment
    {
        TopStart,
        TopCenter,
        TopEnd,
        BottomStart,
        BottomCenter,
        BottomEnd,
        Bottom,
        Left,
        Right
    }
    public enum HorizontalAlignment
    {
        None,    // Default - no specific alignment
        Left,    // Left
        Center,  // Center
        Right,   // Right
        Justify  // Justify (stretch)
    }

    public enum HoverEffectVariant
    {
        None,
        Scale,
        ShadowLift,
        ScaleAndShadow,
        BorderGlow,
        QuickTilt,
        BrightnessPulse,
        BorderFlash,
        PressDown,
        QuickTiltLeft,
        BorderBottomGradient,
        Flip,
        RotateRight,
        RotateLeft,
        Pulse,
        Shake,
        Swing,
        SkewRight,
        SkewLeft,
        SlideIn,
        /// <summary>
        /// Lift equals ShadowLift, 2, so code that checks for Lift also matches ShadowLift.
        /// </summary>
        Lift = ShadowLift
    }

    public enum HtmlType
    {
        Button,
        Submit,
        Reset
    }

    public enum IconPosition
    {
        Start, End,
        None,
        /// <summary>
        /// Left is Start, 0; None is 2, after End.
        /// </summary>
        Left = Start
    }

    public enum InputLabelDisplayMode
    {
        FloatingLabel,
        Horizontal,
        Vertical
    }

    public interface IP11CarouselEntity
    {
        string AriaLabel { get; }
        string Category { get; }
        string MediaUrl { get; }
    }

    /// <summary>
    /// Has the same three members as IP11CarouselEntity but is a separate type, so implementing one
    /// does not satisfy a parameter of the other.
    /// </summary>
    public interface IP11CarouselEntity_alt
    {
        string AriaLabel { get; }
        string Category { get; }
        string MediaUrl { get; }
    }

    public enum LabelTypography
    {
        H1,
        H2,
        H3,
        H4,
        H5,
        H6,
        Lead,
        Small,
        Display_1,
        Display_2,
        Display_3,
        Display_4,
        Display_5,
        Display_6
    }

    public enum LabelVariant
    {
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info,
        Light,
        Dark,
        Body,
        Muted,
        White,
        Black,
        Black50,
        White50,
        PrimaryEmphasis,
        SecondaryEmphasis,
        SuccessEmphasis,
        DangerEmphasis,
        WarningEmphasis,
        InfoEmphasis,
        LightEmphasis,
        DarkEmphasis
    }

    public enum MediaType
    {
        Video,
        Audio
    }

    /// <summary>
    /// None is 0, so default(MessageBoxResult) is None.
    /// </summary>
    public enum MessageBoxResult
    {
        None,
        Ok,
        Yes,
        No,
        Cancel,
        CustomButton1,
        CustomButton2,
        CustomButton3,
        CustomButton4,
        CustomButton5
    }

    public enum ModalPosition
    {
        Default,
        Centered,
        Scrollable,
        Fixed
    }

    // ✅ Device types for platform-specific navigation
    public enum NativeDevice
    {
        /// <summary>
        /// Values are pinned from 0 to 4, so they stay fixed if members are reordered; the
        /// mixed-case names below are aliases of these five.
        /// </summary>
        WINDOWS = 0,
        MAC = 1,
        ANDROID = 2,
        IPHONE = 3,
        WEB = 4,
        Iphone = IPHONE,
        iOS = IPHONE,
        Android = ANDROID,
        /// <summary>
        /// Desktop shares value 4 with WEB, not 0 with WINDOWS.
        /// </summary>
        Desktop = WEB
    }

    public enum OffcanvasPosition
    {
        Top,
        Right,
        Bottom,
        Left
    }

    /// <summary>
    /// None comes last, at 11, so an unset value is Slide rather than None.
    /// </summary>
    public enum P11AnimationType
    {
        Slide,
        Fade,
        Zoom,
        VerticalDown,
        VerticalUp,
        DiagonalUp,
        Flip,
        KenBurns,
        Parallax,
        BlurReveal,
        CrossFade,
        None
    }

    public enum P11CarouselType
    {
        Independent,
        Slider,
        Gallery,
        Carousel,
        Category,
        Selection,
        Hero
    }

    public enum P11ChartAlign
    {
        Start,
        Center,
        End
    }

    public enum P11ChartAnimationEasing
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuint,
        EaseOutQuint,
        EaseInOutQuint,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseInBounce,
        EaseOutBounce,
        EaseInOutBounce
    }

    public enum P11ChartInteractionMode
    {
        Index,
        Nearest,
        Point,
        Dataset,
        X,
        Y
    }

    public enum P11ChartPointStyle
    {
        Circle,
        Cross,
        CrossRot,
        Dash,
        Line,
        Rect,
        RectRounded,
        RectRot,
        Star,
        Triangle
    }

    public enum P11ChartPosition
    {
        Top,
        Bottom,
        Left,
        Right,
        Center,
        ChartArea
    }

    public enum P11ChartScaleType
    {
        Linear,
        Logarithmic,
        Category,
        Time,
        TimeSeries,
        RadialLinear
    }

    public enum P11ChartType
    {
        Bar,
        Line,
        Pie,
        Doughnut,
        PolarArea,
        Radar,
        Scatter,
        Bubble
    }

    public enum P11GalleryOrder
    {
        Asc,
        Desc,
        Random
    }

    public enum P11Orientation
    {
        Horizontal,
        Vertical
    }

    public enum PreloadOption
    {
        Auto,
        Metadata,
        None
    }

    public enum PreviewImagePosition
    {
        Top,
        Right,
        Bottom,
        Left
    }

    public enum ProgressBarColor
    {
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info,
        Light,
        Dark
    }

    /// <summary>
    /// None is 4; an unset value is Flat.
    /// </summary>
    public enum SelectionAnimation
    {
        Flat,
        Zoom,
        CoverFlow,
        Stack,
        None
    }

    /// <summary>
    /// Each effect is its own bit, so effects combine with |. Blur | Shadow is 1 + 4 = 5, and on
    /// that value HasFlag(Shadow) is true while HasFlag(Reflection) is false; None, 0, is the empty
    /// set.
    /// </summary>
    [Flags]
    public enum SelectionEffect
    {
        None = 0,
        Blur = 1 << 0,               // 1
        DynamicZIndexCurve = 1 << 1, // 2
        Shadow = 1 << 2,             // 4
        Reflection = 1 << 3          // 8
    }

    public enum ShadowVariant
    {
        None,
        Subtle,
        Medium,
        Lifted,
        Inset,
        ColorGlow,
        TopOnly,
        BottomOnly,
        Sharp,
        Ambient,
        Pulse,
        DoubleLayer,
        ZDepth,
        SoftHover,
        Concave,
        FocusRing,
        Neumorphic
    }
    /// <summary>
    /// Values are Small 0, Medium 1, Large 2 and ExtraSmall 3, so numeric order is not size order:
    /// ExtraSmall &gt; Large is true. The lowercase small is an alias of Small.
    /// </summary>
    public enum Size
    {
        Small,
        Medium,
        Large,
        ExtraSmall,
        small = Small
    }

    public enum TextTransform
    {
        Lowercase,
        Uppercase,
        Capitalize
    }

    /// <summary>
    /// Forms a three-by-three grid numbered row by row, from TopStart 0 to BottomEnd 8. BottomEnd
    /// is the ToastRequest default, and TopRight is an alias of TopEnd, 2.
    /// </summary>
    public enum ToastPosition
    {
        TopStart, TopCenter, TopEnd,
        MiddleStart, MiddleCenter, MiddleEnd,
        BottomStart, BottomCenter, BottomEnd,
        TopRight = TopEnd
    }

    public enum Weight
    {
        Normal,
        Bold,
        Bolder
    }
}

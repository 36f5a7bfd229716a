/*
 * Gives the app a family of Label subclasses that differ only in the font size, weight and colour
 * each one passes to ContentLabel's protected constructor. That constructor sets each value as an
 * ordinary property, so a page's XAML or code, which sets properties after construction, can still
 * change any of them. Every label starts with word wrapping, and the text colour falls back to
 * black when none is given. ContentLabel also adds LineSpacing, which forwards its value to
 * Label.LineHeight.
 */
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// The app's text styles: each label presets its size, weight and colour, and every value
    /// can still be set from XAML or code.
    /// </summary>
    public class ContentLabel : Label
    {
        /// <summary>
        /// Space between lines as a multiple of the font's line height (Label.LineHeight).
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
            BindableProperty.Create(nameof(LineSpacing), typeof(double), typeof(ContentLabel), -1d, propertyChanged: (b, o, n) => ((Label)b).LineHeight = (double)n);

        /// <summary>
        /// A plain ContentLabel created from XAML or code gets 16, regular weight and black text.
        /// </summary>
        public ContentLabel() : this(16) { }

        /// <summary>
        /// LineHeight is updated only when LineSpacing is set to a new value; the default of -1
        /// never reaches the callback, so an untouched label keeps Label's own LineHeight.
        /// </summary>
        public double LineSpacing
        {
            get => (double)GetValue(LineSpacingProperty);
            set => SetValue(LineSpacingProperty, value);
        }

        /// <summary>
        /// Each subclass below passes its preset here; for example, SecondarySmallTitleLabel passes
        /// 14, bold and the mid grey.
        /// </summary>
        protected ContentLabel(double fontSize, FontAttributes attributes = FontAttributes.None, Color? textColor = null)
        {
            FontSize = fontSize;
            FontAttributes = attributes;
            // A Color default can't be a compile-time constant, so the parameter is nullable and
            // null stands for black.
            TextColor = textColor ?? AlrevelColors.alrevel_black;
            LineBreakMode = LineBreakMode.WordWrap;
        }
    }

    public class ContentLabelXSmall : ContentLabel
    {
        public ContentLabelXSmall() : base(12) { }
    }

    public class ContentLabelSmall : ContentLabel
    {
        public ContentLabelSmall() : base(14) { }
    }

    public class ContentLabelMedium : ContentLabel
    {
        public ContentLabelMedium() : base(18) { }
    }

    public class ContentLabelLarge : ContentLabel
    {
        public ContentLabelLarge() : base(22) { }
    }

    public class SecondaryContentLabel : ContentLabel
    {
        public SecondaryContentLabel() : base(14, FontAttributes.None, AlrevelColors.alrevel_mellomGra) { }
    }

    public class FadedLabel : ContentLabel
    {
        public FadedLabel() : base(16, FontAttributes.None, AlrevelColors.alrevel_mellomGra) { }
    }

    public class MainLabel : ContentLabel
    {
        public MainLabel() : base(18) { }
    }

    public class MainLabelGrey : ContentLabel
    {
        public MainLabelGrey() : base(18, FontAttributes.None, AlrevelColors.alrevel_mellomGra) { }
    }

    public class LabelBold : ContentLabel
    {
        public LabelBold() : base(16, FontAttributes.Bold) { }
    }

    public class SmallLabelBold : ContentLabel
    {
        public SmallLabelBold() : base(12, FontAttributes.Bold) { }
    }

    public class RegularLabelBold : ContentLabel
    {
        /// <summary>
        /// Same size and weight as LabelBold: 16, bold, black.
        /// </summary>
        public RegularLabelBold() : base(16, FontAttributes.Bold) { }
    }

    public class MediumLabelBold : ContentLabel
    {
        public MediumLabelBold() : base(20, FontAttributes.Bold) { }
    }

    public class LargeLabelBold : ContentLabel
    {
        public LargeLabelBold() : base(28, FontAttributes.Bold) { }
    }

    public class XtraLargeLabelBold : ContentLabel
    {
        public XtraLargeLabelBold() : base(36, FontAttributes.Bold) { }
    }

    public class ExtraSmallTitleLabel : ContentLabel
    {
        public ExtraSmallTitleLabel() : base(12, FontAttributes.Bold) { }
    }

    public class SmallTitleLabel : ContentLabel
    {
        public SmallTitleLabel() : base(14, FontAttributes.Bold) { }
    }

    public class SecondarySmallTitleLabel : ContentLabel
    {
        public SecondarySmallTitleLabel() : base(14, FontAttributes.Bold, AlrevelColors.alrevel_mellomGra) { }
    }

    public class MediumTitleLabel : ContentLabel
    {
        public MediumTitleLabel() : base(17, FontAttributes.Bold) { }
    }

    public class BoldTitleLabel : ContentLabel
    {
        public BoldTitleLabel() : base(20, FontAttributes.Bold) { }
    }

    public class TitleLabel : ContentLabel
    {
        public TitleLabel() : base(22, FontAttributes.Bold) { }
    }

    public class LargeTitleLabel : ContentLabel
    {
        public LargeTitleLabel() : base(26, FontAttributes.Bold) { }
    }

    /// <summary>
    /// A dotted line between two icons, such as the legs of a flight's progress bar.
    /// </summary>
    public class HorizontalDotsLabel : ContentLabel
    {
        public HorizontalDotsLabel() : base(14)
        {
            Text = "· · · · · ·";
            // The base constructor has already set WordWrap, and this replaces it so the dots stay
            // on one line between the two icons instead of breaking onto a second row.
            LineBreakMode = LineBreakMode.NoWrap;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }
}

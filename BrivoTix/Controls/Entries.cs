using System;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// One digit of a PIN or SMS code. OnBackspace is raised when a deletion leaves the box
    /// empty, so the page can move focus back to the previous box.
    /// </summary>
    public class PinEntry : Entry
    {
        public event EventHandler OnBackspace;

        public PinEntry()
        {
            Keyboard = Keyboard.Numeric;
            MaxLength = 1;
            FontSize = 22;
            HorizontalTextAlignment = TextAlignment.Center;
            WidthRequest = 45;
            BackgroundColor = AlrevelColors.alrevel_white;
            TextChanged += (s, e) =>
            {
                if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
                    OnBackspace?.Invoke(this, EventArgs.Empty);
            };
        }
    }

    /// <summary>
    /// A plain white text field for free text such as a flight or registration number.
    /// </summary>
    public class SaveEntry : Entry
    {
        public SaveEntry()
        {
            BackgroundColor = AlrevelColors.alrevel_white;
            TextColor = AlrevelColors.alrevel_black;
            FontSize = 16;
            Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
        }
    }
}

namespace BrivoTix
{
    /// <summary>
    /// An Entry with inner spacing between its frame and its text.
    /// </summary>
    public class PaddedEntry : Entry
    {
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(PaddedEntry), new Thickness(14, 0));

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }

    /// <summary>
    /// The search field of a filtered list (airports, flights): no spelling help, search key.
    /// </summary>
    public class SearchEntry : PaddedEntry
    {
        public SearchEntry()
        {
            Keyboard = Keyboard.Plain;
            IsSpellCheckEnabled = false;
            ReturnType = ReturnType.Search;
            ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
        }
    }
}

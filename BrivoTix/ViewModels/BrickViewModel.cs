using BrivoTix.Enums;
using MvvmHelpers;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// A service tile at an airport (parking, shopping, tips ...): its icon, title and the kind of
    /// service it opens.
    /// </summary>
    public class BrickViewModel : ObservableObject
    {
        private string _icon;
        private string _title;

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public BrickType Type { get; set; }

        /// <summary>
        /// Takes the icon and title of a newer tile of the same kind, so a shown tile updates in
        /// place.
        /// </summary>
        public void Update(BrickViewModel brick)
        {
            Icon = brick.Icon;
            Title = brick.Title;
        }
    }
}

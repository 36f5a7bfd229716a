using BrivoTix.Services.Models;
using MvvmHelpers;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One offer line of a parking extra (a car wash, say), with the logo and id of its extra, and
    /// whether the user has chosen it.
    /// </summary>
    public class OfferlineViewmodel : ObservableObject
    {
        private bool _selected;

        public OfferlineViewmodel(OfferLine offerLine, string logo, string id, bool? selected = null)
        {
            OfferLine = offerLine;
            Logo = logo;
            Id = id;
            _selected = selected ?? false;
        }

        public OfferLine OfferLine { get; }

        public string Logo { get; }

        /// <summary>
        /// The id of the extra the line belongs to.
        /// </summary>
        public string Id { get; }

        public string Name => OfferLine?.Name;

        public double Price => OfferLine?.PricePerUnit ?? 0;

        /// <summary>
        /// The price as the parking pages show prices ("kr 99,-").
        /// </summary>
        public string NoPrice => $"kr {Price},-";

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }
    }
}

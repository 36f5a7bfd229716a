using System.Collections.Generic;
using System.Linq;
using BrivoTix.Models;
using BrivoTix.Services;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// A shop or eatery at an airport: the card in the facilities list and what its details page
    /// shows. Its categories and allergen tags are filters, so the facilities page can match them
    /// against the chosen ones.
    /// </summary>
    public class FacilityViewModel
    {
        public FacilityViewModel(Facility facility, string iata, string title)
        {
            Name = facility.Name;
            Description = facility.Description;
            Email = facility.Email;
            Iata = iata;
            Category = title;
            ImageUrl = facility.ImageUrl;
            FullImageUrl = facility.ImageUrl;
            Locations = facility.Locations?.ToList() ?? new List<Location>();
            Location = string.Join(", ", Locations.Select(l => l.AirportLocation?.Name).Where(n => n.IsPresent()).Distinct());
            FacilityCategories = (facility.FacilityCategories ?? Enumerable.Empty<FacilityCategory>()).Select(ToFilter).ToList();
            Tags = (facility.Tags ?? Enumerable.Empty<FacilityCategory>()).Select(ToFilter).ToList();
            AllTags = FacilityCategories.Concat(Tags).Select(t => t.Name).Where(n => n.IsPresent()).Distinct().ToList();
            Deals = facility.Deals ?? new List<Deal>();
            LinkButtonText = facility.LinkText;
            LinkButtonUrl = facility.LinkUrl;
        }

        public string Name { get; }

        public string Description { get; }

        public string Email { get; }

        public string Iata { get; }

        /// <summary>
        /// The facilities page's title (shops or eateries), for analytics.
        /// </summary>
        public string Category { get; }

        public string ImageUrl { get; }

        public string FullImageUrl { get; }

        /// <summary>
        /// The airport areas the facility is in, e.g. "Domestic, International".
        /// </summary>
        public string Location { get; }

        public List<Location> Locations { get; }

        public List<FacilityFilter> FacilityCategories { get; }

        /// <summary>
        /// Allergen and other tags.
        /// </summary>
        public List<FacilityFilter> Tags { get; }

        public List<string> AllTags { get; }

        public List<Deal> Deals { get; }

        public List<Deal> DealsList => Deals;

        public string LinkButtonText { get; }

        public string LinkButtonUrl { get; }

        public double LinkButtonHeight => LinkButtonUrl.IsPresent() && LinkButtonText.IsPresent() ? 40 : 0;

        public string VoiceOverCard => string.Join(", ", new[] { Name, Location }.Concat(AllTags).Where(s => s.IsPresent()));

        private static FacilityFilter ToFilter(FacilityCategory category) => new FacilityFilter { Id = category.Id, Name = category.Name };
    }
}

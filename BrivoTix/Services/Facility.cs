using System;
using System.Collections.Generic;

namespace BrivoTix.Services
{
    /// <summary>
    /// The shops and the places to eat and drink at one airport.
    /// </summary>
    public class AirportFacilities
    {
        public List<Facility> Food { get; set; }
        public List<Facility> Shopping { get; set; }
    }

    /// <summary>
    /// A shop or eatery with its outlets, categories, tags (allergens and the like) and deals.
    /// </summary>
    public class Facility
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public string ImageUrl { get; set; }
        public string LinkUrl { get; set; }
        public string LinkText { get; set; }
        public IEnumerable<Location> Locations { get; set; }
        public IEnumerable<FacilityCategory> FacilityCategories { get; set; }
        public IEnumerable<FacilityCategory> Tags { get; set; }
        public List<Deal> Deals { get; set; }
    }

    /// <summary>
    /// One outlet of a facility: where in the airport it is, its opening hours and phone.
    /// </summary>
    public class Location
    {
        public string Label { get; set; }
        public string PhoneNumber { get; set; }
        public AirportArea AirportLocation { get; set; }
        public OpeningHourType OpeningHourType { get; set; }
        public IEnumerable<OpeningHour> OpeningHours { get; set; }
    }

    /// <summary>
    /// The part of the airport an outlet is in. Id is a name of the AirportLocation enum
    /// ("domestic", "international", "beforeSecurityCheck"), Name is shown to the user.
    /// </summary>
    public class AirportArea
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class OpeningHourType
    {
        public bool IsOpenWithFlights { get; set; }
    }

    /// <summary>
    /// Opening and closing time of one day, e.g. Label "Monday"; null times mean closed.
    /// </summary>
    public class OpeningHour
    {
        public string Label { get; set; }
        public DateTimeOffset? Opening { get; set; }
        public DateTimeOffset? Closing { get; set; }
    }

    public class FacilityCategory
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// An offer of a facility. PictureUrl is a path on the offers image host.
    /// </summary>
    public class Deal
    {
        public string PictureUrl { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string FullOldPrice { get; set; }
        public string FullNewPrice { get; set; }
    }
}

namespace BrivoTix.PageModels
{
    public partial class TripPlannerDetailPageModel
    {
        /// <summary>
        /// The half of this partial class that holds favourite trips is not in the repository, and
        /// nothing binds AddTripPlanToFavouriteCommand, so there is no favourite list to add to.
        /// </summary>
        private void AddTripPlanToFavourite()
        {
        }
    }
}

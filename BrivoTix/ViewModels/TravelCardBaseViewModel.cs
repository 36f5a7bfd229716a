using System;
using MvvmHelpers;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// Base of the cards of the travels list that are not flights (public transport trips): a
    /// view model that raises changes by property name.
    /// </summary>
    public class TravelCardBaseViewModel : ObservableObject
    {
        private DateTime travelDate;

        /// <summary>
        /// When the travel starts; the travels list is ordered by it.
        /// </summary>
        public DateTime TravelDate
        {
            get => travelDate;
            set => SetProperty(ref travelDate, value);
        }
    }
}

using BrivoTix.Resources;
using MvvmHelpers;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One registration number of the user's vehicles, as the vehicle list and the parking picker
    /// show it.
    /// </summary>
    public class VehicleViewModel : ObservableObject
    {
        private bool vehicleRemoving;

        public VehicleViewModel(string regNr)
        {
            VehicleNumber = regNr;
        }

        public string VehicleNumber { get; }

        /// <summary>
        /// True while the removal of this vehicle is being saved.
        /// </summary>
        public bool VehicleRemoving
        {
            get => vehicleRemoving;
            set => SetProperty(ref vehicleRemoving, value);
        }

        public string RemoveVehicleAutomationName => $"{Strings.Dialogs_Remove} {VehicleNumber}";

        /// <summary>
        /// The picker of the parking page shows each item through ToString.
        /// </summary>
        public override string ToString() => VehicleNumber;
    }
}

namespace BrivoTix.Services.Models
{
    /// <summary>The writable part of the profile, as the profile API takes it.</summary>
    public class ApiProfile
    {
        public string VehicleRegistrationPlates { get; set; }
    }
}

using System.Collections.Generic;

namespace BrivoTix.Helpers
{
    /// <summary>
    /// Which of the company's airports have security queue data and a webcam.
    /// </summary>
    public static class AirportHelper
    {
        static readonly HashSet<string> SecurityQueueAndWebcam = new HashSet<string> { "OSL", "BGO", "TRD", "SVG" };
        static readonly HashSet<string> WebcamOnly = new HashSet<string> { "BOO", "TOS", "AES" };

        public static bool AirportHasSecurityQeueDataAndWebcam(string iata) => iata != null && SecurityQueueAndWebcam.Contains(iata);

        public static bool AirportHasWebcamOnly(string iata) => iata != null && WebcamOnly.Contains(iata);

        /// <summary>
        /// Oslo shows its security queue data, but its webcam is not offered.
        /// </summary>
        public static bool NoWebCamOSL(string iata) => iata == "OSL";
    }
}

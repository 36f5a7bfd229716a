namespace BrivoTix.Services.Models
{
    /// <summary>The expected time through the security check at an airport, as shown ("5 min").</summary>
    public class SecurityQueue
    {
        public string QueueTime { get; set; }
    }
}

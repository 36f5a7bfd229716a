namespace BrivoTix.Enums
{
    /// <summary>
    /// What an opened push or local notification is about.
    /// </summary>
    public enum PushType
    {
        FLIGHT,
        GEOFECNE
    }
}

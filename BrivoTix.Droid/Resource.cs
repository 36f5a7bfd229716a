namespace BrivoTix.Droid
{
    /// <summary>
    /// Ids of the resources under Resources/, as the Android build generates them.
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            public const int toolbar = 0x7F0A0001;
            public const int sliding_tabs = 0x7F0A0002;
        }

        public partial class Layout
        {
            public const int fragment_tabs = 0x7F0C0001;
            public const int fragment_toolbar = 0x7F0C0002;
        }
    }
}

namespace BrivoTix.Constants
{
    /// <summary>
    /// Names of page-model properties whose changes are raised by name.
    /// </summary>
    public static class VariablesHelper
    {
        public const string IsEmpty = nameof(IsEmpty);
        public const string PreOrders = nameof(PreOrders);
        public const string WebOrdersListCount = nameof(WebOrdersListCount);
        public const string WebOrdersListCountVisible = nameof(WebOrdersListCountVisible);
    }
}

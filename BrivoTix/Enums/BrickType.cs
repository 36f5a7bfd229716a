namespace BrivoTix.Enums
{
    /// <summary>
    /// The kinds of tiles (bricks) on the airport page.
    /// </summary>
    public enum BrickType
    {
        Assistant,
        BaggageInfo,
        CydeRa,
        EvCharging,
        FoodDrinks,
        Information,
        Parking,
        PreOrder,
        Shopping,
        Store,
        StorePreOrder,
        Tips,
        WebCamera
    }
}

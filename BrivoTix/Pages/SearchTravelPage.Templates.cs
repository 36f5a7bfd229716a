namespace BrivoTix.Pages
{
    /// <summary>
    /// The result row's loader that SearchTravelPage.Layout.cs names: it builds the row of
    /// SearchTravelPage.TravelItem.cs for the page it was given as root.
    /// </summary>
    public partial class SearchTravelPage : BaseContentPage
    {
        private sealed class ResultItemTemplate
        {
            internal object[] parentValues;
            internal SearchTravelPage root;

            internal object LoadDataTemplate() => root.CreateTravelItemView();
        }
    }
}

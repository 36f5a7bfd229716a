namespace BrivoTix.Layouts
{
    /// <summary>
    /// A tab's page model whose tab icon follows whether the tab is selected.
    /// </summary>
    public interface IIconChange
    {
        bool IsSelected { get; set; }

        string CurrentIcon { get; }
    }
}

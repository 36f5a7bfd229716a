/*
 * Extends the shared page model base with an IsLoading flag that notifies only when its value
 * changes. Its PageAppearing override only calls the base, so each appearance is still tracked in
 * analytics.
 */
namespace BrivoTix.PageModels
{
    using Prism.Navigation;

    public class ProfileBasePageModel : BaseContentPageModel
    {
        private bool _isLoading;

        public ProfileBasePageModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        #region Public Properties

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                {
                    return;
                }

                _isLoading = value;
                    RaisePropertyChanged(nameof(IsLoading));
            }
        }

        #endregion Public Properties
    }
}

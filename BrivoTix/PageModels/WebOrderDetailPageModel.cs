using System.Linq;
using BrivoTix.Constants;
using BrivoTix.ViewModels;
using Prism.Navigation;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Web order detail page model.
    /// </summary>
    public class WebOrderDetailPageModel : BaseContentPageModel
    {
        private PreOrderViewModel _preOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebOrderDetailPageModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        public WebOrderDetailPageModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// Initialize page properties from navigation parameters.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Only a PreOrder of the services model type under this key is used; otherwise
            // PreOrder stays unset.
            var preOrder = parameters.GetValue<Services.Models.PreOrder>(NavParamKey.PreOrder);

            if (preOrder != null)
            {
                // Wrapped in a view model for binding; a missing parameter leaves the previous
                // PreOrder in place.
                PreOrder = new PreOrderViewModel(preOrder);
            }
        }

        /// <summary>
        /// Determines what to do when the page appears.
        /// </summary>
        /// <param name="pageName">PageName.</param>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        /// <summary>
        /// Gets or sets the pre order.
        /// </summary>
        /// <value>The pre order.</value>
        public PreOrderViewModel PreOrder
        {
            get => _preOrder;
            set
            {
                // Skips the change notification when the same instance, or an equal one, is
                // assigned again.
                if (Equals(_preOrder, value))
                {
                    return;
                }

                _preOrder = value;
                OnPropertyChanged(nameof(PreOrder));
            }
        }
    }
}

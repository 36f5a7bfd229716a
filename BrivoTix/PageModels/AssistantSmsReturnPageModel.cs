/*
 * Shows the confirmation title and two paragraphs carried by the assistance service in the
 * navigation DTO, and its close command goes back to the root page.
 */
using System.Windows.Input;
using BrivoTix.Constants;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Confirms a sent assistance request with the service's own texts; closing returns to the
    /// page the assistance was opened from.
    /// </summary>
    public class AssistantSmsReturnPageModel : BaseContentPageModel
    {
        private string _firstParagraph;
        private string _secondParagraph;

        public AssistantSmsReturnPageModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each step is null-conditional, so a missing parameter set, DTO, service or inner
            // service leaves the title and both paragraphs null instead of throwing.
            var service = parameters?.GetValue<AssistantPageModel.AissitantPageDTO>(NavParamKey.AissitantPageDTO)?.AssistantService?.Service;
            Title = service?.ConfirmationTitle;
            FirstParagraph = service?.ConfirmationFirstParagraph;
            SecondParagraph = service?.ConfirmationSecondParagraph;
        }

        public string FirstParagraph
        {
            get => _firstParagraph;
            // Raises the change on every assignment, even when the text is the same.
            set { _firstParagraph = value; OnPropertyChanged(nameof(FirstParagraph)); }
        }

        public string SecondParagraph
        {
            get => _secondParagraph;
            set { _secondParagraph = value; OnPropertyChanged(nameof(SecondParagraph)); }
        }

        /// <summary>
        /// A new command object is built on each read of the property, and it goes back to the root
        /// of the navigation stack rather than one page.
        /// </summary>
        public ICommand ClosePageCommand => new AsyncCommand(() => _navigationService.GoBackToRootAsync());
    }
}

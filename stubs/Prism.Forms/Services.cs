// Stand-in for Prism.Services' page dialog service: alerts shown through Page.DisplayAlert of the
// application's main page.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        /// <summary>True when the accept button was pressed.</summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    internal sealed class PageDialogService : IPageDialogService
    {
        static Page Page => Application.Current.MainPage;

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => Page.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => Page.DisplayAlert(title, message, acceptButton, cancelButton);
    }
}

using System;
using BrivoTix.Controls;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace BrivoTix.Pages
{
    /// <summary>
    /// The boarding-pass scanner that ScannerPageModel drives. The camera is a device this app runs
    /// without, so the page takes the scanned code as text: what is entered is handed to the page
    /// model as the scanner's result for a boarding pass (an Aztec code); cancel stops scanning.
    /// </summary>
    public class ScannerPage : BaseContentPage
    {
        private readonly Entry codeEntry;

        public ScannerPage()
        {
            NavigationTitle = Translate("SearchPage.AddTravel");
            SetValue(ShowCloseButtonProperty, true);
            this.SetBinding(CloseCommandProperty, nameof(ScannerPageModel.AbortScanningCommand));

            codeEntry = new Entry { IsTextPredictionEnabled = false };
            codeEntry.SetBinding(IsEnabledProperty, nameof(ScannerPageModel.IsScanning));
            codeEntry.Completed += OnCodeEntered;

            var scanButton = new StandardButton { Text = Translate("Dialogs.OK"), Margin = new Thickness(0, 10) };
            scanButton.SetBinding(IsEnabledProperty, nameof(ScannerPageModel.IsScanning));
            scanButton.Clicked += OnCodeEntered;

            var cancelButton = new TransparentButton { Text = Translate("General.Cancel") };
            cancelButton.SetBinding(Button.CommandProperty, nameof(ScannerPageModel.AbortScanningCommand));

            var busyIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ScannerPageModel.IsLockingScreen));
            busyIndicator.SetBinding(IsVisibleProperty, nameof(ScannerPageModel.IsLockingScreen));

            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Children = { codeEntry, scanButton, cancelButton, busyIndicator }
            };
        }

        private void OnCodeEntered(object sender, EventArgs e)
        {
            var result = new Result(codeEntry.Text ?? string.Empty, null, null, BarcodeFormat.AZTEC);
            codeEntry.Text = null;
            (BindingContext as ScannerPageModel)?.OnScanResultCommand.Execute(result);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

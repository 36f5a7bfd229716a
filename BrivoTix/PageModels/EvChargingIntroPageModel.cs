using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services.Web.EvChargingService;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Explains EV charging before the first charging at an airport. Opened with an airport it
    /// offers to start charging there (and to skip this page from then on); opened from the
    /// charging page without one it only informs.
    /// </summary>
    public class EvChargingIntroPageModel : BaseContentPageModel
    {
        private string _iata;
        private string _chargingStationsTitle;
        private string _chargingStationsDesc;
        private IEnumerable<InfoDesc> _desc;
        private bool _checkedBox;

        public EvChargingIntroPageModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// The first text heads the page beside the charger icon; the others are listed below.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            var dto = parameters?.GetValue<EvChargingIntroPageDTO>(NavParamKey.EvChargingIntroPageDTO);
            _iata = dto?.Iata;
            OnPropertyChanged(nameof(HideStartButton));

            var texts = dto?.Desc?.ToList();
            if (texts == null)
            {
                ErrorMessage = Strings.Error_CouldNotFetchData;
                return;
            }

            ChargingStationsTitle = texts.FirstOrDefault()?.Title;
            ChargingStationsDesc = texts.FirstOrDefault()?.Description;
            Desc = texts.Skip(1).ToList();
        }

        public string ChargingStationsTitle
        {
            get => _chargingStationsTitle;
            set { _chargingStationsTitle = value; OnPropertyChanged(nameof(ChargingStationsTitle)); }
        }

        public string ChargingStationsDesc
        {
            get => _chargingStationsDesc;
            set { _chargingStationsDesc = value; OnPropertyChanged(nameof(ChargingStationsDesc)); }
        }

        public IEnumerable<InfoDesc> Desc
        {
            get => _desc;
            set { _desc = value; OnPropertyChanged(nameof(Desc)); }
        }

        /// <summary>
        /// True when charging can be started from here (the page knows the airport): the start
        /// button and the "do not show again" box are shown.
        /// </summary>
        public bool HideStartButton => _iata.IsPresent();

        public bool CheckedBox
        {
            get => _checkedBox;
            set
            {
                if (_checkedBox == value) return;
                _checkedBox = value;
                OnPropertyChanged(nameof(CheckedBox));
                OnPropertyChanged(nameof(NoShowAgainAutomationName));
            }
        }

        public string NoShowAgainAutomationName =>
            $"{Strings.EvChargingIntroPage_NoShowAgain}, {(CheckedBox ? Strings.General_Selected : Strings.General_NotSelected)}";

        public ICommand NoShowAgainCommand => new Command(() => CheckedBox = !CheckedBox);

        /// <summary>
        /// A ticked box keeps this page from being shown again before charging.
        /// </summary>
        public ICommand StartChargingCommand => new AsyncCommand(async () =>
        {
            Settings.NoShowEvIntroPageAgain = CheckedBox;
            await _navigationService.NavigateAsync(PageName.EvChargingPage, new NavigationParameters
            {
                { NavParamKey.EvChargingDTO, new EvChargingPageModel.EvChargingDTO { Iata = _iata } }
            });
        });

        public class EvChargingIntroPageDTO
        {
            public string Iata { get; set; }
            public IEnumerable<InfoDesc> Desc { get; set; }
        }
    }
}

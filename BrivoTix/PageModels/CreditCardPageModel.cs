using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.CreditCardService.Models;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The user's payment cards. Opened from the profile it manages them (remove, add); opened by
    /// a payment page with SelectCard it lets the user pick the card to pay with, which goes back
    /// to that page as a ChangedCreditCardDTO.
    /// </summary>
    public class CreditCardPageModel : BaseContentPageModel
    {
        readonly ICreditCardService _creditCardService;
        readonly IPageDialogService _pageDialogService;
        bool selectCard;
        ObservableCollection<CreditCardViewModel> cards = new ObservableCollection<CreditCardViewModel>();

        public CreditCardPageModel(INavigationService navigationService, ICreditCardService creditCardService,
                                   IPageDialogService pageDialogService) : base(navigationService)
        {
            _creditCardService = creditCardService;
            _pageDialogService = pageDialogService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            var dto = parameters.GetValue<CreditCardPageDTO>(NavParamKey.CreditCardPageDTO);
            selectCard = dto?.SelectCard == true;
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(LineRow));
            OnPropertyChanged(nameof(ManageCardRow));

            if (dto?.CreditCards != null)
            {
                SetCards(dto.CreditCards);
            }
            else
            {
                TaskEx.RunForget(LoadCards());
            }
        }

        /// <summary>
        /// Back from adding a card: the list is fetched again so a new card shows.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                TaskEx.RunForget(LoadCards());
            }
        }

        public string Description => selectCard ? Strings.CreditCard_StandardPaymentCard : Strings.CreditCard_PaymentCardDescription;

        public string CardsCount => $"{Strings.CreditCard_CreditCardListCount} {Cards.Count}";

        public ObservableCollection<CreditCardViewModel> Cards
        {
            get => cards;
            set
            {
                if (Equals(cards, value))
                {
                    return;
                }
                cards = value;
                OnPropertyChanged(nameof(CardsCount));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The separator and the remove link of each card show only when managing the cards.
        /// </summary>
        public GridLength LineRow => selectCard ? new GridLength(0) : new GridLength(1);

        public GridLength ManageCardRow => selectCard ? new GridLength(0) : GridLength.Auto;

        public ICommand NavigateBackCommand => new Command(async () => await _navigationService.GoBackAsync());
        public ICommand RefreshCreditCardsCommand => new Command(async () => await LoadCards(true));
        public ICommand RemoveCreditCardCommand => new Command<CreditCardViewModel>(async card => await RemoveCard(card));
        public ICommand SelectCreditCardCommand => new Command<CreditCardViewModel>(async card => await SelectCard(card));
        public ICommand AddPaymentCardCommand => new Command(async () => await _navigationService.NavigateAsync(PageName.AddCreditCardPage));

        void SetCards(IEnumerable<CreditCard> creditCards)
        {
            Cards = new ObservableCollection<CreditCardViewModel>(creditCards.Select(c => new CreditCardViewModel(c)));
        }

        async Task LoadCards(bool refreshing = false)
        {
            IsRefreshing = refreshing;
            IsBusy = true;
            var creditCards = await _creditCardService.GetCards();
            if (creditCards == null)
            {
                ErrorMessage = Strings.Error_CouldNotFetchData;
            }
            else
            {
                ErrorMessage = string.Empty;
                SetCards(creditCards);
            }
            IsBusy = IsRefreshing = false;
        }

        async Task RemoveCard(CreditCardViewModel card)
        {
            if (card == null || card.IsDeletingCard)
            {
                return;
            }

            var remove = await _pageDialogService.DisplayAlertAsync(
                Strings.CreditCard_RemovePaymentCardShort,
                $"{Strings.CreditCard_RemovePaymentCardDesc} {card.MaskedPanFormatted}",
                Strings.Dialogs_Remove,
                Strings.General_Cancel);
            if (!remove)
            {
                return;
            }

            card.IsDeletingCard = true;
            if (await _creditCardService.DeleteCard(card.Id))
            {
                ErrorMessage = string.Empty;
                Cards.Remove(card);
                OnPropertyChanged(nameof(CardsCount));
            }
            else
            {
                ErrorMessage = Strings.Error_General;
            }
            card.IsDeletingCard = false;
        }

        /// <summary>
        /// Only a payment page's selection goes back; managing the cards, a tap does nothing.
        /// </summary>
        async Task SelectCard(CreditCardViewModel card)
        {
            if (!selectCard || card == null)
            {
                return;
            }

            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { NavParamKey.ChangedCreditCardDTO, new ChangedCreditCardDTO
                    {
                        SelectedCreditCard = card,
                        CreditCards = Cards.Select(c => c.CreditCard).ToList()
                    }
                }
            });
        }

        /// <summary>
        /// What a payment page hands over: its cards, and whether the user picks one.
        /// </summary>
        public class CreditCardPageDTO
        {
            public List<CreditCard> CreditCards { get; set; }
            public bool SelectCard { get; set; }
        }

        /// <summary>
        /// What goes back to the payment page: the picked card and the cards as they are now.
        /// </summary>
        public class ChangedCreditCardDTO
        {
            public CreditCardViewModel SelectedCreditCard { get; set; }
            public List<CreditCard> CreditCards { get; set; }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Input;
using BrivoTix.Enums;
using BrivoTix.Services;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// One tile of the flight page: its title, the kind of information it shows and the layout
    /// that shows it. The parameterless tile is the empty spacer at the top.
    /// </summary>
    public class FlightTileModel
    {
        public FlightTileModel()
        {
            TemplateType = FlightTileTemplate.FlightImage;
        }

        /// <summary>
        /// A tile of one piece of the flight's information; countdown tiles count down to the
        /// departure or arrival.
        /// </summary>
        public FlightTileModel(string title, TileType typeOfTile, bool isCountdown, FlightTileTemplate templateType, bool shouldShowTitle)
        {
            Title = title;
            TypeOfTile = typeOfTile;
            TemplateType = templateType;
            ShouldShowTitle = shouldShowTitle;
        }

        /// <summary>
        /// The security tile: the queue time where the airport reports it, and a webcam either
        /// way; ShouldShowWebcamIconWhen tells which of the two the tile shows.
        /// </summary>
        public FlightTileModel(string title, TileType typeOfTile, Direction? direction, bool shouldShowTitle, bool isTappable, string departureIata,
            bool hasSecurityQueue, SecurityTileStatus shouldShowWebcamIconWhen, DateTime? departureDate, bool isInAccessibleTree, string arrivalIata)
        {
            Title = title;
            TypeOfTile = typeOfTile;
            Direction = direction;
            ShouldShowTitle = shouldShowTitle;
            DepartureIata = departureIata;
            ShouldShowWebcamIconWhen = shouldShowWebcamIconWhen;
            DepartureDate = departureDate;
            ArrivalIata = arrivalIata;
            TemplateType = FlightTileTemplate.Security;
        }

        public string Title { get; protected set; }

        public bool ShouldShowTitle { get; protected set; }

        public TileType TypeOfTile { get; protected set; }

        public FlightTileTemplate TemplateType { get; protected set; }

        public SecurityTileStatus ShouldShowWebcamIconWhen { get; }

        public string DepartureIata { get; protected set; }

        public string ArrivalIata { get; protected set; }

        public Direction? Direction { get; protected set; }

        public DateTime? DepartureDate { get; protected set; }

        public DateTime? ArrivalDate { get; protected set; }
    }

    /// <summary>
    /// A tile split into up to three halves (transport and parking; shops, eateries and tips),
    /// each with its title, icon and command, and the lists the commands open. A half without a
    /// title is not shown.
    /// </summary>
    public class SplitFlightTileModel : FlightTileModel
    {
        public SplitFlightTileModel(TileType typeOfTile,
            string firstTitle, string firstIcon, ICommand firstCommand,
            string secondTitle, string secondIcon, ICommand secondCommand,
            string thirdTitle, string thirdIcon, ICommand thirdCommand,
            List<Facility> shoppingList, List<Facility> eateriesList, List<Offer> tipsList,
            string departureIata, Direction? direction, DateTime? arrivalDate, DateTime? departureDate, string arrivalIata)
        {
            TypeOfTile = typeOfTile;
            TemplateType = FlightTileTemplate.Split;
            FirstTitle = firstTitle;
            FirstIcon = firstIcon;
            FirstCommand = firstCommand;
            SecondTitle = secondTitle;
            SecondIcon = secondIcon;
            SecondCommand = secondCommand;
            ThirdTitle = thirdTitle;
            ThirdIcon = thirdIcon;
            ThirdCommand = thirdCommand;
            ShoppingList = shoppingList;
            EateriesList = eateriesList;
            TipsList = tipsList;
            DepartureIata = departureIata;
            Direction = direction;
            ArrivalDate = arrivalDate;
            DepartureDate = departureDate;
            ArrivalIata = arrivalIata;
        }

        public string FirstTitle { get; }
        public string FirstIcon { get; }
        public ICommand FirstCommand { get; }
        public string SecondTitle { get; }
        public string SecondIcon { get; }
        public ICommand SecondCommand { get; }
        public string ThirdTitle { get; }
        public string ThirdIcon { get; }
        public ICommand ThirdCommand { get; }

        /// <summary>
        /// The names a screen reader gives the halves: the title and how to open it.
        /// </summary>
        public string IsInAccessibleTreeFirstTitle => AccessibleName(FirstTitle);
        public string IsInAccessibleTreeSecondTitle => AccessibleName(SecondTitle);
        public string IsInAccessibleTreeThirdTitle => AccessibleName(ThirdTitle);

        public List<Facility> ShoppingList { get; }
        public List<Facility> EateriesList { get; }
        public List<Offer> TipsList { get; }

        private string AccessibleName(string title) => title.IsPresent() ? $"{title}, {this.GetText("General.AccessibleTap")}" : null;
    }
}

/*
 * Wraps one Parking record for display, exposing its fields as read-only properties that recompute
 * on every read, so they follow later changes to the Parking instance. Prices get a "kr " prefix,
 * and the first transfer supplies the transport time, method and icon. The HTML description is
 * flattened into a list of lines. GetAutomationText combines the name, the prices and the
 * transport sentence from GetTrasnportString into one spoken description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Resources;
using BrivoTix.Services.Models;
using System.Text.RegularExpressions;

namespace BrivoTix.ViewModels
{
	public partial class ParkingViewModel
	{

		/// <summary>
		/// Public field rather than a property. Every getter below reads through it, so it must be
		/// set (the constructor does this) before any of them is read.
		/// </summary>
		public Services.Models.Parking Parking;
		public ParkingViewModel(Services.Models.Parking parking)
		{
			this.Parking = parking;
		}

		public bool ShowMore => Extras?.Any() == true;
		public bool IsPromotionCodeApplied => Parking.IsPromotionCodeApplied;
		public bool ShowOriginalPrice => Parking.IsPromotionCodeApplied;
		/// <summary>
		/// These row heights switch together with ShowMore: 30 and 60 when extras exist, and 0 and
		/// 30 when the list is null or empty.
		/// </summary>
		public double DetailsMinRowHeight => Extras?.Any() == true ? 30 : 0;
        public double ShowMoreRowHeight => Extras?.Any() == true ?  60 : 30;
        public List<Extra> Extras => Parking.Extras;
        public List<string> Desc => GetDescriptionList(Parking.Description);
        public string Icon => Parking.Image;
		public string Descripton => Parking.Description;
		public string CarParkName
        {
            get
            {
                // The prefix test is case-sensitive. A matching name is shortened to the fixed
                // label; any other name passes through unchanged.
                if (Parking.CarParkName.StartsWith("Forplass Avgang", StringComparison.InvariantCulture))
                {
					return "P&G";
                }   
				return Parking.CarParkName;
            }
        }
        public string Name => Parking.Name;
        public string MapImageUrl => Parking.MapImageUrl;
        public string NOPrice => $"kr {Parking.Price}";
        public string NOOrgininalPrice => $"kr {Parking.OriginalPrice}";
        public bool IsSoldOut => Parking.IsSoldOut;
        /// <summary>
        /// Only the first transfer counts. With no transfers, TransferMethod and TransferTime are
        /// empty strings rather than null.
        /// </summary>
        public string TransferMethod => Parking.Transfers.FirstOrDefault()?.TransferMethod ?? string.Empty;
        public string TransferTime => Parking.Transfers.FirstOrDefault()?.TransferTime ?? string.Empty;
        public string TransportMethodIcon => GetTransportIcon();
        public string TransportString => GetTrasnportString();
        public string AutomationParking => GetAutomationText();

        string GetAutomationText()
        {
            string originalPriceText = string.Empty;

            // The original price is spoken only when a promotion code is applied, the same
            // condition as ShowOriginalPrice. Example: original 300 and price 250 give the name,
            // the original-price label with "kr 300", the current-price label with "kr 250", then
            // a new line with the transport sentence and the tap hint.
            if (ShowOriginalPrice)
                originalPriceText = $", {Strings.FindParkingPage_AutomationOriginalPrice}: {NOOrgininalPrice}";

            return $"{Name}{originalPriceText}, {Strings.FindParkingPage_AutomationCurrentPrice}: {NOPrice}. "+ Environment.NewLine + GetTrasnportString()+ ". " +Strings.General_AccessibleTap;
        }


		string GetTransportIcon()
        {
			string iconName = string.Empty;
			// Enum.Parse is case-sensitive and throws on an unknown name; a parking with no
			// transfers (TransferMethod is then empty) gives no icon. Methods other than Walk
			// and Bus give no icon.
			if (string.IsNullOrEmpty(TransferMethod))
				return iconName;
			switch (Enum.Parse(typeof(TransportMethod), TransferMethod))
			{
				case TransportMethod.Walk:
					iconName = "gaa.png";
					break;
				case TransportMethod.Bus:
					iconName = "Buss.png";
					break;
			}
			return iconName;
        }
        string GetTrasnportString()
        {
	        // Builds text such as "10 <min> <method> <to terminal>" from TransferTime and the
	        // first transfer's method, using the text GetText returns for each key. It is empty
	        // when NotPresent reports no time.
	        return TransferTime.NotPresent()
		        ? string.Empty
		        : $"{TransferTime} {this.GetText("FindParkingPage.TransportMin")} {GetTransportMethodString()} {this.GetText("FindParkingPage.ToTerminal")}";
        }
        
        /// <summary>
        /// Empty for a walking transfer (compared case-insensitively) or when the first transfer
        /// has no frequency. Otherwise it gives the "every N min" text.
        /// </summary>
        string GetFrequencyString() => !TransferMethod.Equals("walk", StringComparison.OrdinalIgnoreCase) && 
                                       Parking.Transfers.FirstOrDefault()?.TransferFrequency != null
	        ? $"{this.GetText("FindParkingPage.TransportMethodEvery")} {Parking.Transfers.FirstOrDefault()?.TransferFrequency} {this.GetText("FindParkingPage.TransportMin")}"
	        : string.Empty;

        /// <summary>
        /// Reached only through GetTrasnportString, so only when a transfer time is present. It
        /// uses the same case-sensitive Enum.Parse as GetTransportIcon, and any method other than
        /// Walk or Bus gives an empty string.
        /// </summary>
        string GetTransportMethodString()
        {
			string transportMethodString = string.Empty;
			switch (Enum.Parse(typeof(TransportMethod), TransferMethod))
			{
				case TransportMethod.Walk:
					transportMethodString = this.GetText("FindParkingPage.TransportMethodWalk");
					break;
				case TransportMethod.Bus:
					transportMethodString = this.GetText("FindParkingPage.TransportMethodBus");
					break;
			}
			return transportMethodString;
        }

        List<string> GetDescriptionList(string desc)
        {
            // Strips list and paragraph tags plus tabs and line breaks. Removing "li>" leaves each
            // "<li>" as a bare "<", which then separates the items, and Remove(0, 1) drops the
            // leading character, normally that first "<". Example: "<ul><li>A</li><li>B</li></ul>"
            // becomes "<A<B", then "A<B", then the list [A, B].
            string cleanInput = Regex.Replace(desc.Replace("<ul>", string.Empty)
	            .Replace("</ul>", string.Empty)
	            .Replace("</li>", string.Empty)
	            .Replace("li>", string.Empty)
	            .Replace("<p>", string.Empty)
	            .Replace("</p>", string.Empty), @"\t|\n|\r", "").Remove(0, 1);
            List<string> descCombined = new List<string>();
            foreach (var x in cleanInput.Split('<').ToList())
            {
                descCombined.Add(x);
            }

            return descCombined;
        }

    }
}

/*
 * Formats one PreOrder into label strings once, in the constructor. The setters raise no change
 * notification, so later edits to the PreOrder are not reflected.
 */
using System.Collections.Generic;
using BrivoTix.Resources;
using BrivoTix.Services.Models;

namespace BrivoTix.ViewModels
{
    public class PreOrderViewModel
    {
        public PreOrderViewModel(PreOrder preOrder)
        {   
            PickUpNumber = this.GetText("WebOrderDetailPage.PickupCode")+" "+ preOrder.CustomerPickupCode;
            // The pattern is formatted with the current culture, so the month abbreviation follows
            // the device language.
            PickUpDate = this.GetText("WebOrderDetailPage.CollectEndTime") + " "+ preOrder.CollectEndTime.ToString("dd MMM yyyy kl. HH:mm");
            PickUpPlace = this.GetText("WebOrderDetailPage.StoreName") + " " + preOrder.StoreName;
            OrderLines = preOrder.OrderLines;
            // Counts order lines, not units. For example, 3 lines and a reserved amount of 250
            // give "3 <orders text>   250,-".
            NumberOfProducts = $"{OrderLines.Count} {this.GetText("WebOrderDetailPage.Orders")}   {preOrder.ReservedAmount},-";
            Amount = $"{this.GetText("WebOrderDetailPage.AmountToPay")}   {preOrder.ReservedAmount},-";
            OrderId = $"{this.GetText("WebOrderDetailPage.OrderId")} {preOrder.OrderId}";
        }

        public string PickUpNumber { get; set; }
        public string PickUpDate { get; set; }
        public string PickUpPlace { get; set; }
        public string NumberOfProducts { get; set; }
        public string Amount { get; set; }
        public string OrderId { get; set; }

        public List<OrderLine> OrderLines { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace BrivoTix.Services.Models
{
    /// <summary>An order the user placed in an airport web shop, to be picked up in the store.</summary>
    public class PreOrder
    {
        public string OrderId { get; set; }
        public string CustomerPickupCode { get; set; }
        public string StoreName { get; set; }
        public DateTime OrderPlacedDate { get; set; }
        public DateTime CollectEndTime { get; set; }
        public decimal ReservedAmount { get; set; }

        /// <summary>The order's state as the web shop names it.</summary>
        public string OrderStatus { get; set; }

        public List<OrderLine> OrderLines { get; set; }
    }

    public class OrderLine
    {
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
    }
}

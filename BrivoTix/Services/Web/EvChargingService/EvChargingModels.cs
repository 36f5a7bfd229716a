using System;
using System.Collections.Generic;

namespace BrivoTix.Services.Web.EvChargingService
{
    /// <summary>
    /// A car park with EV charging points.
    /// </summary>
    public class ParkingLot
    {
        public string Name { get; set; }
        public IEnumerable<ChargingPoint> ChargingPoints { get; set; }
    }

    /// <summary>
    /// A charger, identified by the four-digit id printed on it, with its connectors A and B.
    /// </summary>
    public class ChargingPoint
    {
        public string ChargingPointId { get; set; }
        public IEnumerable<Connector> Connectors { get; set; }
    }

    public class Connector
    {
        public string ConnectorId { get; set; }
        public bool IsAvailable { get; set; }
    }

    /// <summary>
    /// One title and text of the EV charging introduction.
    /// </summary>
    public class InfoDesc
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class StartChargingInfoDto
    {
        public string PriceInfo { get; set; }
        public string ChargingInfo { get; set; }
    }

    /// <summary>
    /// The answer to a registered charging: where to pay, or Preparing false when no cable is
    /// plugged into the connector.
    /// </summary>
    public class TransactionRegistration
    {
        public string TerminalUrl { get; set; }
        public string TransactionId { get; set; }
        public bool Preparing { get; set; }
    }

    /// <summary>
    /// A charging session that was paid and started.
    /// </summary>
    public class Transaction
    {
        public string TransactionId { get; set; }
        public string ParkingLot { get; set; }
        public string ChargingPointId { get; set; }
        public string ConnectorId { get; set; }
        public string State { get; set; }
        public bool IsActive { get; set; }
        public DateTime StartDate { get; set; }
    }
}

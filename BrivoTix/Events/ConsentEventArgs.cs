/*
 * Event arguments that hand a single Consent to subscribed handlers.
 */
using BrivoTix.Services.ConsentsWebService.Models;
using System;

namespace BrivoTix.Events
{
    public class ConsentEventArgs : EventArgs
    {
        public Consent Consent { get; set; }
    }
}

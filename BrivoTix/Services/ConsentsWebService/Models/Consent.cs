/*
 * JSON models for consents. Only HasConsented raises change notifications, through MvvmHelpers'
 * SetProperty, so a switch bound to it and this object stay in step. The other fields are plain
 * properties with no notification.
 */
using System.Collections.Generic;
using MvvmHelpers;

namespace BrivoTix.Services.ConsentsWebService.Models
{
    /// <summary>One consent the user gives or withdraws; its switch follows HasConsented.</summary>
    public class Consent : ObservableObject
    {
        private bool hasConsented;

        public string Id { get; set; }
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public bool HasConsented
        {
            get => hasConsented;
            // SetProperty raises PropertyChanged only when the value differs, so setting the same
            // value again stays silent.
            set => SetProperty(ref hasConsented, value);
        }
    }

    /// <summary>The consents under one heading.</summary>
    public class ConsentsGrouped
    {
        public string Title { get; set; }
        public List<Consent> Consents { get; set; }
    }
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrivoTix.Enums;
using BrivoTix.Resources;
using BrivoTix.Services;

namespace BrivoTix.Models
{
    /// <summary>
    /// Navigation input of the facilities page: the shops or the eateries of one airport.
    /// </summary>
    public class FacilityDTO
    {
        public string Title { get; set; }
        public string Iata { get; set; }
        public IEnumerable<Facility> Facilities { get; set; }
        public BrickType Type { get; set; }
    }

    /// <summary>
    /// A location choice on the facilities page.
    /// </summary>
    public class FacilityTag
    {
        public string Name { get; set; }

        // The location picker shows each choice's text.
        public override string ToString() => Name;
    }

    /// <summary>
    /// A category or allergen filter. The filter list binds Selected and the help text, so both
    /// notify when Selected changes.
    /// </summary>
    public class FacilityFilter : INotifyPropertyChanged
    {
        private bool selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string Name { get; set; }

        public bool Selected
        {
            get => selected;
            set
            {
                if (selected == value)
                    return;
                selected = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(AutomationPropertiesHelpText));
            }
        }

        public string AutomationPropertiesHelpText => Selected ? Strings.General_Selected : Strings.General_NotSelected;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Shows the legs of a trip as a vertical stack, with one TransportServiceQuayView for each
 * CydeRaTripBasicLegInfo. Setting ItemsSource runs the static callback, which casts the new value
 * and passes it to the instance method that rebuilds the children.
 */
using BrivoTix.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Views
{
    public class TransportDetailView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<object>), typeof(TransportDetailView), null, BindingMode.TwoWay, null, OnItemSourcePropertyChanged);
        public IEnumerable<object> ItemsSource
        {
            get
            {
                return (IEnumerable<object>)GetValue(ItemsSourceProperty);
            }

            set
            {
                // Equal values stop before SetValue, so the rebuild callback runs only when the
                // value differs.
                if (object.Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A value that is not a List&lt;CydeRaTripBasicLegInfo&gt; arrives as null and is ignored.
        /// </summary>
        private static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TransportDetailView).ItemSourcePropertyChanged(newValue as List<CydeRaTripBasicLegInfo>);
        }

        /// <summary>
        /// Rows from any previous list are cleared, so each new list replaces the legs already shown.
        /// </summary>
        private void ItemSourcePropertyChanged(List<CydeRaTripBasicLegInfo> newValue)
        {
            if (newValue == null)
            {
                return;
            }

            // An empty list passes the null check and leaves the stack with no children.
            this.Children.Clear();

            foreach (var item in newValue)
            {
                // Children are added in list order, so the stack shows the legs in the same order
                // as the list.
                this.Children.Add(new TransportServiceQuayView(item));
            }
        }        

        public TransportDetailView()
        {
        }
    }
}

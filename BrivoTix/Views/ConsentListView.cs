using System;
using System.Collections.Generic;
using BrivoTix.Events;
using BrivoTix.Services.ConsentsWebService.Models;
using Xamarin.Forms;

namespace BrivoTix.Views
{
	/// <summary>
	/// Allows consents to be stacked for layout.
	/// </summary>
	public class ConsentListView : StackLayout
	{
		public ConsentListView()
		{
			Padding = new Thickness(15,0);
		}

		// Binding property to allow binding from xaml file
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
			propertyName: "ItemsSource",
			returnType: typeof(IEnumerable<object>),
			declaringType: typeof(ConsentListView),
			propertyChanged: OnItemSourcePropertyChanged,
			defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Source of consents
		/// </summary>
		public IEnumerable<object> ItemsSource
		{
			get { return (IEnumerable<object>)GetValue(ItemsSourceProperty); }
			set
			{
				// Setting the same source again returns here, so no second divider and set of rows
				// is added.
				if (Equals(ItemsSource, value)) return;

				SetValue(ItemsSourceProperty, value);
				OnPropertyChanged(nameof(ItemsSource));
			}
		}

		/// <summary>
		/// Listener for changes of the consent source
		/// </summary>
		private static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ConsentListView)?.ItemSourcePropertyChanged(oldValue, newValue);
		}

		/// <summary>
		/// Called when the source of consents changes
		/// </summary>
		private void ItemSourcePropertyChanged(object oldValue, object newValue)
		{
			// Removes the previous rows and their subscriptions before adding the new ones.
			foreach (var child in Children)
			{
				if (child is ConsentView oldView)
				{
					oldView.ConsentToggled -= Handle_Toggled;
					oldView.LinkTapped -= ConsentView_LinkTapped;
				}
			}
			Children.Clear();

			//Adds the new consents below a divider.
			if (newValue == null) return;
			var consents = newValue as List<Consent>;
			// The divider is added before the rows so it sits above the first consent; an empty
			// list still gets the divider.
			Children.Add(new BoxView {Color = AlrevelColors.alrevel_lyseGra, HeightRequest = 1});

			foreach (var consent in consents)
			{
				var v = new ConsentView(consent);
				// Each row's events are routed through this list, so the host screen subscribes
				// once here instead of on every row.
				v.ConsentToggled += Handle_Toggled;
				v.LinkTapped += ConsentView_LinkTapped;
				Children.Add(v);
			}
		}

		public event EventHandler<ConsentEventArgs> Toggled;
		public event EventHandler<ConsentEventArgs> Tapped;

		void Handle_Toggled(object sender, ConsentEventArgs e)
		{
			// The row's sender is passed on unchanged, not this list.
			Toggled?.Invoke(sender,e);
		}

		void ConsentView_LinkTapped(object sender, ConsentEventArgs e)
		{
			Tapped?.Invoke(sender, e);
		}
	}
}

/*
 * Calls the app's value converters directly and checks what they return for sample page-model
 * values and event arguments. It then checks that EventToCommandBehavior runs a bound command with
 * a converted event argument only while the behaviour is attached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrivoTix.Behaviors;
using BrivoTix.Converters;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Each converter gets target type object, no parameter and the invariant culture, so its
        /// results do not depend on the culture of the machine running the tests.
        /// </summary>
        static object Convert(IValueConverter converter, object value) => converter.Convert(value, typeof(object), null, CultureInfo.InvariantCulture);

        [Fact]
        public void Converters_turn_page_model_values_into_what_the_pages_show()
        {
            Assert.Equal(false, Convert(new NegateBooleanConverter(), true));
            // NotNullConverter gives false for a blank string but true for an empty list: blank
            // text counts as nothing, while an empty collection still counts as a value.
            Assert.Equal(false, Convert(new NotNullConverter(), " "));
            Assert.Equal(true, Convert(new NotNullConverter(), new List<string>()));
            // AnyInListConverter gives true only for a list that holds an item; an empty list and
            // null both give false.
            Assert.Equal(false, Convert(new AnyInListConverter(), new List<string>()));
            Assert.Equal(true, Convert(new AnyInListConverter(), new[] { "OSL" }));
            Assert.Equal(false, Convert(new AnyInListConverter(), null));
            Assert.Equal(AlrevelColors.active, Convert(new OrderStatusColorConverter(), "Collected"));
            Assert.Equal(AlrevelColors.alrevel_varselRod, Convert(new OrderStatusColorConverter(), "Canceled"));

            // Each converter of event arguments pulls out the value the event carries: the tapped
            // item, the selected item, and the Date of the DatePicker that lost focus.
            Assert.Equal("OSL", Convert(new ItemTappedEventArgsToSelectedItemConverter(), new ItemTappedEventArgs(null, "OSL", 0)));
            Assert.Equal("BGO", Convert(new ItemSelectedEventArgsToSelectedItemConverter(), new SelectedItemChangedEventArgs("BGO", 1)));
            var datePicker = new DatePicker { Date = new DateTime(2026, 12, 24) };
            Assert.Equal(new DateTime(2026, 12, 24), Convert(new UnfocusedEventArgsToSelectedItemConverter(), new FocusEventArgs(datePicker, false)));
        }

        class SearchModel
        {
            public List<string> Searched { get; } = new List<string>();
            /// <summary>
            /// A new Command is built on each read, but every one adds to the same Searched list,
            /// so whichever one the binding reads collects the text.
            /// </summary>
            public Command<string> SearchCommand => new Command<string>(Searched.Add);
        }

        [Fact]
        public void An_event_runs_the_bound_command_with_the_converted_arguments()
        {
            var model = new SearchModel();
            var entry = new Entry();
            var behavior = new EventToCommandBehavior { EventName = "TextChanged", Converter = new TextChangedEventArgsToTextConverter() };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SearchModel.SearchCommand));
            entry.Behaviors.Add(behavior);
            // The binding context is set only after the behaviour is added. The command still
            // runs, as the final check shows, so the behaviour follows the entry's binding
            // context.
            entry.BindingContext = model;

            entry.Text = "Bergen";
            // After removal, the change to "Oslo" must not reach the command, so Searched ends up
            // holding only "Bergen".
            entry.Behaviors.Remove(behavior);
            entry.Text = "Oslo";

            Assert.Equal(new[] { "Bergen" }, model.Searched);
        }
    }
}

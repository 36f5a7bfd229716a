/*
 * Reads the Strings resources from TranslateExtension's assembly and checks that a key gives its
 * English text and that a format placeholder is filled. It also checks that TranslateExtension and
 * GetText both return an unknown key unchanged.
 */
using System.Resources;
using BrivoTix;
using Xunit;

namespace BrivoTix.Tests
{
    public class StringsTests
    {
        [Fact]
        public void Keys_give_the_english_text_and_an_unknown_key_gives_itself()
        {
            var strings = new ResourceManager("BrivoTix.Resources.Strings", typeof(TranslateExtension).Assembly);

            // The "{0}" placeholder in this text is filled by string.Format with "Bergen".
            Assert.Equal("The flight to Bergen could not be saved.", string.Format(strings.GetString("FlightPage.SaveFlight.Error"), "Bergen"));
            Assert.Equal("My travels", new TranslateExtension { Text = "Menu.MyTravels" }.ProvideValue(null));
            Assert.Equal("No.Such.Key", new TranslateExtension { Text = "No.Such.Key" }.ProvideValue(null));
            Assert.Equal("hour", this.GetText("Date.Hour"));
            Assert.Equal("No.Such.Key", this.GetText("No.Such.Key"));
        }
    }
}

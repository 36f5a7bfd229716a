using Xunit;

namespace BrivoTix.Tests
{
    public class GetTextTests
    {
        [Fact]
        public void GetText_gives_the_text_of_a_key_and_the_key_itself_when_there_is_none()
        {
            Assert.Equal("hour", this.GetText("Date.Hour"));
            Assert.Equal("No.Such.Key", this.GetText("No.Such.Key"));
        }
    }
}

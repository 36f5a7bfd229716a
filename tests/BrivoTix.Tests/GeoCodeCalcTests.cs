/*
 * Checks GeoCodeCalc.CalcDistance on one pair of airports: the kilometres lie within 6 of 326,
 * match in both directions to six places, and are 0 between a point and itself.
 */
using BrivoTix;
using Xunit;

namespace BrivoTix.Tests
{
    public class GeoCodeCalcTests
    {
        [Fact]
        public void Distance_between_two_airports_is_the_great_circle_distance()
        {
            // Oslo Gardermoen (60.1939, 11.1004) to Bergen Flesland (60.2934, 5.2181): about 326 km.
            var km = GeoCodeCalc.CalcDistance(60.1939, 11.1004, 60.2934, 5.2181);

            Assert.InRange(km, 320, 332);
            Assert.Equal(km, GeoCodeCalc.CalcDistance(60.2934, 5.2181, 60.1939, 11.1004), 6);
            Assert.Equal(0, GeoCodeCalc.CalcDistance(60.1939, 11.1004, 60.1939, 11.1004));
        }
    }
}

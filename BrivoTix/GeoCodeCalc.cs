/*
 * Computes haversine great-circle distance in kilometres between two degree-valued coordinates on
 * a 6367 km sphere.
 */
using System;

namespace BrivoTix
{
	public static class GeoCodeCalc
	{
		public const double EarthRadiusInKilometers = 6367.0;

		public static double ToRadian(double val) { return val * (Math.PI / 180); }
		public static double DiffRadian(double val1, double val2) { return ToRadian(val2) - ToRadian(val1); }

		public static double CalcDistance(double lat1, double lng1, double lat2, double lng2)
		{
			// Min(1, …) stops rounding from pushing the Asin argument past 1, which would return
			// NaN.
			return EarthRadiusInKilometers* 2* Math.Asin(Math.Min(1, Math.Sqrt(Math.Pow(Math.Sin(DiffRadian(lat1, lat2) / 2.0), 2.0)+
				Math.Cos(ToRadian(lat1))*Math.Cos(ToRadian(lat2))*Math.Pow(Math.Sin(DiffRadian(lng1, lng2) / 2.0), 2.0))));
		}
	}
}

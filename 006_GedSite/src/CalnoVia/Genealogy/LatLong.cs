/*
 * Holds a latitude and longitude that cannot change after construction.
 */
using System.Globalization;

namespace CalnoVia.Genealogy;

/// <summary>
/// A latitude and longitude in decimal degrees.
/// </summary>
public class LatLong
{
	public LatLong(double latitude, double longitude)
	{
		Latitude = latitude;
		Longitude = longitude;
	}

	public double Latitude { get; }

	public double Longitude { get; }

	/// <summary>
	/// Uses the invariant culture with at most six decimals and no trailing zeros: 51.5 and -0.1275
	/// give "51.5,-0.1275".
	/// </summary>
	public override string ToString() => Latitude.ToString("0.######", CultureInfo.InvariantCulture) + "," + Longitude.ToString("0.######", CultureInfo.InvariantCulture);
}

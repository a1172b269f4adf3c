using System.Globalization;
using CalnoVia.Genealogy;
using GedSite;
using GedSite.Mapping;

namespace GedcomPublisher.Mapping
{
	/// <summary>
	/// The book's place links: a place with a position gets a link to a map (OpenStreetMap) at that
	/// position. No geocoding service is used, so a place without a position gets no link.
	/// </summary>
	internal sealed class PlaceLinks : IPlaceLinks
	{
		private const string kMapUrlFormat = "https://www.openstreetmap.org/?mlat={0}&amp;mlon={1}#map=14/{0}/{1}";

		public PlaceLinks(OutputContext outputContext)
		{
		}

		public bool AddP1toP2 => false;

		public int ServiceCount => 1;

		public string GetLinks(TagEvent tagEvent, Place place, bool enableLinks, bool enablePlaceInformation)
		{
			if (!enableLinks || place?.LatLong == null)
			{
				return string.Empty;
			}
			string latitude = place.LatLong.Latitude.ToString("0.######", CultureInfo.InvariantCulture);
			string longitude = place.LatLong.Longitude.ToString("0.######", CultureInfo.InvariantCulture);
			return $" <a class=\"gs-map-link\" href=\"{string.Format(kMapUrlFormat, latitude, longitude)}\">{place.LatLong}</a>";
		}
	}
}

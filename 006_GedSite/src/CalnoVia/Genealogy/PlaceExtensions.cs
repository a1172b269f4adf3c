namespace CalnoVia.Genealogy;

/// <summary>
/// The place's own-style format. An extension, so that <c>Format(null)</c> picks the instance
/// <see cref="Place.Format(IPartsFormat)"/> (the standard format) without a cast.
/// </summary>
public static class PlaceExtensions
{
	/// <summary>
	/// Formats the place in its own style, leaving out the parts that the sentence already used.
	/// </summary>
	public static string Format(this Place place, IUsedParts? usedParts)
	{
		if (place.CustomFormat == null)
		{
			return place.Format(new FormatPlaceStandard());
		}
		var values = place.CustomFormat.Where(name => usedParts == null || !usedParts.PartUsed(name)).Select(name => place.Parts[name].Trim()).Where(v => v.Length > 0);
		return string.Join(", ", values);
	}
}

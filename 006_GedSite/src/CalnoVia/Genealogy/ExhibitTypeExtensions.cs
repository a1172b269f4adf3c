namespace CalnoVia.Genealogy;

public static class ExhibitTypeExtensions
{
	extension(ExhibitType)
	{
		/// <summary>An image, by the names the web output asks for; the type's own name stays Image (the option keys spell it).</summary>
		public static ExhibitType Photograph => ExhibitType.Image;

		public static ExhibitType Web => ExhibitType.Image;
	}
}

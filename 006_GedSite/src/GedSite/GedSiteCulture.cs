using System.Globalization;

namespace GedSite;

/// <summary>Helper methods involving culture which is used for publishing the web site
///  and changing language in the SentenceGen.</summary>
internal static class GedSiteCulture
{
	private const int kDeDe = 0x0407;
	private const int kDeDePhonebook = 0x00010407;

	/// <summary>Return adapted culture for GedSite publishing.</summary>
	/// <param name="cultureCode"></param>
	/// <returns></returns>
	public static CultureInfo GetCulture(string cultureCode)
	{
		return AdaptCulture(CultureInfo.CreateSpecificCulture(cultureCode));
	}
	/// <summary>Return adapted culture for GedSite publishing.</summary>
	/// <param name="LCID"></param>
	/// <returns></returns>
	public static CultureInfo GetCulture(int LCID)
	{
		return AdaptCulture(new CultureInfo(LCID));
	}

	/// <summary>Return adapted culture for GedSite publishing.  For German (de-DE),
	/// it returns the "Phonebook" culture that alphabetizes names without umlauts properly.</summary>
	/// <param name="cultureInfo"></param>
	/// <returns></returns>
	private static CultureInfo AdaptCulture(CultureInfo cultureInfo)
	{
		return cultureInfo.LCID switch
		{
			kDeDe => new CultureInfo(kDeDePhonebook),  // German, Germany - Sort ä before ae
			_ => cultureInfo,
		};
	}

}

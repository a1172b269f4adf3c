namespace CalnoVia.Genealogy;

public static class PrimaryStatusFilterExtensions
{
	/// <summary>
	/// Gets the filter that a property value names: "primary-only" (or "primary"), "not-primary" (or
	/// "non-primary", "nonprimary-only"); anything else ("both", empty) takes all exhibits.
	/// </summary>
	public static PrimaryStatusFilter GetPrimaryStatusFilter(this string value)
	{
		switch ((value ?? string.Empty).Replace("-", string.Empty).ToLowerInvariant())
		{
			case "primary":
			case "primaryonly":
				return PrimaryStatusFilter.PrimaryOnly;
			case "notprimary":
			case "nonprimary":
			case "nonprimaryonly":
				return PrimaryStatusFilter.NonPrimaryOnly;
			default:
				return PrimaryStatusFilter.All;
		}
	}
}

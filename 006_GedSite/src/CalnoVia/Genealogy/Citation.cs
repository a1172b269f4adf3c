using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// A citation of a source for a tag or name: the source, the citation's own parts (Page,
/// CD…) and exhibits.
/// </summary>
public class Citation : IHasExhibits
{
	public Citation(Source? source)
	{
		Source = source;
	}

	public Source? Source { get; set; }

	/// <summary>The ID of the source (-1 when none).</summary>
	public int SourceID => Source?.ID ?? -1;

	public NamedParts Parts { get; } = new NamedParts();

	/// <summary>The repository of the source.</summary>
	public Repository? Repository => Source?.Repository;

	public Exhibits Exhibits { get; } = new Exhibits();

	/// <summary>
	/// Formats the citation with the source's own formatter, or the given one when the source has none.
	/// </summary>
	public void FormatCustom(StringBuilder sb, ISourceFormatter? defaultFormatter, PartsFormatType formatType)
	{
		(Source?.Formatter ?? defaultFormatter)?.Format(sb, formatType);
	}

	public override string ToString() => Source + " " + Parts["Page"];
}

using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// A source: its named parts (Title, Author, Publisher…), repository, exhibits and, when the data
/// has its own template for the source's type, its own formatter.
/// </summary>
public class Source : IHasID, IHasExhibits
{
	public Source(int id)
	{
		ID = id;
	}

	public int ID { get; }

	public NamedParts Parts { get; } = new NamedParts();

	public Repository? Repository { get; set; }

	public Exhibits Exhibits { get; } = new Exhibits();

	/// <summary>The formatter of the source's type; null to use the program's default template.</summary>
	public ISourceFormatter? Formatter { get; set; }

	/// <summary>
	/// Formats the source with its own formatter, or the given one when it has none.
	/// </summary>
	public void FormatCustom(StringBuilder sb, ISourceFormatter? defaultFormatter, PartsFormatType formatType)
	{
		(Formatter ?? defaultFormatter)?.Format(sb, formatType);
	}

	public override string ToString() => Parts["Title"];
}

namespace CalnoVia.Genealogy;

/// <summary>
/// A numbered note (footnote) of a person's entry or chapter: its text and the citation it was made from.
/// </summary>
public class CitationReference : IHasExhibits
{
	public CitationReference(int referenceNumber, string text, Citation? citation)
	{
		ReferenceNumber = referenceNumber;
		Text = text ?? string.Empty;
		Citation = citation;
	}

	public int ReferenceNumber { get; }

	public string Text { get; }

	public Citation? Citation { get; }

	public int SourceID => Citation?.SourceID ?? -1;

	public Exhibits? Exhibits => Citation?.Exhibits;

	/// <summary>Links (HTML) written after the note's text; none unless a loader adds them.</summary>
	public List<string>? ExternalLinks { get; set; }
}

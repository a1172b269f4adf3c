/*
 * Flattens one tag about a subject into display values: group, label, CSS class, formatted date,
 * memo note and text, an optional place, participants and citation references. Exhibit HTML goes
 * into prefix and suffix strings. When embedded exhibits come first, they are split by page
 * position; otherwise all of them go in the suffix. GetExhibits reads Participant, so Participant
 * must be set before it runs.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite;

public sealed class FormatDataTag : IFormatData
{
	public FormatDataRecordType RecordType { get; private set; }

	public IReadOnlyList<FormatDataCitationReference> CitationReferences { get; private set; }

	public string CssClass { get; private set; }

	public string Date { get; private set; }

	public bool IsContinued { get; set; }

	public string Label { get; private set; }

	public string Note { get; private set; }

	public Participant Participant { get; private set; }

	public IReadOnlyList<FormatDataParticipant> Participants { get; private set; }

	public string Place { get; private set; }

	public string Sentence { get; private set; }

	public string TagGroup { get; private set; }

	public string Text { get; private set; }

	public string PrefixExhibits { get; private set; }

	public string SuffixExhibits { get; private set; }

	public FormatDataTag(OutputContext outputContext, PersonEntrySubject subject, Tag tag, string? sentence)
	{
		RecordType = FormatDataRecordType.Tag;
		TagGroup = tag.TagType.Group.GetName();
		Participant = tag.Participants.Get(subject.Person);
		Label = tag.TagType.Label;
		// Spaces become hyphens and case is kept, so a type named "Military Service" gives
		// "gs-tag-Military-Service".
		CssClass = "gs-tag-" + tag.TagType.Name.Replace(' ', '-');
		Date = tag.Date.Format(outputContext.DateFormats.PersonEntryDate, outputContext.Date1FormatInformation, outputContext.Date2FormatInformation);
		// The ! only silences the nullable warning, so a missing memo entry still leaves null.
		Note = tag.Memo["Note"]!;
		Text = tag.Memo["Text"]!;

		GetExhibits(outputContext, tag);

		Sentence = sentence!;
		IsContinued = false;
		Participants = GetParticipants(outputContext, tag.Participants);
		CitationReferences = FormatDataCitationReference.GetCitationReferences(outputContext, subject, tag.Citations);

		// Place is assigned only for an event that has a place, so for any other tag it keeps its
		// default.
		if (tag is TagEvent tagEvent)
		{
			if (tagEvent.Place is not null)
			{
				Place = tagEvent.Place.Format(null);
			}
		}
	}

	private void GetExhibits(OutputContext outputContext, Tag tag)
	{
		// When the exhibits are null or empty, nothing is built and both exhibit strings stay
		// unassigned.
		if (tag.Exhibits?.Count > 0)
		{
			HtmlBuilder html = new()
			{
				IsXHtml = outputContext.IsXHtml
			};

			if (outputContext.EmbeddedExhibitsFirst)
			{
				PrefixExhibits = GetExhibitsByOption(outputContext, Participant, tag, html, ExhibitPage.Pre);

				// Add a class.
				if (!string.IsNullOrEmpty(PrefixExhibits))
				{
					// Only class attributes that begin with "gs-img" followed by a space gain
					// gs-img-pre. An attribute that is exactly "gs-img" is not matched.
					PrefixExhibits = PrefixExhibits.Replace("\"gs-img ", "\"gs-img gs-img-pre ");
				}

				// The builder is reused, so clearing it keeps the Pre markup out of the Post
				// string.
				html.Clear();
				SuffixExhibits = GetExhibitsByOption(outputContext, Participant, tag, html, ExhibitPage.Post);
			}
			else
			{
				PrefixExhibits = string.Empty;
				SuffixExhibits = GetAllExhibits(outputContext, Participant, tag, html);
			}
		}
	}

	private static string GetAllExhibits(OutputContext outputContext, Participant participant, Tag tag, HtmlBuilder html)
	{
		outputContext.ExhibitsHandler.AddTagExhibits(html, tag, participant);
		return html.ToString();
	}

	private static string GetExhibitsByOption(OutputContext outputContext, Participant participant, Tag tag, HtmlBuilder html, ExhibitPage exhibitPage)
	{
		outputContext.ExhibitsHandler.AddTagExhibits(html, tag, participant, exhibitPage);
		return html.ToString();
	}

	private static List<FormatDataParticipant> GetParticipants(OutputContext outputContext, Participants participants)
	{
		List<FormatDataParticipant> result = [];

		foreach (Participant participant in participants)
		{
			FormatDataPerson person = new(participant.Person, outputContext.PersonLink.GetLinkOrName(participant.Person.ID, participant.Person.Name.Format(null)), outputContext.DateFormats.PersonEntryLifespan.Format(participant.Person.Birth, participant.Person.Death), participant.IsPrimary);
			result.Add(new FormatDataParticipant(person, participant));
		}

		return result;
	}
}

/*
 * Builds a link to a named chapter's page once, during Initialize, and stores it either as a
 * paragraph of text or as a field record. AddFormatData then adds that same record to every
 * subject that passes the person filter. A chapter name that cannot be found, or an output type
 * other than "text" or "field", throws during Initialize.
 */
namespace GedSite;

using System.ComponentModel;
using System.Xml;
using GedcomPublisher;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;

internal class PersonEntryChapterLink : PersonEntry
{
	private const string linkTemplate = "<a href=\"{0}\">{1}</a>";
	private IFormatData _dataRecord;

	#region Properties
	#endregion

	#region Methods
	public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
	{
		base.Initialize(outputContext, valueElement, id);
		string chapterName = _pc.File.GetValueString(valueElement, "pe-item-chapter-link.chapter");
		string outputType = _pc.File.GetValueString(valueElement, "pe-item-chapter-link.output-type");
		bool openNewContainer = GetOpenNewContainer(_pc, valueElement);
		string linkText = _pc.File.GetValueString(valueElement, "pe-item-chapter-link.link-text");
		// An empty link text falls back to the configured chapter name, which is the name used for
		// the lookup, not the chapter title.
		if (string.IsNullOrEmpty(linkText))
		{
			linkText = chapterName;
		}
		string prefix = _pc.File.GetValueString(valueElement, "pe-item-chapter-link.prefix");

		IChapter chapter = outputContext.Chapters.GetChapterByName(chapterName);
		if (chapter == null)
		{
			throw new InvalidOperationException("Chapter \"" + chapterName + "\" not found making Person Entry Chapter Link item");
		}
		chapterName = chapter.GetTitle();

		// The link is relative, one folder up and then into the user pages folder, pointing at the
		// chapter page's file name.
		string hrefValue = $"../{GedSitePaths.UserPagesFolderName}/{PageIds.GetFileName(chapter.PageId)}";
		string outValue = string.Format(linkTemplate, hrefValue, linkText);

		switch (outputType)
		{
			case "text":
				HtmlBuilder html = new HtmlBuilder(256);
				html.TagOpenStart("p").AttributeClass("gs-pe-chapter-link").TagOpenEnd();
				// The ": " separator is added only when a prefix is configured.
				if (!prefix.IsNullOrEmpty())
				{
					html.Append(prefix).Append(": ");
				}
				html.Append(outValue).TagClose();
				_dataRecord = new FormatDataText(html.ToString());
				break;
			case "field":
				_dataRecord = new FormatDataField(prefix, outValue, "gs-pe-chapter-link", openNewContainer);
				break;
			default:
				throw new InvalidEnumArgumentException("Invalid pe-item-chapter-link.output-type: " + outputType);
		}
	}

	public override void AddFormatData(PersonEntrySubject subject)
	{
		// A null filter lets every subject through.
		if (PersonFilter == null || PersonFilter.Evaluate(subject.Person))
		{
			// The same record instance is added to every subject that passes.
			subject.DataRecords.Add(this._dataRecord);
		}
	}
	#endregion
}

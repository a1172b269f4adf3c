/*
 * Builds a person's numbered citation list as HTML and appends it to the subject's data records.
 * Initialize reads the heading text and the exhibit settings once. For each citation reference in
 * order, AddFormatData builds a fragment: optional leading exhibits, the source number, the
 * citation text, trailing exhibits, then external links. It wraps all fragments in one list
 * record. The exhibit helpers use either citation-only or citation-plus-source exhibits depending
 * on a setting. Initialize must run first, because AddFormatData depends on the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;

namespace GedSite
{
  internal sealed class PersonEntryCitationList : PersonEntry
  {
    /// <summary>
    /// Built only when ShowHeading is true; otherwise it stays null, and AddFormatData uses that
    /// null to skip the heading record.
    /// </summary>
    private FormatDataHeading _headingRecord;
    private bool _embedFirst;
    private bool _addSourceExhibits;
    public bool ShowHeading { get; private set; }

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
    {
      base.Initialize(outputContext, valueElement, id);

      var heading = _pc.GetStringsValue("strings-person-entry.citation-section-heading");
      // The heading shows only when the localized heading text is non-empty and the item's
      // show-title setting is true; that setting defaults to false.
      ShowHeading = !string.IsNullOrEmpty(heading) &&
                    _pc.File.GetValueBoolean(valueElement, "pe-item-citation-list.show-title", false);

      if (ShowHeading)
      {
        _headingRecord = new FormatDataHeading(heading, "gs-cite-heading");
      }

      // True only when the configured position equals "before-text" ignoring case; any other or
      // empty value places exhibits after the text.
      _embedFirst = _pc.File.GetValueString("exhibits.embed-position-citation").EqualsIgnoreCase("before-text");
      _addSourceExhibits = _pc.File.GetValueBoolean("sources.add-source-exhibits-to-citation", false);
    }

    public override void AddFormatData(PersonEntrySubject subject)
    {
      var citations = subject.CitationReferences;

      if (citations.Count == 0)
      {
        return;
      }

      // A single builder is reused for every citation and cleared at the start of each loop pass.
      var html = new HtmlBuilder { IsXHtml = _oc.IsXHtml };

      if (_headingRecord != null)
      {
        subject.DataRecords.Add(_headingRecord);
      }

      var references = citations.GetReferences();
      var dataRecords = new List<FormatDataCitation>(references.Count);

      for (var index = 0; index < references.Count; index++)
      {
        var citeRef = references[index];

        // References must be numbered 1, 2, 3 in list order, because the 1-based index also forms
        // the anchor target; for example the reference at index 2 must carry number 3, or this
        // throws.
        if (citeRef.ReferenceNumber != index + 1)
        {
          throw new ArgumentException("Reference number mismatch");
        }

        html.Clear();

        if (_embedFirst)
        {
          AddExhibitsFirst(html, citeRef, subject.Person);

          // A leading break tag from the exhibit output is removed, so the fragment does not open
          // with a line break.
          if (html.StringBuilder.StartsWith(_oc.BreakTag))
          {
            html.StringBuilder.Remove(0, _oc.BreakTag.Length);
          }
        }

        // A negative SourceID means the citation has no source, so no source number is emitted.
        if (citeRef.SourceID >= 0)
        {
          _oc.SourceLink.EmitSourceNumber(html, citeRef.SourceID);
        }

        html.Append(citeRef.Text);
        AddExhibitsLast(html, citeRef, subject.Person);

        if (citeRef.ExternalLinks != null)
        {
          for (var k = 0; k < citeRef.ExternalLinks.Count; k++)
          {
            html.Append(' ');
            html.Append(citeRef.ExternalLinks[k]);
          }
        }

        // The target is built from the person ID and the 1-based number checked above.
        dataRecords.Add(new FormatDataCitation(citeRef.SourceID, html.ToString(),
          PersonEntryCitation.GetTarget(subject.Person.ID, index + 1)));
      }

      subject.DataRecords.Add(new FormatDataCitationList(dataRecords, _embedFirst));
    }

    /// <summary>
    /// Leading exhibits go into a separate builder first, so that the class rewrite below touches
    /// only these images and not anything already in html.
    /// </summary>
    private void AddExhibitsFirst(HtmlBuilder html, CitationReference citation, Person person)
    {
      if (_addSourceExhibits)
      {
        AddExhibitsFirstMerged(html, citation, person);
        return;
      }

      if (citation.Exhibits?.Count > 0)
      {
        var html1 = new HtmlBuilder { IsXHtml = _oc.IsXHtml };
        _oc.ExhibitsHandler.AddCitationExhibits(html1, person, citation, ExhibitPage.CitationFirst);

        if (html1.StringBuilder.Length > 0)
        {
          // Every class value that starts with "gs-img " also gets gs-img-pre, which marks these
          // images as placed before the text.
          html1.StringBuilder.Replace("\"gs-img ", "\"gs-img gs-img-pre ");
          html.Append(html1.ToString());
        }
      }
    }

    /// <summary>
    /// When embed-first is off, the CitationFirst exhibits are emitted here after the CitationLast
    /// ones, so they still appear; when it is on, AddExhibitsFirst has already emitted them.
    /// </summary>
    private void AddExhibitsLast(HtmlBuilder html, CitationReference citation, Person person)
    {
      if (_addSourceExhibits)
      {
        AddExhibitsLastMerged(html, citation, person);
        return;
      }

      if (citation.Exhibits?.Count > 0)
      {
        _oc.ExhibitsHandler.AddCitationExhibits(html, person, citation, ExhibitPage.CitationLast);

        if (!_embedFirst)
        {
          _oc.ExhibitsHandler.AddCitationExhibits(html, person, citation, ExhibitPage.CitationFirst);
        }
      }
    }
      
    /// <summary>
    /// Runs when either the citation or its source has exhibits; a negative SourceID or an unknown
    /// source leaves source null, so only the citation's exhibits count.
    /// </summary>
    private void AddExhibitsFirstMerged(HtmlBuilder html, CitationReference citation, Person person)
    {
      var source = citation.SourceID >= 0 ? Database.Sources.GetItemOrNull(citation.SourceID) : null;

      if ((citation.Exhibits?.Count > 0) || (source?.Exhibits?.Count > 0))
      {
        var html1 = new HtmlBuilder { IsXHtml = _oc.IsXHtml };
        _oc.ExhibitsHandler.AddCitationAndSourceExhibits(html1, person, citation, ExhibitPage.CitationFirst);

        if (html1.StringBuilder.Length > 0)
        {
          html1.StringBuilder.Replace("\"gs-img ", "\"gs-img gs-img-pre ");
          html.Append(html1.ToString());
        }
      }
    }

    /// <summary>
    /// Merged counterpart of AddExhibitsLast, with the same source lookup and the same
    /// CitationFirst fallback when embed-first is off.
    /// </summary>
    private void AddExhibitsLastMerged(HtmlBuilder html, CitationReference citation, Person person)
    {
      var source = citation.SourceID >= 0 ? Database.Sources.GetItemOrNull(citation.SourceID) : null;

      if ((citation.Exhibits?.Count > 0) || (source?.Exhibits?.Count > 0))
      {
        _oc.ExhibitsHandler.AddCitationAndSourceExhibits(html, person, citation, ExhibitPage.CitationLast);

        if (!_embedFirst)
        {
          _oc.ExhibitsHandler.AddCitationAndSourceExhibits(html, person, citation, ExhibitPage.CitationFirst);
        }
      }
    }
  }
}

/*
 * Renders a subject's line of descent from a configured progenitor, either as names or as a
 * numbered code, optionally with links and superscript generation marks. Initialize reads the
 * settings, looks up the progenitor and builds its descendant tree once. AddFormatData asks that
 * tree for the subject's line and formats it according to the format setting. It adds the result
 * either as raw text for prefix output or as a titled field otherwise. Nothing is added when the
 * progenitor is missing or the line has fewer than two nodes.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedSite
{
  /// <summary>
  /// Prepends the item with a lineage of the progenitor's decendant.
  /// pe-item-breadcrumb key
  ///   item.title - heading, required
  ///   item.css-class - CSS class
  ///   item.progenitor - ID of person to start with
  ///   pe-item-breadcrumb.format - daboville, daboville-dash, henry, henry-modified, name-full, name-first, or name-first-surname
  ///   pe-item-breadcrumb.generation-format - superscript 0, 1, 2 numeric, alphabetic or none
  ///   pe-item-breadcrumb.generation-offset - [Optional] Shifts the surname generation number by a specified value. Default is 0.
  ///   pe-item-breadcrumb.linked - boolean
  ///   pe-item-breadcrumb.output-type - prefix or field
  /// </summary>
  internal sealed class PersonEntryDescendantLineage : PersonEntry
  {
    /// <summary>
    /// Symbol table for the "henry" format: index n holds the symbol for child number n, so 10 is
    /// X, 11 is A and 33 is W; numbers from 34 up fall back to parentheses.
    /// </summary>
    private const string HenryDigits = "0123456789XABCDEFGHIJKLMNOPQRSTUVW";

    private string _alphaGenerations;
    private string _baseClass;
    private string _cssClass;
    private bool _openNewContainer;
    private Descendants _descendants;
    private string _format;
    private string _generationFormat;
    private int _generationOffset;
    private bool _linked;
    private string _outputType;
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
    private Person _progenitor;
    private string _title;

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
    {
      base.Initialize(outputContext, valueElement, id);

      _title = _pc.File.GetValueString(valueElement, "item.title");
      _format = _pc.File.GetValueString(valueElement, "pe-item-breadcrumb.format");
      _generationFormat = _pc.File.GetValueString(valueElement, "pe-item-breadcrumb.generation-format");
      _generationOffset = _pc.File.GetValueInt(valueElement, "pe-item-breadcrumb.generation-offset", false);
      _linked = _pc.File.GetValueBoolean(valueElement, "pe-item-breadcrumb.linked", false);
      _alphaGenerations = _pc.GetStringsValue("strings-generations.alpha");
      _outputType = _pc.File.GetValueString(valueElement, "pe-item-breadcrumb.output-type");
      _cssClass = _pc.File.GetValueString(valueElement, "item.css-class");
      _openNewContainer = GetOpenNewContainer(_pc, valueElement);

      // The configured CSS class joins the span class only for prefix output; field output passes
      // it to the field record instead.
      _baseClass = "gs-dline";

      if (_outputType.Equals("prefix"))
      {
        _baseClass += $" gs-dline-prefix{_cssClass.Wrap(" ")}";
      }

      InitializeDescendantNodes(valueElement);
    }

    public override void AddFormatData(PersonEntrySubject subject)
    {
      if (_progenitor == null)
      {
        return;
      }

      var line = _descendants.GetLine(subject.Person);
      // Skips a null line or one with fewer than two nodes; the name formats start at the second
      // node, so a shorter line would produce nothing.
      if (line is not { Count: >= 2 })
      {
        return;
      }

      var value = GetValue(subject, line);

      if (_outputType == "prefix")
      {
        subject.DataRecords.Add(new FormatDataText(value));
      }
      else
      {
        subject.DataRecords.Add(new FormatDataField(_title, value, _cssClass, _openNewContainer));
      }
    }

    private string GetValue(PersonEntrySubject subject, List<IDescendantNode> line)
    {
      var sb = new StringBuilder();

      // An unrecognized format leaves the builder empty, so an empty string is added as the value.
      switch (_format)
      {
        case "daboville":
          FormatdAboville(line, sb, '.');
          break;
        case "daboville-dash":
          FormatdAboville(line, sb, '-');
          break;
        case "henry":
          FormatHenry(line, sb);
          break;
        case "henry-modified":
          FormatModifiedHenry(line, sb);
          break;
        case "name-full":
          FormatFullName(line, sb);
          break;
        case "name-first":
          FormatFirst(line, sb, subject, false);
          break;
        case "name-first-surname":
          FormatFirst(line, sb, subject, true);
          break;
      }

      return sb.ToString();
    }

    /// <summary>
    /// Joins the names of every node after the first with ", ", in list order; each name is
    /// optionally linked and followed by its generation mark.
    /// </summary>
    private void FormatFullName(List<IDescendantNode> line, StringBuilder sb)
    {
      sb.Append($"<span class=\"{_baseClass} gs-dline-name\">");

      for (var index = 1; index < line.Count; index++)
      {
        var node = line[index];

        if (index > 1)
        {
          sb.Append(", ");
        }

        var name = node.Person.Name.Format();
        // Falls back to plain text both when linking is off and when GetHRef returns an empty
        // href.
        var href = _linked ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;

        if (string.IsNullOrEmpty(href))
        {
          sb.Append(name);
        }
        else
        {
          sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, name);
        }

        if (!_generationFormat.Equals("none"))
        {
          sb.Append(GetGenerationValue(node));
        }
      }

      sb.Append("</span>");
    }

    /// <summary>
    /// With showSurname, a node's full name is shown whenever its surname differs from the last one
    /// shown, starting from the subject's surname. For example, with a Smith subject and nodes
    /// Smith, Smith, Jones, the first two show given names and Jones shows in full. Jones then
    /// becomes the comparison surname.
    /// </summary>
    private void FormatFirst(List<IDescendantNode> line, StringBuilder sb, PersonEntrySubject subject, bool showSurname)
    {
      var lastName = subject.Person.Name.Parts["Surname"];

      sb.Append($"<span class=\"{_baseClass} gs-dline-name\">");

      for (var index = 1; index < line.Count; index++)
      {
        var node = line[index];

        if (index > 1)
        {
          sb.Append(", ");
        }

        var name = node.Person.Name;
        string value;

        if (showSurname && !name.Parts["Surname"].Equals(lastName))
        {
          value = name.Format();
          lastName = name.Parts["Surname"];
        }
        else
        {
          value = name.Parts["Given"];

          if (!string.IsNullOrEmpty(value))
          {
            // Replaces the given names with the first out-part of SplitOnceAt at a space; if that
            // leaves nothing, the full formatted name is used below.
            value.SplitOnceAt(out value, out _, ' ');
          }

          if (string.IsNullOrEmpty(value))
          {
            value = name.Format();
          }
        }

        var href = _linked ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;

        if (string.IsNullOrEmpty(href))
        {
          sb.Append(value);
        }
        else
        {
          sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, value);
        }

        if (!_generationFormat.Equals("none"))
        {
          sb.Append(GetGenerationValue(node));
        }
      }

      sb.Append("</span>");
    }

    /// <summary>
    /// Walks the line from its last node to its first and joins each node's 1-based child position
    /// with the separator. For example, nodes with ChildIndex 0, 2, 1 in list order give "2.3.1".
    /// </summary>
    private void FormatdAboville(List<IDescendantNode> line, StringBuilder sb, char separator)
    {
      sb.Append($"<span class=\"{_baseClass} gs-dline-number\">");

      for (var index = line.Count; index > 0; index--)
      {
        var node = line[index - 1];

        if (index != line.Count)
        {
          sb.Append(separator);
        }

        var value = (node.ChildIndex + 1).ToString("d");
        // The node at list position 0, which is printed last, is never linked.
        var href = _linked && index != 1 ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;

        if (string.IsNullOrEmpty(href))
        {
          sb.Append(value);
        }
        else
        {
          sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, value);
        }

        if (!_generationFormat.Equals("none"))
        {
          sb.Append(GetGenerationValue(node));
        }
      }

      sb.Append("</span>");
    }

    /// <summary>
    /// Child numbers 1 to 9 print as digits, 10 to 33 as one symbol from HenryDigits, and larger
    /// ones in parentheses, with no separator. For example, ChildIndex 10 gives "A" and ChildIndex
    /// 40 gives "(41)".
    /// </summary>
    private void FormatHenry(List<IDescendantNode> line, StringBuilder sb)
    {
      sb.Append($"<span class=\"{_baseClass} gs-dline-number\">");

      for (var index = line.Count; index > 0; index--)
      {
        var node = line[index - 1];
        string value;

        if (node.ChildIndex < 9)
        {
          value = (node.ChildIndex + 1).ToString("d");
        }
        else if (node.ChildIndex + 1 < HenryDigits.Length)
        {
          value = HenryDigits.Substring(node.ChildIndex + 1, 1);
        }
        else
        {
          value = "(" + (node.ChildIndex + 1).ToString("d") + ")";
        }

        var href = _linked && index != 1 ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;

        if (string.IsNullOrEmpty(href))
        {
          sb.Append(value);
        }
        else
        {
          sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, value);
        }

        if (!_generationFormat.Equals("none"))
        {
          sb.Append(GetGenerationValue(node));
        }
      }

      sb.Append("</span>");
    }

    /// <summary>
    /// Same as FormatHenry, except every child number from 10 up prints in parentheses, for example
    /// ChildIndex 11 gives "(12)".
    /// </summary>
    private void FormatModifiedHenry(List<IDescendantNode> line, StringBuilder sb)
    {
      sb.Append($"<span class=\"{_baseClass} gs-dline-number\">");

      for (var index = line.Count; index > 0; index--)
      {
        var node = line[index - 1];
        string value;

        if (node.ChildIndex < 9)
        {
          value = (node.ChildIndex + 1).ToString("d");
        }
        else
        {
          value = "(" + (node.ChildIndex + 1).ToString("d") + ")";
        }

        var href = _linked && index != 1 ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;

        if (string.IsNullOrEmpty(href))
        {
          sb.Append(value);
        }
        else
        {
          sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, value);
        }

        if (!_generationFormat.Equals("none"))
        {
          sb.Append(GetGenerationValue(node));
        }
      }

      sb.Append("</span>");
    }

    /// <summary>
    /// Adds the offset to the node's generation. Alphabetic picks that character from the
    /// generations string when it is in range and otherwise the number; numeric gives the number;
    /// any other format gives an empty string. For example, generation 2 with offset 1 and numeric
    /// format gives "&lt;sup&gt;3&lt;/sup&gt;".
    /// </summary>
    private string GetGenerationValue(IDescendantNode node)
    {
      var generation = node.Generation + _generationOffset;
      string value;

      switch (_generationFormat)
      {
        case "alphabetic":
          if (generation >= 0 && generation < _alphaGenerations.Length)
          {
            value = _alphaGenerations.Substring(generation, 1);
          }
          else
          {
            value = generation.ToString();
          }
          break;
        case "numeric":
          value = generation.ToString();
          break;
        default:
          return string.Empty;
      }

      return $"<sup>{value}</sup>";
    }

    /// <summary>
    /// If the ID is not found, an error is logged and _descendants stays null; AddFormatData then
    /// returns early because _progenitor is null.
    /// </summary>
    private void InitializeDescendantNodes(XmlElement valueElement)
    {
      var progenitorID = _pc.File.GetValueInt(valueElement, "item.progenitor", false);

      _progenitor = Database.People.GetItemOrNull(progenitorID);

      if (_progenitor == null)
      {
        log.Error("{0} progenitor with ID #{1} not found", _title, progenitorID.ToString());
        return;
      }

      log.Info("Progenitor = {0} {1}", _progenitor.ID, _progenitor.Name.Format());

      _descendants = new Descendants(_progenitor);
      // The tree is built once per item and reused for every subject.
      _descendants.AddDescendants();
    }
  }
}

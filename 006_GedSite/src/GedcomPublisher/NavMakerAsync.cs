using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedcomPublisher;

/// <summary>
/// This class provides a worker that patches data into the nav document template
/// and produces a nav.xhtml file for the electronic publication.
/// </summary>
internal sealed class NavMakerAsync
{
    /// <summary>
    /// The EPUB namespace
    /// </summary>
    private const string kEpubNamespace = "http://www.idpf.org/2007/opf";

    /// <summary>
    /// The XHTML namespace
    /// </summary>
    private const string kXhtmlNamespace = "http://www.w3.org/1999/xhtml";

    /// <summary>
    /// The chapter title of the cover
    /// </summary>
    private readonly string coverChapterTitle;

    /// <summary>
    /// The paths of the book's files.
    /// </summary>
    private readonly GedPubPaths gedPubPaths;

    /// <summary>
    /// The output context
    /// </summary>
    private readonly OutputContext outputContext;

    /// <summary>
    /// The properties context
    /// </summary>
    private readonly PropertiesContext _pc;

    /// <summary>
    /// The chapter title of the table of contents
    /// </summary>
    private readonly string tocChapterTitle;

    /// <summary>
    /// Gets or sets our background worker
    /// </summary>
    private BackgroundWorker worker;

    /// <summary>
    /// Gets or sets our background worker's <see cref="DoWorkEventArgs"/>
    /// </summary>
    private DoWorkEventArgs doWorkEventArgs;

    /// <summary>
    /// Gets or sets the state of the file mode.
    /// </summary>
    /// <value>The state of the file mode.</value>
    public EPubFileMode EPubFileMode { get; set; }

    /// <summary>
    /// Gets or sets the progress indicator
    /// </summary>
    private double progress;

    /// <summary>
    /// Gets or sets the progress increment
    /// </summary>
    private double progressIncrement;

    /// <summary>
    /// Initializes a new instance of the <see cref="NavMakerAsync" /> class.
    /// </summary>
    /// <param name="outputContext">The output context.</param>
    public NavMakerAsync(OutputContext outputContext)
    {
        this.outputContext = outputContext;
        _pc = outputContext.PropertiesContext;

        // see if the path class above us is the derived path class
        gedPubPaths = _pc.Paths as GedPubPaths;

        // start out as EPUB3 mode; that's the standard.
        EPubFileMode = EPubFileMode.EPUB3;

        // get the strings we need to search on
        IChapter iCpt = outputContext.Chapters.GetChapter("item-chapter-cover");

        if (iCpt is not null)
        {
            coverChapterTitle = iCpt.GetPlainTitle();
        }

        iCpt = outputContext.Chapters.GetChapter("item-chapter-table-of-contents");

        if (iCpt is not null)
        {
            tocChapterTitle = iCpt.GetPlainTitle();
        }
    }

    /// <summary>
    /// The DoWork function will run on the background thread; it's the
    /// BackgroundWorker thread procedure.
    /// </summary>
    /// <param name="worker">The worker thread requesting the work.</param>
    /// <param name="e">Worker thread argument object.</param>
    public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
    {
        // save our parameters in our attributes so we don't have to always
        // pass a ton of arguments (common).
        this.worker = worker;
        doWorkEventArgs = e;

        // update progress as we go along since this can take a while
        progress = 0.0;
        progressIncrement = 100.0 / 3.0;
        worker.ReportProgress(0);

        // Make the navigation document.
        MakeNavFile();
    }

    /// <summary>
    /// This builds the nav.xhtml file from its template.
    /// </summary>
    private bool MakeNavFile()
    {
        // read the nav template in as xdoc to let us configure it
        XmlDocument doc = new();
        doc.Load(Path.Combine(ApplicationInformation.RtPath.BaseDirectory,
            "Templates",
            "nav.xhtml"));
        XmlNamespaceManager nsm = new(doc.NameTable);
        nsm.AddNamespace(string.Empty, kXhtmlNamespace);
        nsm.AddNamespace("xhtml", kXhtmlNamespace);
        nsm.AddNamespace("epub", kEpubNamespace);

        MakeSubstitutions(doc, nsm);

        if (!UpdateProgress())
        {
            return false;
        }

        // go through each chapter and make the table of contents entry
        MakeTableOfContents(doc, nsm);

        if (!UpdateProgress())
        {
            return false;
        }

        // create the new nav.xhtml file; again, encoding will be inferred
        // from the XML file.

        // if there's already a nav.xhtml file there, delete it to start fresh
        string path = gedPubPaths.BookFile("OPS", "nav.xhtml");

        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // recreate the doctype without an internal subset before saving
        if (doc.DocumentType is not null)
        {
            string name = doc.DocumentType.Name;
            string publicId = doc.DocumentType.PublicId;
            string systemId = doc.DocumentType.SystemId;
            XmlNode parent = doc.DocumentType.ParentNode;

            XmlDocumentType newDoctype = doc.CreateDocumentType(
                name,
                publicId,
                systemId,
                null);
            parent.ReplaceChild(newDoctype, doc.DocumentType);
        }

        doc.Save(path);


        return UpdateProgress();
    }

    /// <summary>
    /// Makes the substitutions.
    /// </summary>
    /// <param name="doc">The document.</param>
    /// <param name="nsm">The nsm.</param>
    private void MakeSubstitutions(
        XmlDocument doc,
        XmlNamespaceManager nsm)
    {
        // Handle the app-specific tag substitutions
        XmlNodeList nl = doc.DocumentElement!.SelectNodes("//xhtml:sub", nsm);
        foreach (XmlElement subElement in nl.Cast<XmlElement>().ToList())
        {
            MakeSubstitution(subElement);
        }
    }

    /// <summary>
    /// Makes the substitution.
    /// </summary>
    /// <param name="element">The element.</param>
    private void MakeSubstitution(XmlElement element)
    {
        (string? scheme, string parameter) = GetSchemeAndParameter(element);

        if (scheme.EqualsIgnoreCase("prop"))
        {
            // we're getting a property from the configuration
            InsertProperty(element, parameter);
        }
        else if (scheme.EqualsIgnoreCase("func"))
        {
            // we're looking up a resource mapped value
            switch (parameter)
            {
                case "cover-title":
                    if (EPubFileMode == EPubFileMode.EPUB3)
                    {
                        InsertChapterTitle(element, coverChapterTitle);
                    }
                    else
                    {
                        InsertChapterTitle(element, string.Empty);
                    }

                    break;
                case "generator":
                    InsertMetaGenerator(element);
                    break;
                case "toc-title":
                    InsertChapterTitle(element, tocChapterTitle);
                    break;
            }
        }
    }

    /// <summary>
    /// Inserts the property.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="parameter">The parameter.</param>
    private void InsertProperty(XmlElement element, string parameter)
    {
        // we're getting a property from the configuration
        string valueText = _pc.File.GetValueString(parameter);

        ReplaceOrRemove(element, valueText);
    }

    private static void InsertChapterTitle(XmlElement element, string title)
    {
        // if the title doesn't exist, delete that item from the
        // table of contents
        if (string.IsNullOrEmpty(title))
        {
            // Remove the list item that holds the sub element
            element.ParentNode.ParentNode.ParentNode.
                RemoveChild(element.ParentNode.ParentNode);
        }
        else
        {
            ReplaceOrRemove(element, title);
        }
    }

    /// <summary>
    /// Inserts the meta generator.
    /// </summary>
    /// <param name="element">The element.</param>
    private static void InsertMetaGenerator(XmlElement element)
    {
        // remove the sub element and replace it with an actual
        // meta element
        XmlElement metaElement = element.OwnerDocument.
            CreateElement("meta", kXhtmlNamespace);

        element.ParentNode.ReplaceChild(metaElement, element);

        // we are creating this element
        metaElement.SetAttribute("name", "generator");
        metaElement.SetAttribute(
            "content",
            "Gedcom Publisher v" +
            ProgramVersion.ShortVersionString());
    }

    /// <summary>
    /// Makes the table of contents.
    /// </summary>
    /// <param name="metadataDocument">The metadata document.</param>
    /// <param name="nsm">The namespace manager.</param>
    private void MakeTableOfContents(XmlDocument metadataDocument, XmlNamespaceManager nsm)
    {
        // go through the chapter list and add list items for each
        XmlElement navMap = (XmlElement)metadataDocument.DocumentElement!.SelectSingleNode("//xhtml:ol", nsm);

        foreach (IChapter chapterX in outputContext.Chapters)
        {
            switch (chapterX.Key)
            {
                case "item-chapter-table-of-contents":
                case "item-chapter-title-page":
                    AddChapter(navMap, chapterX);

                    break;

                case "item-chapter-cover":
                    // works for EPUB3; not MOBI
                    if (EPubFileMode == EPubFileMode.EPUB3)
                    {
                        AddChapter(navMap, chapterX);
                    }

                    break;

                case "item-chapter":
                    if ((chapterX as Chapter).IncludeInToC)
                    {
                        AddChapter(navMap, chapterX);
                    }
                    break;

                case "item-chapter-name-index":
                case "item-chapter-exhibits":
                case "item-chapter-surname-index":
                case "item-chapter-sources":
                    if ((chapterX as ChapterOther).IncludeInToC)
                    {
                        AddChapter(navMap, chapterX);
                    }
                    break;

                default:
                    // bomb, we should be handling all chapter types
                    throw new ArgumentException($"Unexpected chapter key {chapterX.Key}");
            }
        }
    }

    /// <summary>
    /// Adds the chapter.
    /// </summary>
    /// <param name="ol">The ol.</param>
    /// <param name="chapter">The chapter.</param>
    private static void AddChapter(
        XmlElement ol,
        IChapter chapter)
    {
        AddChapter(
            ol,
            chapter.GetPlainTitle(),
            chapter.GetHRef());
    }

    /// <summary>
    /// Adds the chapter.
    /// </summary>
    /// <param name="ol">The ol.</param>
    /// <param name="title">The title.</param>
    /// <param name="href">The href.</param>
    private static void AddChapter(
        XmlElement ol,
        string title,
        string href)
    {
        XmlElement lie = (XmlElement)ol.AppendChild(
            ol.OwnerDocument.CreateElement("li", kXhtmlNamespace));

        XmlElement aElement = (XmlElement)lie.AppendChild(
            ol.OwnerDocument.CreateElement("a", kXhtmlNamespace));

        aElement.SetAttribute("href", href);
        aElement.InnerText = title;
    }

    /// <summary>
    /// This will replace the specified element with a text node filled
    /// with the specified value.
    /// If the value is empty or missing (not set in properties), then we remove
    /// the element's parent.
    /// </summary>
    /// <param name="element">The element to replace.</param>
    /// <param name="value">The value to replace it with.</param>
    private static void ReplaceOrRemove(XmlElement element, string value)
    {
        // we're using this through a textual subsitution mechanism
        XmlDocument xdoc = element.OwnerDocument;
        XmlElement parent = (XmlElement)element.ParentNode;

        // make sure there's something there
        if (!string.IsNullOrEmpty(value))
        {
            // out with the darkness; in with the light.
            parent.RemoveChild(element);
            parent.AppendChild(xdoc.CreateTextNode(value));
        }
        else
        {
            // out with the null and evil
            parent.ParentNode.RemoveChild(parent);
        }
    }

    /// <summary>
    /// Gets the scheme and parameter of the value attribute.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>(string? scheme, string parameter)</returns>
    private static (string? scheme, string parameter) GetSchemeAndParameter(XmlElement element)
    {
        (string scheme, string parameter, _) = element.GetAttribute("value").SplitAt(':');
        return (scheme, parameter);
    }

    /// <summary>
    /// Updates the progress.
    /// </summary>
    /// <returns>System.Boolean.</returns>
    private bool UpdateProgress()
    {
        progress += progressIncrement;
        worker.ReportProgress((int)System.Math.Truncate(progress));
        if (worker.CancellationPending)
        {
            doWorkEventArgs.Cancel = true;
            return false;
        }

        return true;
    }
}

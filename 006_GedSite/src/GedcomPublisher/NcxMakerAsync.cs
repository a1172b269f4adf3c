using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedcomPublisher
{
    /// <summary>
    /// 2.0: This class provides a worker that'll build the NCX table of contents file.
    /// 
    /// based on this specification: https://idpf.org/epub/201/spec/NCXv1.01.htm
    /// For more information, see http://wiki.mobileread.com/wiki/NCX.
    /// </summary>
    internal sealed class NcxMakerAsync
    {
        /// <summary>
        /// The default namespace
        /// </summary>
        private const string kDefaultNamespace = "http://www.daisy.org/z3986/2005/ncx/";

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
        /// Gets or sets our background worker
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Gets or sets our background worker's <see cref="DoWorkEventArgs"/>
        /// </summary>
        private DoWorkEventArgs doWorkEventArgs;

        /// <summary>
        /// Gets or sets the progress indicator
        /// </summary>
        private double progress;

        /// <summary>
        /// Gets or sets the progress increment
        /// </summary>
        private double progressIncrement;

        /// <summary>
        /// Initializes a new instance of the <see cref="NcxMakerAsync" /> class.
        /// </summary>
        /// <param name="outputContext">The output context.</param>
        public NcxMakerAsync(OutputContext outputContext)
        {
            this.outputContext = outputContext;
            _pc = outputContext.PropertiesContext;

            // see if the path class above us is the derived path class
            gedPubPaths = _pc.Paths as GedPubPaths;

            // start out as EPUB3 mode; that's the standard.
            EPubFileMode = EPubFileMode.EPUB3;
        }

        /// <summary>
        /// Gets or sets the state of the file mode.
        /// </summary>
        /// <value>The state of the file mode.</value>
        public EPubFileMode EPubFileMode { get; set; }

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

            // Make the NCX document.
            MakeNcxFile();
        }

        /// <summary>
        /// This builds the toc.ncx file from its template.
        /// </summary>
        private bool MakeNcxFile()
        {
            // read the NCX template in as xdoc to let us configure it
            XmlDocument doc = new();
            doc.Load(Path.Combine(ApplicationInformation.RtPath.BaseDirectory,
                "Templates",
                "toc.ncx"));
            XmlNamespaceManager nsm = new(doc.NameTable);
            nsm.AddNamespace(string.Empty, kDefaultNamespace);
            nsm.AddNamespace("x", kDefaultNamespace);

            MakeSubstitutions(doc, nsm);

            if (!UpdateProgress())
            {
                return false;
            }

            // now make the nav map element, one for each chapter
            MakeNavMap(doc, nsm);

            if (!UpdateProgress())
            {
                return false;
            }

            // create the new toc.ncx file; again, encoding will be inferred
            // from the XML file.

            // if there's already a toc.ncx file there, delete it to start fresh
            string path = gedPubPaths.BookFile("OPS", "toc.ncx");

            if (File.Exists(path))
            {
                File.Delete(path);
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
            XmlNodeList nl = doc.DocumentElement!.SelectNodes("//x:sub", nsm);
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
                    case "identifier":
                        InsertIdentifier(element);
                        break;

                    default:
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

        /// <summary>
        /// Inserts the identifier.
        /// </summary>
        /// <param name="element">The element.</param>
        private void InsertIdentifier(XmlElement element)
        {
            // we're looking up a resource mapped value
            Identifier id = new(_pc, this.EPubFileMode);

            // replace the meta element's content with the templated value
            XmlElement parentElement = (XmlElement)element.ParentNode;
            parentElement.IsEmpty = true;

            if (string.IsNullOrEmpty(id.Value))
            {
                parentElement.SetAttribute("content", "none");
            }
            else
            {
                parentElement.SetAttribute(
                    "content",
                    "urn:" + id.Type + ":" + id.Value);
            }
        }

        /// <summary>
        /// Makes the navigation map.
        /// </summary>
        /// <param name="metadataDocument">The metadata document.</param>
        /// <param name="nsm">The namespace manager.</param>
        private void MakeNavMap(XmlDocument metadataDocument, XmlNamespaceManager nsm)
        {
            // go through the chapter list and add nav points for each
            XmlElement navMap = (XmlElement)metadataDocument.DocumentElement!.SelectSingleNode("//x:navMap", nsm);

            int i = 0;
            foreach (IChapter chapterX in outputContext.Chapters)
            {
                switch (chapterX.Key)
                {
                    case "item-chapter-cover":
                        // works for EPUB3; not MOBI
                        if (EPubFileMode == EPubFileMode.MOBI)
                        {
                            break;
                        }

                        AddNavPointChapter(navMap, chapterX, ++i);
                        break;

                    case "item-chapter":
                        if ((chapterX as Chapter).IncludeInToC)
                        {
                            AddNavPointChapter(navMap, chapterX, ++i);
                        }
                        break;

                    case "item-chapter-exhibits":
                    case "item-chapter-name-index":
                    case "item-chapter-surname-index":
                    case "item-chapter-sources":
                        if ((chapterX as ChapterOther).IncludeInToC)
                        {
                            AddNavPointChapter(navMap, chapterX, ++i);
                        }
                        break;

                    default:
                        AddNavPointChapter(navMap, chapterX, ++i);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the navigation point chapter.
        /// </summary>
        /// <param name="navMap">The nav map.</param>
        /// <param name="chapter">The chapter.</param>
        /// <param name="playOrder">The play order.</param>
        private static void AddNavPointChapter(
            XmlElement navMap,
            IChapter chapter,
            int playOrder)
        {
            AddNavPointChapter(
                navMap,
                playOrder,
                chapter.GetPlainTitle(),
                chapter.GetHRef());
        }

        /// <summary>
        /// Adds the navigation point chapter.
        /// </summary>
        /// <param name="navMap">The nav map.</param>
        /// <param name="playOrder">The play order.</param>
        /// <param name="title">The title.</param>
        /// <param name="href">The href ref value.</param>
        private static void AddNavPointChapter(
            XmlElement navMap,
            int playOrder,
            string title,
            string href)
        {
            // <navPoint id="navpoint-10" playOrder="5">
            //   <navLabel>
            //      <text>Opening</text>
            //   </navLabel>
            //   <content src="2.xhtml#opening"/>
            // </navPoint>

            XmlElement navPoint = (XmlElement)navMap.AppendChild(
                navMap.OwnerDocument.CreateElement("navPoint", kDefaultNamespace));

            navPoint.SetAttribute("id", "navpoint-" + playOrder);
            navPoint.SetAttribute("playOrder", playOrder.ToString());

            XmlElement navLabel = (XmlElement)navPoint.AppendChild(
                navMap.OwnerDocument.CreateElement("navLabel", kDefaultNamespace));

            XmlElement text = (XmlElement)navLabel.AppendChild(
                navMap.OwnerDocument.CreateElement("text", kDefaultNamespace));

            text.InnerText = title;

            XmlElement content = (XmlElement)navPoint.AppendChild(
                navMap.OwnerDocument.CreateElement("content", kDefaultNamespace));

            content.SetAttribute("src", href);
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
            worker.ReportProgress((int)System.Math.Truncate(progress += progressIncrement));
            if (worker.CancellationPending)
            {
                doWorkEventArgs.Cancel = true;
                return false;
            }

            return true;
        }
    }
}

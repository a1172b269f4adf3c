/*
 * Builds file names, file paths and hrefs for source pages, which hold SourcesPerPage sources each
 * and are named s plus the page number, with a .htm or .xhtml extension. The display switches and
 * page size are read once from the property file in the constructor. EmitSourceNumber writes a
 * bracketed source number that is linked to its page when sources are shown.
 */
using System.Diagnostics;
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite
{
    /// <summary>
    /// Represents a link to a source or citation.
    /// </summary>
    public sealed class SourceLink
    {
        /// <summary>
        /// Unlike the page URL, this format ends with the fragment #s plus the source ID, which
        /// points at that source within its page.
        /// </summary>
        private readonly string formatUrl;
        private readonly string formatPageUrl;
        private readonly string formatFilename;
        private readonly string formatPagePath;
        private readonly OutputContext _outputContext;
        private readonly string _sourcePagesFolderPath;
        private readonly bool _showCitations;
        private readonly bool _showSources;
        private readonly bool _showSourceNumber;
        private int _sourcesPerPage;

        public SourceLink(OutputContext outputContext, bool useXHtmlExtension)
        {
            if (useXHtmlExtension)
            {
                this.formatUrl = "../{0}/s{1}.xhtml#s{2}";
                this.formatPageUrl = "../{0}/s{1}.xhtml";
                this.formatFilename = "s{0}.xhtml";
                // File system path: output folder, a backslash, then the page file name.
                this.formatPagePath = "{0}\\s{1}.xhtml";
            }
            else
            {
                this.formatUrl = "../{0}/s{1}.htm#s{2}";
                this.formatPageUrl = "../{0}/s{1}.htm";
                this.formatFilename = "s{0}.htm";
                this.formatPagePath = "{0}\\s{1}.htm";
            }
            this._outputContext = outputContext;
            this._sourcePagesFolderPath = outputContext.PropertiesContext.Paths.OutputFolder(GedSitePaths.SourcePagesFolderName);
            this._showCitations = outputContext.File.GetValueBoolean("sources.show-citations", false);
            // Reads the ShowCitations property, so _showCitations must be assigned first; sources
            // show only when both settings are true.
            this._showSources = this.ShowCitations && outputContext.File.GetValueBoolean("sources.show-sources", false);
            this.SourcesPerPage = outputContext.File.GetValueInt("page-sizes.sources-per-page", false);
            this._showSourceNumber = outputContext.File.GetValueBoolean("sources.show-source-number", false);
        }

        public bool ShowCitations { [DebuggerStepThrough] get { return _showCitations; } }
        public bool ShowSources { [DebuggerStepThrough] get { return _showSources; } }
        public bool ShowSourceNumber { [DebuggerStepThrough] get { return _showSourceNumber; } }

        public int SourcesPerPage { [DebuggerStepThrough] get { return this._sourcesPerPage; } private set { this._sourcesPerPage = value; } }

        public string GetPagePathByPageNumber(int pageNumber)
        {
            return string.Format(this.formatPagePath, this._sourcePagesFolderPath, pageNumber.ToString());
        }
        public string GetHRef(int id)
        {
            int pageNumber = this.GetPageNumber(id);
            // Example: with 50 sources per page and .htm, ID 51 gives "../" plus the folder name
            // plus "/s2.htm#s51".
            return string.Format(this.formatUrl, GedSitePaths.SourcePagesFolderName, pageNumber.ToString(), id.ToString());
        }
        public string GetPageHRef(int pageNumber)
        {
            return string.Format(this.formatPageUrl, GedSitePaths.SourcePagesFolderName, pageNumber.ToString());
        }
        public string GetPageFilename(int pageNumber)
        {
            return string.Format(this.formatFilename, pageNumber.ToString());
        }
        /// <summary>
        /// IDs are treated as starting at 1; with 50 per page, IDs 1 to 50 map to page 1 and ID 51
        /// maps to page 2. A SourcesPerPage of zero throws DivideByZeroException.
        /// </summary>
        public int GetPageNumber(int id)
        {
            return 1 + (id - 1) / SourcesPerPage;
        }

        public void EmitSourceNumber(HtmlBuilder html, int sourceId)
        {
            // Writes nothing unless source numbers are enabled; otherwise the output is like
            // "[S12] ".
            if (!this.ShowSourceNumber)
                return;
            html.Append('[');
            // The link wraps only the "S" and the number, not the brackets. Whether to link, and
            // the href, come from the OutputContext's ShowSources and SourceLink rather than from
            // this instance.
            if (this._outputContext.ShowSources)
                html.TagOpen("a", HtmlUtility.GetAttribute("href", this._outputContext.SourceLink.GetHRef(sourceId)));
            html.Append('S');
            html.Append(sourceId.ToString());
            if (this._outputContext.ShowSources)
                html.TagClose();
            html.Append("] ");
        }
    }
}

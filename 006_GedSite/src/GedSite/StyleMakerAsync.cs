/*
 * Produces gs-site.css in the output styles folder as a progress-form task. Run opens a
 * FormProgress and hands it this task, and RunWorkerCompleted passes the result on through
 * WorkCompleted. Unless OnlyMakeStyles is set, DoWork first copies the input folder contents.
 * CreateSiteCssFile then concatenates, in a fixed order, the base library files, CSS from the
 * "css" property groups, the format file, the theme, rich text classes, user styles and final.css.
 * Under the CSS cascade a later rule of equal specificity wins, so sections further down override
 * earlier ones.
 */
using GedcomPublisher;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace GedSite
{
    internal sealed class StyleMakerAsync : IFormProgressTask, IDisposable
    {
        public event RunWorkerCompletedEventHandler WorkCompleted;

        private static readonly ILogger log = LogManager.GetLogger
        (MethodBase.GetCurrentMethod());

        private readonly Control owner;
        private readonly PropertiesContext _pc;
        private readonly CssPropertySet siteTheme;

        private FormProgress progressForm;
        private string stylesFolderPath;
        private GedSiteCss gedSiteCss;
        private bool _disposedValue;

        public string ProgressTitle { get; set; }

        public StyleMakerAsync(Control owner, PropertiesContext propertiesContext,
         CssPropertySet siteTheme)
        {
            this.owner = owner;
            _pc = propertiesContext;
            this.siteTheme = siteTheme;
            // New instances default to EPUB3 until the caller sets another mode.
            EPubFileMode = EPubFileMode.EPUB3;
        }

        public bool OnlyMakeStyles { get; internal set; }

        public EPubFileMode EPubFileMode { get; internal set; }

        public string RichTextClasses { get; internal set; }

        public object GetProgressForm => progressForm;

        public void Run()
        {
            progressForm = new FormProgress(owner, _pc.GetName("ui.button-cancel"))
            {
                Title = ApplicationInformation.ApplicationName + " " + ProgressTitle,
                Message = _pc.GetName("ui.making-css")
            };

            progressForm.ShowAndStart(this);
        }

        public void DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            stylesFolderPath = _pc.Paths.OutputFolder(GedSitePaths.StylesFolderName);
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(stylesFolderPath);

            if (!OnlyMakeStyles)
            {
                CopyInputFolderContent(worker, e);
            }

            CreateSiteCssFile(worker);
        }

        private void CreateSiteCssFile(BackgroundWorker worker)
        {
            // In styles-only mode the message set by Run is still showing. Otherwise the copy step
            // replaced it, so it is restored here.
            if (!OnlyMakeStyles)
            {
                progressForm.Message = _pc.GetName("ui.making-css");
            }

            // gedSiteCss is created per run, before any Compile call made by AddBaseStyles,
            // AddFormatCss or AddStyleFiles.
            StringBuilder sb = new StringBuilder(128000);
            gedSiteCss = new GedSiteCss(_pc);
            AddBaseStyles(sb);
            worker.ReportProgress(20);
            log.Info("Making system CSS");
            MakeSystemCss(sb);
            worker.ReportProgress(40);
            log.Info("Adding format CSS");
            AddFormatCss(sb);
            worker.ReportProgress(60);
            log.Info("Making Theme CSS");
            siteTheme.MakeCss(sb, gedSiteCss);
            worker.ReportProgress(80);

            if (!RichTextClasses.IsNullOrEmpty())
            {
                sb.AppendLine().AppendLine("/* RichText Classes */");
                sb.Append(RichTextClasses);
            }

            log.Info("Making User Styles");
            MakeUserStyles(sb);
            AddFinalStyles(sb);
            worker.ReportProgress(100);

            File.WriteAllText(Path.Combine(stylesFolderPath,
            	"gs-site.css"), sb.ToString());
        }

        private void AddFormatCss(StringBuilder sb)
        {
            // The file name is the format.format value plus ".css". If no such file exists, the
            // section is skipped.
            var formatStylesFile = _pc.File.GetValueString("format.format") + ".css";
            var filePath = Format.GetFormatFilePath(_pc, formatStylesFile);

            if (File.Exists(filePath))
            {
                var formatCss = File.ReadAllText(filePath);
                var compiled = gedSiteCss.Compile(formatCss, filePath);
                sb.AppendFormat("/* {0} */", formatStylesFile).AppendLine();
                sb.AppendLine(compiled);
            }
        }

        private void CopyInputFolderContent(BackgroundWorker worker, DoWorkEventArgs e)
        {
            progressForm.Message = _pc.GetName("ui.copying-input-folder-contents");
            UserContentCopierAsync copyUserContent = new UserContentCopierAsync(_pc);
            copyUserContent.DoWork(worker, e);
        }

        private void AddBaseStyles(StringBuilder sb)
        {
            var files = new[] { "base.css",
                "mobi.css", "epub.css" };

            AddStyleFiles(sb, files);
        }

        private void AddFinalStyles(StringBuilder sb)
        {
            var files = new[] { "final.css" };
            sb.AppendLine("/* Final styles */");
            AddStyleFiles(sb, files);
        }

        private void AddStyleFiles(StringBuilder sb, string[] files)
        {
            foreach (var file in files)
            {
                // base.css and final.css are always included. Files with "mobi" in the name are
                // skipped when the mode equals the enum's default value, and files with "epub" are
                // skipped when the mode is MOBI.
                if (!file.Contains("mobi") || EPubFileMode != default(EPubFileMode))
                {
                    if (!file.Contains("epub") || EPubFileMode != EPubFileMode.MOBI)
                    {
                        sb.AppendFormat("/* {0} */", file).AppendLine();
                        var libraryFilePath = Path.Combine(ApplicationInformation.RtPath.BaseDirectory,
                            "CSS", file);

                        // Library files are read from the CSS folder under the application base
                        // directory, and File.ReadAllText throws if one is absent.
                        var css = File.ReadAllText(libraryFilePath);
                        var compiled = gedSiteCss.Compile(css, file);
                        sb.AppendLine(compiled);
                    }
                }
            }
        }

        private void MakeSystemCss(StringBuilder sb)
        {
            IDictionaryMember<string, PropertyDefinitionGroup> groups = _pc.Definitions.Groups;
            GroupEmitCss GroupEmitCss = new GroupEmitCss(_pc.Paths.OutputFolder(GedSitePaths.StylesFolderName));

            // The header is written whenever any group exists, even if none of them has the class
            // "css".
            if (groups.Count > 0)
            {
                sb.AppendLine("/* System */");
            }

            foreach (KeyValuePair<string, PropertyDefinitionGroup> group in groups)
            {
                if (group.Value.Class == "css")
                {
                    GroupEmitCss.Emit(sb, group.Value, _pc);
                }
            }
        }

        private void MakeUserStyles(StringBuilder sb)
        {
            UserStylesMaker userStylesMaker = new UserStylesMaker(_pc);
            // When there is no user-styles element, the whole section and its header are left out.
            XmlElement userStyles = _pc.File.GetValueElement("user-styles");

            if (userStyles != null)
            {
                sb.AppendLine("/* User Styles */");
                userStylesMaker.EmitStyles(sb, userStyles);
            }
        }

        public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WorkCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Only the progress form is owned and disposed here. _disposedValue makes repeated calls
        /// harmless.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    progressForm?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

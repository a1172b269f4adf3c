/*
 * Downloads remote media referenced by database exhibits into the configured media folder when its
 * button is clicked. ClickAsync resets the counters and the log, collects distinct
 * RemoteId/RemoteType pairs from the exhibits, and drops those whose file already exists. It then
 * fetches the rest concurrently over one HttpClient and writes each one to disk. The parallel
 * tasks share the counters and a synchronized writer over one StringBuilder, so the counters are
 * updated through Interlocked. After a summary is appended, the whole log is written out and a
 * success or failure message is shown on the sending control's thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedSite
{
    /// <summary>
    /// Button handler to download remote media that is found in the database.
    /// </summary>
    public sealed class DownloadAncestryMediaHandler : IPropertyButtonHandler
    {
        private readonly PropertiesContext _pc;
        private readonly PropertyDefinitionButton _pdButton;
        /// <summary>
        /// Read once in the constructor, so later changes to the setting are not seen by this
        /// instance; every existence check and every write uses this folder.
        /// </summary>
        private readonly string _outputFolder;
        /// <summary>
        /// Per-click tallies reported by WriteSummary; _attempted, _downloaded and _failed are
        /// changed from concurrent download tasks.
        /// </summary>
        private int _candidates;
        private int _skipped;
        private int _attempted;
        private int _downloaded;
        private int _failed;
        /// <summary>
        /// Synchronized wrapper over _log, so lines written by parallel download tasks do not
        /// interleave within a write.
        /// </summary>
        private TextWriter _textWriter;
        private StringBuilder _log;

        private const string kUrlPrefix = "https://www.ancestry.com/api/media/retrieval/v2/image/namespaces/1093/media/";

        /// <summary>
        /// DownloadAncestryMediaHandler constructor
        /// </summary>
        /// <param name="propertiesContext">The Properties context for the associated form</param>
        /// <param name="pdButton">The button definition</param>
        public DownloadAncestryMediaHandler(PropertiesContext propertiesContext, PropertyDefinitionButton pdButton)
        {
            _pc = propertiesContext;
            _pdButton = pdButton;
            _outputFolder = _pc.File.GetValueString("exhibits.media-folder");
        }

        /// <summary>
        /// The button handler function for clicking the button.
        /// </summary>
        /// <param name="sender">The button that was clicked</param>
        public async Task ClickAsync(object sender)
        {
            // The counters and the log are rebuilt on every click, so a second run reports only
            // its own work.
            ResetCounts();
            _log = new StringBuilder();
            _log.AppendLine();
            _textWriter = GetTextWriter(_log);

            var candidates = GetCandidates();
            _candidates = candidates.Count;
            // Example: with candidates a.jpg and b.png where a.jpg is already in the folder, only
            // b.png is left and Skipped becomes 1.
            var remoteImagesToDownload = RemoveExistingFiles(candidates);
            if (remoteImagesToDownload.Count > 0) // we need to download at least something
            {
                await DownloadMultipleImagesAsync(remoteImagesToDownload);
            }

            WriteSummary();

            log.WriteLine(_log.ToString());
            if (sender is Control control)
            {
                // A single failed download is enough to select the failure message; the button's
                // name fills the format placeholder.
                string message = string.Format(_pc.GetName(_failed == 0 ? "ui.async-complete-success" : "ui.async-complete-failure"), _pdButton.Name);
                // Invoke runs the message display on the thread that owns the control.
                control.Invoke(new System.Action(() =>
                    Messenger.ShowMsg(Messenger.MessageSeverity.Domain, message)));
            }
        }

        private void ResetCounts()
        {
            _candidates = 0;
            _skipped = 0;
            _attempted = 0;
            _downloaded = 0;
            _failed = 0;
        }

        private static TextWriter GetTextWriter(StringBuilder sb)
        {
            return TextWriter.Synchronized(new StringWriter(sb));
        }

        /// <summary>
        /// Exhibits missing either attribute are ignored, and the HashSet collapses repeated pairs
        /// so the same media is fetched once.
        /// </summary>
        private static List<RemoteMedia> GetCandidates()
        {
            var exhibits = Database.GetAllExhibits();
            var candidates = new HashSet<RemoteMedia>();
            foreach (var exhibit in exhibits)
            {
                var remoteId = exhibit.GetAttribute("RemoteId");
                if (remoteId.IsNullOrEmpty())
                    continue;
                var remoteType = exhibit.GetAttribute("RemoteType");
                if (remoteType.IsNullOrEmpty())
                    continue;
                candidates.Add(new RemoteMedia(remoteId, remoteType));
            }
            return candidates.ToList();
        }

        private List<RemoteMedia> RemoveExistingFiles(IEnumerable<RemoteMedia> candidates)
        {
            return candidates.Where(remoteImage =>
            {
                // Path.GetFileName keeps only the last segment; for key x/y and type jpg the file
                // is y.jpg directly inside the media folder.
                string fileName = Path.GetFileName(remoteImage.Key + "." + remoteImage.Type);
                if (File.Exists(Path.Combine(_outputFolder, fileName)))
                {
                    _textWriter.WriteLine($"Skipping existing file {fileName}");
                    _skipped++;
                    return false;
                }
                return true;
            }).ToList();
        }

        private async Task DownloadMultipleImagesAsync(IEnumerable<RemoteMedia> media)
        {
            using var client = new HttpClient();
            // All downloads start at once. Exceptions are caught inside each task, so WhenAll
            // completes normally and failures show only in the counters and the log; the client is
            // disposed after every task finishes.
            await Task.WhenAll(GetTasks(client, media));
        }

        private List<Task> GetTasks(HttpClient client, IEnumerable<RemoteMedia> media)
        {
            return media.Select(async exhibit =>
            {
                // Counted before the request, so it includes both successes and failures.
                Interlocked.Increment(ref _attempted);
                var fileName = Path.GetFileName(exhibit.Key + "." + exhibit.Type);
                var filePath = Path.Combine(_outputFolder, fileName);
                try
                {
                    // An app setting named MediaUrlPrefix, when present, replaces the built-in
                    // prefix; the key is appended directly with no separator.
                    var imageUrl = (ConfigurationManager.AppSettings["MediaUrlPrefix"] ?? kUrlPrefix) + exhibit.Key;
                    byte[] imageData = await client.GetByteArrayAsync(imageUrl);
                    // An existing file with the same name is overwritten.
                    await File.WriteAllBytesAsync(filePath, imageData);
                    Interlocked.Increment(ref _downloaded);
                    _textWriter.WriteLine($"Downloaded {filePath}");
                }
                catch (HttpRequestException ex)
                {
                    Interlocked.Increment(ref _failed);
                    _textWriter.WriteLine($"Error downloading {fileName}: {ex.Message}");
                }
                catch (Exception ex)
                {
                    Interlocked.Increment(ref _failed);
                    _textWriter.WriteLine($"An unexpected error occurred while downloading {fileName}: {ex.Message}");
                }
            }).ToList();
        }

        private void WriteSummary()
        {
            _textWriter.WriteLine();
            _textWriter.WriteLine($"{"Candidates:",-11} {_candidates}");
            _textWriter.WriteLine($"{"Skipped:",-11} {_skipped}");
            _textWriter.WriteLine($"{"Attempted:",-11} {_attempted}");
            _textWriter.WriteLine($"{"Downloaded:",-11} {_downloaded}");
            _textWriter.WriteLine($"{"Failed:",-11} {_failed}");
        }

        /// <summary>
        /// GetHashCode uses only Key, while equality falls back to the default field-by-field
        /// struct comparison, so two entries with the same key but different types stay distinct in
        /// the HashSet.
        /// </summary>
        private readonly struct RemoteMedia
        {
            public RemoteMedia(string key, string type)
            {
                Key = key;
                Type = type;
            }
            public string Key { get; }
            public string Type { get; }

            public override int GetHashCode()
            {
                return Key.GetHashCode();
            }
        }

        private static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());
    }
}

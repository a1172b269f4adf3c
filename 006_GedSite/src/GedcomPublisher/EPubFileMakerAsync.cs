/*
 * Builds an EPUB archive from the book folder on a background worker and reports progress to a
 * cancellable dialog. Run creates the progress form and hands this object to it. The form's worker
 * then calls DoWork and, when finished, RunWorkerCompleted, which passes the result on through
 * WorkCompleted. DoWork writes the mimetype entry, then recursively adds the META-INF and OPS
 * trees, with each folder advancing a shared progress counter. EPubFileMode, set before Run,
 * decides the output file name and whether the cover page is left out.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace GedcomPublisher
{
   internal sealed class EPubFileMakerAsync : IFormProgressTask, IDisposable
   {
      private readonly System.Windows.Forms.Control _owner;
      private readonly PropertiesContext _pc;
      private readonly GedPubPaths _gedPubPaths;
      private readonly string _bookFolderPath;
      private readonly string _coverFilePath;

      /// <summary>
      /// Set to EPUB3 by the constructor. MOBI adds a "-mobi" suffix to the archive name and leaves
      /// the cover page out.
      /// </summary>
      public EPubFileMode EPubFileMode { get; set; }


      private FormProgress progressForm;
      /// <summary>
      /// Kept as a double so fractional increments add up before being truncated to a whole
      /// percent.
      /// </summary>
      private double progress;
      private double progressIncrement;
      /// <summary>
      /// Kept so UpdateProgress can flag cancellation on the event args from deep inside the
      /// recursive AddFolder calls.
      /// </summary>
      private DoWorkEventArgs doWorkEventArgs;
      private BackgroundWorker _worker;

      public event RunWorkerCompletedEventHandler WorkCompleted;


      public EPubFileMakerAsync(System.Windows.Forms.Control owner, PropertiesContext propertiesContext)
      {
         _owner = owner;
         _pc = propertiesContext;
         _gedPubPaths = propertiesContext.Paths as GedPubPaths;
         _bookFolderPath = _gedPubPaths.BookFolder();
         EPubFileMode = EPubFileMode.EPUB3;
         // ExcludeFile compares enumerated file paths with this exact string, so both must be
         // built the same way.
         _coverFilePath = Path.Combine(propertiesContext.Paths.OutputFolder(GedSite.GedSitePaths.UserPagesFolderName), "cover.xhtml");
      }

      #region IFormProgressTask Members

      public object GetProgressForm
      {
         get { return progressForm; }
      }

      public void Run()
      {
         progressForm =
             new FormProgress(_owner, _pc.GetName("ui.button-cancel"))
             {
                Title = ApplicationInformation.ApplicationName + " " + _pc.GetName("ui.make-site-progress-title"),
                AllowCancel = true
             };

         progressForm.ShowAndStart(this);
      }

      public void DoWork(object worker, DoWorkEventArgs e)
      {
         _worker = worker as BackgroundWorker;
         doWorkEventArgs = e;

         // Every folder in the book tree, including the book folder itself, is one step, so with 4
         // folders each step adds 25 percent.
         int iCount = CountFolders(_gedPubPaths.BookFolder());
         progress = 0;
         progressIncrement = 100.0 / iCount;
         _worker.ReportProgress(0);

         string epubFilePath = _gedPubPaths.BasePath + ".epub";
         if (EPubFileMode == EPubFileMode.MOBI)
         {
            epubFilePath = _gedPubPaths.BasePath + "-mobi.epub";
         }

         try
         {
            if (System.IO.File.Exists(epubFilePath))
               System.IO.File.Delete(epubFilePath);

            using (FileStream zipper = new FileStream(epubFilePath, FileMode.Create))
            {
               using (ZipArchive zip = new ZipArchive(zipper, ZipArchiveMode.Update))
               {
                  /*
                  http://idpf.org/epub/20/spec/OPFv2_2_1.zip/epub-ocf.html#sec-container-mime
                  http://www.idpf.org/doc_library/epub/OPF_2.0.1_draft.htm#Section1.4.1.6
                  All EPUB OCF compliant file-based Publications MUST have the 
                  first file in the .zip wrapper
                   be a file named mimetype and uncompressed */
                  zip.CreateEntryFromFile(Path.Combine(_bookFolderPath, "mimetype"), "mimetype", CompressionLevel.NoCompression);
                  // AddFolder returns false once cancellation is requested. Returning here leaves
                  // through the using blocks, which dispose the archive and the stream.
                  if (!AddFolder(zip, Path.Combine(_bookFolderPath, "META-INF"), "META-INF")) return;
                  if (!AddFolder(zip, Path.Combine(_bookFolderPath, "OPS"), "OPS")) return;
                  if (!UpdateProgress()) return;
               }
            }
         }
         catch (Exception exception)
         {
            // The original exception stays as the inner exception, and BackgroundWorker hands the
            // wrapped one to RunWorkerCompleted.
            throw new Exception(String.Format("Error creating '{0}'", epubFilePath), exception);
         }
      }

      /// <summary>
      /// Adds this folder's files first, then recurses into its subfolders, building entry names
      /// with forward slashes, so OPS\images\a.png becomes "OPS/images/a.png". The folder's own
      /// progress step is reported only after all its subfolders finish.
      /// </summary>
      private bool AddFolder(ZipArchive zip, string fullPath, string zipPath)
      {
         foreach (string file in Directory.EnumerateFiles(fullPath))
         {
            if (!ExcludeFile(file))
            {
               CompressionLevel compressionLevel = GetCompressionLevel(file);
               string filezipPath = zipPath + "/" + Path.GetFileName(file);
               zip.CreateEntryFromFile(file, filezipPath, compressionLevel);
            }
         }

         foreach (string folder in Directory.EnumerateDirectories(fullPath))
         {
            string folderZippPath = zipPath + "/" + Path.GetFileName(folder);
            if (!AddFolder(zip, folder, folderZippPath)) return false;
         }
         return UpdateProgress();
      }

      private bool ExcludeFile(string filePath)
      {
         // Applies only in MOBI mode, and only when the path matches the cover path exactly, with
         // case counted.
         if (EPubFileMode == EPubFileMode.MOBI && filePath.Equals(_coverFilePath)) return true;
         return false;
      }

      private static CompressionLevel GetCompressionLevel(string file)
      {
         string pix = Path.GetExtension(file);
         // The extension comparison is case-sensitive, so ".JPG" falls through to SmallestSize.
         if ((pix == ".jpg") || (pix == ".jpeg") || (pix == ".png") || (pix == ".gif"))
         {
            return CompressionLevel.NoCompression;
         }

         return CompressionLevel.Optimal;
      }

      private string GetZipPath(string file)
      {
         string filePath = file;
         int iLength = _bookFolderPath.Length + 1;
         int iChars = filePath.Length - iLength;
         return filePath.Substring(iLength, iChars).Replace('\\', '/');
      }

      private static int CountFolders(string folderPath)
      {
         int iCount = 0;
         foreach (string folder in Directory.EnumerateDirectories(folderPath))
         {
            iCount += CountFolders(folder);
         }
         // Adds one for the folder itself, so an empty leaf folder counts 1 and the result is
         // never zero.
         return ++iCount;
      }

      private bool UpdateProgress()
      {
         // The counter is increased first and then truncated, so three steps of 33.33 report 33,
         // 66 and 99.
         int percent = (int)Math.Truncate(progress += progressIncrement);
         _worker.ReportProgress(percent);
         // Cancellation is checked only here, once per folder, so a large folder finishes before
         // the request takes effect.
         if (_worker.CancellationPending)
         {
            doWorkEventArgs.Cancel = true;
            return false;
         }
         return true;
      }

      public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         if (WorkCompleted != null)
         {
            WorkCompleted(this, e);
         }
      }

      #endregion

      #region IDisposable Members

      private bool _disposedValue;

      /// <summary>
      /// Disposes the progress form only on the explicit Dispose path. The flag makes repeated
      /// calls do nothing.
      /// </summary>
      private void Dispose(bool disposing)
      {
         if (!this._disposedValue)
         {
            if (disposing)
            {
               if (progressForm != null) progressForm.Dispose();
            }
            _disposedValue = true;
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      #endregion
   }
}

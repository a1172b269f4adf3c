/*
 * Loads a GEDCOM file and converts its records on a BackgroundWorker shown through a progress
 * form. Run, on the GUI thread, creates the form and starts it with this object as its task.
 * DoWork then loads the file and converts the records, in that order, and keeps the RtClasses.
 * Progress events from both stages are forwarded to the worker, and completion is raised as
 * WorkCompleted. DoWork depends on Run having created the form, since both stages set its message.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using CalnoVia.Genealogy;
using CalnoVia.GEDCOM;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Windows;
using Timer = CalnoVia.Utility.Timer;

using GedSite.Variables;

namespace GedSite;

/// <summary>Load and convert GEDCOM Asynchronously with dialog.</summary>
/// <remarks>The convert is done asynchronously, but the FormProgress displays
/// fake progress, so the whole thing feels synchronous.  In the long run, we
/// need to make Converter asynchronous, too.</remarks>
internal sealed class GedcomLoaderAsync : IFormProgressTask, IDisposable
	{
		/// <summary>
		/// The zeros pad to at least three digits: 7 gives "007" and 12345 gives "12,345" under the
		/// invariant culture.
		/// </summary>
		private const string kCountNumberFormat = "#,000";
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
		private readonly Control _owner;
		private readonly string _filePath;
		private readonly PropertiesContext _pc;
		private GedDocument? _gedDocument;
		private BackgroundWorker? _worker;
		public event RunWorkerCompletedEventHandler? WorkCompleted;
		private FormProgress? _progressForm;
		private bool _disposedValue;
		/// <summary>
		/// Kept so ConvertRecords can log the combined load and convert time.
		/// </summary>
		private long _loadMilliSeconds;

		public GedcomLoaderAsync(Control owner, string filePath, GedDocument gedDocument, PropertiesContext propertiesContext)
		{
			_owner = owner;
			_filePath = filePath;
			_gedDocument = gedDocument;
			_pc = propertiesContext;
		}

		public object GetProgressForm => _progressForm!;

		public GedFile? GedFile { get; private set; }

		public RtClasses? RtClasses { get; private set; }

		/// <summary>Run background worker task.  Called in GUI thread.</summary>
		public void Run()
		{
			log.Debug("Running {0}", nameof(GedcomLoaderAsync));
			_progressForm = new FormProgress(_owner, _pc.GetName("ui.button-cancel"))
			{
				Title = ApplicationInformation.ApplicationName + ' ' + _pc.GetName("ui.load-data-file-progress-title")
			};
			_progressForm.ShowAndStart(this);
		}

		/// <summary>This run in background thread.</summary>
		public void DoWork(object? sender, DoWorkEventArgs e)
		{
			MemoryUsage memoryUsage = new();

			// ProgressChanged reports through this worker, so it must be set before either stage
			// subscribes.
			_worker = sender as BackgroundWorker;
			LoadGedcomFile();
			ConvertRecords();

			// RtClasses is read before the document reference is dropped. It is null when the
			// document has no note text converter.
			RtClasses = _gedDocument!.NoteTextConverter?.RtClasses;
			_gedDocument = null;

			memoryUsage.Log();
		}

		/// <summary>Load the *.ged file.  Called in worker thread.</summary>
		private void LoadGedcomFile()
		{
			// update message
			_progressForm!.Message = String.Format(_pc.GetName("ui.database-loading"), _filePath);

			Timer timer = new();
			timer.Start("GEDCOM Load: {{0}}ms");
			// Create GedFile
#pragma warning disable CA2000 // Dispose objects before losing scope
			GedFile = new GedFile(_gedDocument!);
#pragma warning restore CA2000
			// Subscribed before Load so progress during the disk read reaches the worker.
			GedFile.ProgressChanged += ProgressChanged;

			// Load *.ged file from disk (reason for the fake progress bar)
			GedFile.Load(_filePath, _gedDocument!.FileEncoding, 65536);
			timer.Stop(false);
			log.Info(timer.Message);
			_loadMilliSeconds = timer.ElapsedMilliseconds;
			log.Info("RootElement has {0} children", _gedDocument.Children!.Count.ToString(kCountNumberFormat,
				CultureInfo.InvariantCulture));
		}

		private void ConvertRecords()
		{
			// update message
			_progressForm!.Message = String.Format(_pc.GetName("ui.database-converting"), _filePath);

			// convert records into records.xml
			Timer timer = new();
			timer.Start("Convert Records: {{0}}ms");
			ConvertFromGedcom cfg = new ConvertFromGedcom(_gedDocument!, _pc);
			cfg.ProgressChanged += this.ProgressChanged;
			// The parser and dispatcher depend on the source application and are null for any
			// application other than the two named.
			cfg.ConvertRecords(ApplicationInformation.RtPath, GetSourceParser(), GetSourceDispatcher());

			timer.Stop(false);
			log.Info(timer.Message);
			log.Info("Total GEDCOM load: " + (timer.ElapsedMilliseconds + _loadMilliSeconds).ToString(kCountNumberFormat,
				CultureInfo.InvariantCulture) + "ms");
		}

		private Parser? GetSourceParser()
		{
			// Only the exact strings "Family Historian" and "RootsMagic" get a parser. Any other
			// value yields null.
			Parser? parser = (_gedDocument!.SourceApplication) switch
			{
				"Family Historian" or "RootsMagic" =>
					ParserFactory.GetParser(_pc.File, ParserContext.Source, _gedDocument.SourceApplication),
				_ => null,
			};
			return parser;
		}
		private IVariableDispatcher? GetSourceDispatcher()
		{
			IVariableDispatcher? dispatcher = _gedDocument!.SourceApplication switch
												{
													"Family Historian" =>
														new CalnoVia.FamilyHistorian.SourceDispatcher(
															OutputContext.GetDateFormatterContext(_pc)),
													"RootsMagic" =>
														new CalnoVia.RootsMagic.SourceDispatcher(
															OutputContext.GetDateFormatterContext(_pc)),
													_ => null,
												};
			// HTML pair handlers are added only to a dispatcher that was created.
			if (dispatcher is not null)
			{
				HtmlPairHandler.RegisterHandlers(dispatcher);
			}
			return dispatcher;
		}

		private void ProgressChanged(object? sender, ProgressChangedEventArgs e)
		{
			// Only the percentage is passed on; the sender and user state are not forwarded.
			_worker!.ReportProgress(e.ProgressPercentage);
		}

		public void RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
		{
			WorkCompleted?.Invoke(this, e);
		}

		private void Dispose(bool disposing)
		{
			// This guard makes repeated Dispose calls do nothing. Only the progress form is
			// released.
			if (!_disposedValue)
			{
				if (disposing)
				{
					_progressForm?.Dispose();
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}

/*
 * Loads and converts a TMG project on a BackgroundWorker while a progress form is shown. Run
 * creates the form and passes this object to ShowAndStart. DoWork casts its sender to
 * BackgroundWorker, builds the Project, forwards the project's progress events to the worker, then
 * loads the tables and converts them. RunWorkerCompleted publishes the attribute names only when
 * no error occurred, and then always raises WorkCompleted. PrinterCodes is read when DoWork
 * constructs the Project, so it has to be assigned before Run.
 */
using CalnoVia.TMG;
using CalnoVia.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GedSite
{
	/// <summary>
	/// Coordinate loading a TMG project in the background.
	/// </summary>
	internal sealed class TmgLoaderAsync : IFormProgressTask, IDisposable
	{
		private readonly Control _owner;
		private readonly CalnoVia.Properties.PropertiesContext _pc;
		private readonly string _filePath;
		private readonly int _dsid;
		private readonly string sentenceLanguage;
		private readonly string siteLanguage;

		private CalnoVia.Windows.FormProgress _progressForm;
		private BackgroundWorker worker;

		/// <summary>Create a TmgLoaderAsync coordinating object.</summary>
		/// <param name="owner">Forms owner</param>
		/// <param name="filePath">Path to the file to load</param>
		/// <param name="dsid">Data Source ID</param>
		/// <param name="propertiesContext">Properties Context</param>
		public TmgLoaderAsync(Control owner, string filePath, int dsid, CalnoVia.Properties.PropertiesContext propertiesContext)
		{
			_owner = owner;
			_filePath = filePath;
			_dsid = dsid;
			_pc = propertiesContext;
			// Both languages are read once here and passed to the Project constructor in DoWork.
			siteLanguage = propertiesContext.File.GetValueString("language.site-language");
			sentenceLanguage = propertiesContext.File.GetValueString("language.sentence-language");
		}

		public event RunWorkerCompletedEventHandler WorkCompleted;

		/// <summary>
		/// Exposes the progress form, typed as object.
		/// </summary>
		public object GetProgressForm => _progressForm;
		public Project TmgProject { get; private set; }
        public IPrinterCodes PrinterCodes {
            get; set;
        }
        public void Run()
		{
			log.Debug("Running {0}", nameof(TmgLoaderAsync));
			_progressForm = new CalnoVia.Windows.FormProgress(_owner, _pc.GetName("ui.button-cancel"))
			{
				Title = ApplicationInformation.ApplicationName + " " + _pc.GetName("ui.load-data-file-progress-title")
			};
			_progressForm.ShowAndStart(this);
		}

		public void DoWork(object sender, DoWorkEventArgs e)
		{
			var memoryUsage = new MemoryUsage();
			// The worker must be stored before the ProgressChanged subscription below, because
			// ProgressChanged reports through it.
			worker = sender as BackgroundWorker;
			var dateFormatterContext = OutputContext.GetDateFormatterContext(_pc);
			TmgProject = new Project(_filePath, _dsid, siteLanguage, sentenceLanguage, PrinterCodes, _pc, dateFormatterContext);
			// The source dispatcher is configured before LoadTables and Convert, so these settings
			// are in place for the whole load.
			TmgProject.SourceDispatcher.UnknownFormat = _pc.GetStringsValue("strings-tmg.unknown-format");
			TmgProject.SourceDispatcher.RegisterHandler("STOP", typeof(CalnoVia.VariableFormatter.ConditionalPeriodHandlerHtml));
            // Progress percentages from the project are relayed unchanged to the worker's
            // ReportProgress.
            TmgProject.ProgressChanged += ProgressChanged;
			_progressForm.Message = string.Format(_pc.GetName("ui.database-loading"), _filePath);
			TmgProject.LoadTables(true);
			// The message changes between the two phases, so the form shows loading first and
			// converting second, each with the file path.
			_progressForm.Message = string.Format(_pc.GetName("ui.database-converting"), _filePath);
			TmgProject.Convert();
            // The MemoryUsage object is created before any loading and logged after Convert, so it
            // spans the whole load and conversion.
            memoryUsage.Log();
        }
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			worker.ReportProgress(e.ProgressPercentage);
		}

		public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// After a failed DoWork, TmgProject may be null or only partly built, so the attribute
			// names are skipped. WorkCompleted still receives the same event args.
			if (e.Error == null)
			{
				SetAttributeNames();
			}
			WorkCompleted?.Invoke(this, e);
		}

		/// <summary>Supplement predefined attribute names with attribute names defined in the project.</summary>
		/// <remarks>Requires that people have been imported.</remarks>
		private void SetAttributeNames()
		{
			var attributeList = new List<CalnoVia.Properties.IPropertySourceListItem>();
			// Attribute names are taken from the first person only, with each key used as both
			// arguments of the list item. With no people, an empty list is still registered under
			// "attributes".
			CalnoVia.Genealogy.Person firstPerson = TmgProject.PersonConverter.People.FirstOrDefault();
			if (firstPerson != null)
			{
				foreach (KeyValuePair<string, string> kvPair in firstPerson.Attributes)
				{
					attributeList.Add(new CalnoVia.Properties.PropertySourceListItem(kvPair.Key, kvPair.Key));
				}
			}
			_pc.AddDataList("attributes", attributeList);
		}

		#region IDisposable Support

		private bool _disposedValue; // To detect redundant calls

		/// <summary>
		/// Only the progress form is disposed. The flag makes every call after the first a no-op.
		/// </summary>
		private void Dispose(bool disposing)
		{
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
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}

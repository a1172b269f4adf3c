using System.ComponentModel;
using System.Reflection;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace CalnoVia.TMG;

/// <summary>
/// A TMG project (.PJC): its FoxPro tables read (<see cref="LoadTables"/>) and converted into the
/// genealogy model (<see cref="Convert"/>) for one data set. The program then takes the people,
/// sources, repositories and tag types into <see cref="Database"/> and calls <see cref="Loaded"/>.
/// </summary>
public class Project
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private readonly int _dsid;
	private readonly IPrinterCodes? _printerCodes;
	private TmgTables _tables;

	public Project(string filePath, int dsid, string siteLanguage, string sentenceLanguage, IPrinterCodes printerCodes,
		PropertiesContext propertiesContext, DateFormatterContext dateFormatterContext)
	{
		_tables = new TmgTables(filePath);
		_dsid = dsid;
		_printerCodes = printerCodes;
		SourceDispatcher.SetAppContext(dateFormatterContext);
		SourceDispatcher.RegisterHandlers();
		SourceDispatcher.TextHandler = TextHandlerForSources;
	}

	public event ProgressChangedEventHandler? ProgressChanged;

	/// <summary>The project's path without the extension (the tables' common beginning).</summary>
	public string BasePath => _tables.BasePath;

	/// <summary>The dispatcher of the source templates.</summary>
	public TmgDispatcher SourceDispatcher { get; } = new TmgDispatcher();

	/// <summary>The handler of the text of sources; the book maker sets its dispatcher.</summary>
	public TextHandlerForSources TextHandlerForSources { get; } = new TextHandlerForSources();

	public PersonConverter PersonConverter { get; } = new PersonConverter();

	public SourceConverter SourceConverter { get; } = new SourceConverter();

	public RepositoryConverter RepositoryConverter { get; } = new RepositoryConverter();

	public GenTagTypes TagTypes => PersonConverter.TagTypes;

	/// <summary>Reads the tables of the project.</summary>
	/// <param name="reportProgress">Whether to raise <see cref="ProgressChanged"/> (the first half of the load).</param>
	public void LoadTables(bool reportProgress)
	{
		log.Info("Reading TMG tables {0}*.dbf, data set {1}", BasePath, _dsid);
		_tables.Load(_dsid, reportProgress ? percent => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent / 2, null)) : null);
	}

	/// <summary>Converts the tables into repositories, sources, people, families, places and tag types.</summary>
	public void Convert()
	{
		if (_printerCodes != null)
		{
			foreach (TmgEventRow row in _tables.Events)
			{
				row.Memo = _printerCodes.Replace(row.Memo);
			}
			foreach (TmgSourceRow row in _tables.Sources)
			{
				row.SourceText = _printerCodes.Replace(row.SourceText);
			}
		}
		RepositoryConverter.Convert(_tables);
		ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(60, null));
		SourceConverter.Convert(_tables, RepositoryConverter.Repositories);
		ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(70, null));
		PersonConverter.Convert(_tables, SourceConverter.Sources);
		ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(100, null));
		log.Info("Converted {0} people, {1} families, {2} sources", PersonConverter.People.Count, PersonConverter.Families.Count, SourceConverter.Sources.Count);
	}

	/// <summary>Called when the program has taken the data: adds the families and places to <see cref="Database"/>.</summary>
	/// <param name="keepTables">Whether to keep the rows read from the tables; false frees them.</param>
	public void Loaded(bool keepTables)
	{
		Database.Families = PersonConverter.Families;
		Database.Places = PersonConverter.Places;
		if (!keepTables)
		{
			_tables = new TmgTables(_tables.BasePath + ".PJC");
		}
	}

	/// <summary>The data sets of the project (table _D).</summary>
	public static RecordList<TmgDatasetsRow> GetDatasets(string filePath)
	{
		var datasets = new RecordList<TmgDatasetsRow>();
		var tables = new TmgTables(filePath);
		foreach (TmgDatasetsRow row in TmgTables.ReadTable<TmgDatasetsRow>(tables.TablePath("_D")))
		{
			datasets.Add(row);
		}
		return datasets;
	}

	/// <summary>Sentence language codes that TMG projects add to the site's languages (code, name); none so far.</summary>
	public static IEnumerable<KeyValuePair<string, string>> GetCustomSentenceCodes()
	{
		return Array.Empty<KeyValuePair<string, string>>();
	}
}

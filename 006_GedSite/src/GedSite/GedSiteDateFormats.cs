/*
 * Reads a date format and a lifespan format for each of six page sections from the properties file
 * when the object is constructed. Each lifespan format is built from the date format of the same
 * section plus the two date-format-information objects. Values are looked up by key under the
 * context's parent element. A format string that fails to parse is logged with its key and text,
 * and the GenFormatException is then rethrown, so one bad key stops construction. The public
 * overloads take an explicit parent element, so callers can read formats from another element.
 */
using System.Reflection;
using System.Xml;

using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace GedSite;

/// <summary>This class contains and manages the properties for defining the date and lifespan formats.
/// The properties are name, value pairs in published.xml\CONFIG.  The values are formatting strings that
/// looks something like "Yyyyy fmDmm fmDd" for dates, or "fdYFkh fdYT fmAb fmB1b7" for lifespans.</summary>
internal sealed class GedSiteDateFormats
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	/// <summary>
	/// {0} receives the property key, {1} the raw format text and {2} the parser's message, e.g.
	/// Error in dates.chart-date-format format "..." followed by the message.
	/// </summary>
	private const string kFormatError = "Error in {0} format \"{1}\": {2}";

	public GenDateFormat SubjectDate { get; set; }
	public GenLifespanFormat SubjectLifespan { get; set; }

	public GenDateFormat FamilySectionDate { get; private set; }
	public GenLifespanFormat FamilySectionLifespan { get; private set; }

	public GenDateFormat PersonEntryDate { get; set; }
	public GenLifespanFormat PersonEntryLifespan { get; set; }

	public GenDateFormat CardsPanelDate { get; }
	public GenLifespanFormat CardsPanelLifespan { get; }

	public GenDateFormat NameIndexDate { get; set; }
	public GenLifespanFormat NameIndexLifespan { get; set; }

	public GenDateFormat ChartDate { get; set; }
	public GenLifespanFormat ChartLifespan { get; set; }

	public GedSiteDateFormats(PropertiesContext propertiesContext, IGenDateFormatInformation dfi1, IGenDateFormatInformation dfi2)
	{
		// Each date format is read before its lifespan format because the lifespan constructor
		// takes the finished date format.
		SubjectDate = GetDateFormat(propertiesContext, "dates.subject-date-format");
		SubjectLifespan = GetLifespanFormat(propertiesContext, SubjectDate, dfi1, dfi2, "dates.subject-lifespan-format");

		FamilySectionDate = GetDateFormat(propertiesContext, "dates.family-section-date-format");
		FamilySectionLifespan = GetLifespanFormat(propertiesContext, FamilySectionDate, dfi1, dfi2, "dates.family-section-lifespan-format");

		PersonEntryDate = GetDateFormat(propertiesContext, "dates.person-entry-date-format");
		PersonEntryLifespan = GetLifespanFormat(propertiesContext, PersonEntryDate, dfi1, dfi2, "dates.person-entry-lifespan-format");

		CardsPanelDate = GetDateFormat(propertiesContext, "dates.cards-panel-date-format");
		CardsPanelLifespan = GetLifespanFormat(propertiesContext, CardsPanelDate, dfi1, dfi2, "dates.cards-panel-lifespan-format");

		NameIndexDate = GetDateFormat(propertiesContext, "dates.name-index-date-format");
		NameIndexLifespan = GetLifespanFormat(propertiesContext, NameIndexDate, dfi1, dfi2, "dates.name-index-lifespan-format");

		ChartDate = GetDateFormat(propertiesContext, "dates.chart-date-format");
		ChartLifespan = GetLifespanFormat(propertiesContext, ChartDate, dfi1, dfi2, "dates.chart-lifespan-format");
	}

	private GenLifespanFormat GetLifespanFormat(PropertiesContext propertiesContext, GenDateFormat dateFormat,
		IGenDateFormatInformation dfi1, IGenDateFormatInformation dfi2, string key)
	{
		return GetLifespanFormat(propertiesContext, dateFormat, dfi1, dfi2, propertiesContext.ParentElement, key);
	}
	public GenLifespanFormat GetLifespanFormat(PropertiesContext propertiesContext, GenDateFormat dateFormat,
		IGenDateFormatInformation dfi1, IGenDateFormatInformation dfi2, XmlElement parentElement, string key)
	{
		// The raw format string is read first, so the catch block can include it in the log line.
		string format = propertiesContext.File.GetValueString(parentElement, key);
		try
		{
			return new GenLifespanFormat(dateFormat, dfi1, dfi2, format);
		}
		catch (GenFormatException e)
		{
			log.Error(string.Format(kFormatError, key, format, e.Message));
			// Rethrowing keeps the original exception and stack trace for the caller after
			// logging.
			throw;
		}
	}
	private GenDateFormat GetDateFormat(PropertiesContext propertiesContext, string key)
	{
		return GetDateFormat(propertiesContext, propertiesContext.ParentElement, key);
	}
	/// <summary>
	/// Static because it uses only its arguments and the shared logger, unlike the lifespan reader.
	/// </summary>
	public static GenDateFormat GetDateFormat(PropertiesContext pc, XmlElement parentElement, string key)
	{
		string format = pc.File.GetValueString(parentElement, key);
		try
		{
			return new GenDateFormat(format);
		}
		catch (GenFormatException e)
		{
			log.Error(string.Format(kFormatError, key, format, e.Message));
			throw;
		}
	}
}

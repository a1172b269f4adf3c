using System.IO;
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>
/// The FoxPro tables of a TMG project: beside "Name__.PJC" lie "Name_$.dbf" (people), "_N"
/// (names), "_G" (events), "_E" (witnesses), "_F" (parent/child), "_P" (places), "_T" (tag types),
/// "_M" (master sources), "_S" (citations), "_R" (repositories), "_W" (source/repository links),
/// "_C" (person flags) and "_D" (data sets): "Name_N.dbf" and so on.
/// </summary>
public class TmgTables
{
	public TmgTables(string projectPath)
	{
		BasePath = Path.Combine(Path.GetDirectoryName(projectPath) ?? string.Empty, Path.GetFileNameWithoutExtension(projectPath));
	}

	/// <summary>The project's path without its extension; each table's path is this less its last "_", with the table's letter added in lower case, as TMG names them.</summary>
	public string BasePath { get; }

	public List<TmgFlagRow> Flags { get; private set; } = new List<TmgFlagRow>();
	public List<TmgPersonRow> People { get; private set; } = new List<TmgPersonRow>();
	public List<TmgNameRow> Names { get; private set; } = new List<TmgNameRow>();
	public List<TmgEventRow> Events { get; private set; } = new List<TmgEventRow>();
	public List<TmgWitnessRow> Witnesses { get; private set; } = new List<TmgWitnessRow>();
	public List<TmgRelationshipRow> Relationships { get; private set; } = new List<TmgRelationshipRow>();
	public List<TmgPlaceRow> Places { get; private set; } = new List<TmgPlaceRow>();
	public List<TmgTagTypeRow> TagTypes { get; private set; } = new List<TmgTagTypeRow>();
	public List<TmgSourceRow> Sources { get; private set; } = new List<TmgSourceRow>();
	public List<TmgCitationRow> Citations { get; private set; } = new List<TmgCitationRow>();
	public List<TmgRepositoryRow> Repositories { get; private set; } = new List<TmgRepositoryRow>();
	public List<TmgRepositoryLinkRow> RepositoryLinks { get; private set; } = new List<TmgRepositoryLinkRow>();

	public string TablePath(string letter) => BasePath[..^1] + letter.TrimStart('_').ToLowerInvariant() + ".dbf";

	/// <summary>Reads the tables; the people are those of the data set (all when <paramref name="dsid"/> is 0).</summary>
	/// <param name="progress">Called with the percentage done after each table.</param>
	public void Load(int dsid, Action<int>? progress)
	{
		Flags = Read<TmgFlagRow>("_C").Where(f => dsid == 0 || f.DSID == dsid || f.DSID == 0).ToList();
		// The flags' columns are read with the people, each under the flag's name.
		var flagColumns = Flags.Select((f, i) => new ClassColumn(f.Field, TmgPersonRow.FirstFlagIndex + i, f.Name, false));
		People = ReadTable<TmgPersonRow>(TablePath("$"), flagColumns).Where(p => dsid == 0 || p.DSID == dsid).ToList();
		progress?.Invoke(10);
		Names = Read<TmgNameRow>("_N");
		Events = Read<TmgEventRow>("_G");
		progress?.Invoke(40);
		Witnesses = Read<TmgWitnessRow>("_E");
		Relationships = Read<TmgRelationshipRow>("_F");
		Places = Read<TmgPlaceRow>("_P");
		progress?.Invoke(70);
		TagTypes = Read<TmgTagTypeRow>("_T");
		Sources = Read<TmgSourceRow>("_M");
		Citations = Read<TmgCitationRow>("_S");
		Repositories = Read<TmgRepositoryRow>("_R");
		RepositoryLinks = Read<TmgRepositoryLinkRow>("_W");
		progress?.Invoke(100);
	}

	public List<T> Read<T>(string letter) where T : TmgRow, new() => ReadTable<T>(TablePath(letter));

	/// <summary>Reads the rows of a table that are not deleted.</summary>
	public static List<T> ReadTable<T>(string path, IEnumerable<ClassColumn>? extraColumns = null) where T : TmgRow, new()
	{
		var rows = new List<T>();
		using XBaseTable table = new XBaseTable(path);
		var record = new XBaseRecordFromClass<T>(table, extraColumns) { SkipDeleted = true };
		while (table.Read(record))
		{
			rows.Add(record.Record!);
		}
		return rows;
	}
}

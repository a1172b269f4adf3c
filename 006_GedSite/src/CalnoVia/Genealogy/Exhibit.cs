namespace CalnoVia.Genealogy;

/// <summary>
/// An exhibit (multimedia item): a file (image, document, audio, video), a web address, or text
/// kept in the data, attached to one or more records (its referers).
/// </summary>
public class Exhibit : IHasID, IComparable<Exhibit>
{
	private static readonly string[] WebImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".svg", ".webp", ".bmp" };

	public Exhibit(int id, ExhibitType exhibitType)
	{
		ID = id;
		ExhibitType = exhibitType;
	}

	public int ID { get; }

	public ExhibitType ExhibitType { get; set; }

	public string Title { get; set; } = string.Empty;

	/// <summary>The short title (the title when not set).</summary>
	public string ShortTitle
	{
		get => string.IsNullOrEmpty(_shortTitle) ? Title : _shortTitle;
		set => _shortTitle = value;
	}
	private string _shortTitle = string.Empty;

	/// <summary>The path of the file as written in the data.</summary>
	public string RawFilePath { get; set; } = string.Empty;

	/// <summary>The path of the file used for output (the raw path unless replaced, e.g. by a cropped copy).</summary>
	public string FilePath
	{
		get => _filePath ?? RawFilePath;
		set => _filePath = value;
	}
	private string? _filePath;

	public string FileName => string.IsNullOrEmpty(FilePath) ? string.Empty : Path.GetFileName(FilePath.Replace('\\', '/'));

	/// <summary>The web address of a web exhibit.</summary>
	public string Url { get; set; } = string.Empty;

	/// <summary>The description, or the text of a text exhibit.</summary>
	public string Note { get; set; } = string.Empty;

	/// <summary>Whether the exhibit is a file outside the data (not text kept in the data).</summary>
	public bool IsExternal => !string.IsNullOrEmpty(RawFilePath);

	/// <summary>Whether the exhibit is the primary one of its referer (e.g. a person's portrait).</summary>
	public bool IsPrimary { get; set; }

	/// <summary>Where the data asks for the exhibit to be shown; Unknown leaves it to the options.</summary>
	public ExhibitPage ExhibitPage { get; set; }

	/// <summary>The order of the exhibit among those of a referer.</summary>
	public int Sequence { get; set; }

	/// <summary>Other values the data keeps with the exhibit (e.g. RemoteId, RemoteType of an online media item).</summary>
	public NamedParts Attributes { get; } = new NamedParts();

	public string GetAttribute(string name) => Attributes[name];

	/// <summary>The records the exhibit is attached to.</summary>
	public List<IHasExhibits> Referers { get; } = new List<IHasExhibits>();

	/// <summary>
	/// Gets the type the web output treats the exhibit as: an image file in a format browsers
	/// cannot show is a document.
	/// </summary>
	public static ExhibitType GetAdjustedWebType(Exhibit exhibit)
	{
		if (exhibit.ExhibitType == ExhibitType.Image && exhibit.IsExternal
			&& !WebImageExtensions.Contains(Path.GetExtension(exhibit.FilePath.Replace('\\', '/')), StringComparer.OrdinalIgnoreCase))
		{
			return ExhibitType.Document;
		}
		return exhibit.ExhibitType;
	}

	public Exhibit ShallowCopy() => (Exhibit)MemberwiseClone();

	/// <summary>Orders primary exhibits first, then by sequence, then by ID.</summary>
	public int CompareTo(Exhibit other)
	{
		if (other == null)
		{
			return 1;
		}
		int result = other.IsPrimary.CompareTo(IsPrimary);
		if (result == 0)
		{
			result = Sequence.CompareTo(other.Sequence);
		}
		return result != 0 ? result : ID.CompareTo(other.ID);
	}

	public override string ToString() => "Exhibit " + ID + " " + (IsExternal ? RawFilePath : Title);
}

using CalnoVia.Genealogy;

namespace GedSite;

/// <summary>
/// Person subject format.
/// </summary>
public sealed class FormatDataPersonSubject : FormatDataPerson
{
	#region Fields (1) 

	private bool _pageBreak;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataPersonSubject" /> class.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <param name="name">The name.</param>
	/// <param name="lifespan">The lifespan.</param>
	public FormatDataPersonSubject(Person person, string name, string lifespan)
		: base(person, name, lifespan, true, false)
	{
		RecordType = FormatDataRecordType.PersonSubject;
		PageBreak = false;
	}

	#endregion Constructors 

	#region Properties (1) 

	/// <summary>
	/// Gets or sets a value indicating whether page break is required.
	/// </summary>
	/// <value><c>true</c> if a page break is required; otherwise, <c>false</c>.</value>
	public bool PageBreak
	{
		get { return _pageBreak; }
		set { _pageBreak = value; }
	}

	#endregion Properties 
}

using CalnoVia.Genealogy;
using CalnoVia.Text;
using System.Collections.Generic;

namespace GedSite;

public sealed class FormatDataCitationReference : IFormatData
{
	#region Methods (2) 

	/// <summary>
	/// Gets a list of citation references from a citations collection
	/// </summary>
	/// <param name="outputContext">The output context.</param>
	/// <param name="subject">The subject.</param>
	/// <param name="citations">The Citations</param>
	/// <returns></returns>
	public static List<FormatDataCitationReference> GetCitationReferences(OutputContext outputContext, PersonEntrySubject subject, Citations citations)
	{
		var formats = new List<FormatDataCitationReference>();
		if (!outputContext.ShowCitations)
		{
			return formats;
		}
		foreach (Citation citation in citations)
		{
			if (citation.Parts["@LCIT"].IsNullOrEmpty())
			{
				int number = PersonEntryCitation.Add(outputContext, subject, citation);
				if (number >= 0)
				{
					formats.Add(new FormatDataCitationReference(number));
				}
			}
		}
		return formats;
	}

	/// <summary>
	/// Gets a citation reference from text, such as a custom citation.
	/// </summary>
	/// <param name="outputContext">The output context.</param>
	/// <param name="subject">The subject.</param>
	/// <param name="text">The text.</param>
	/// <returns></returns>
	public static FormatDataCitationReference GetCitationReference(OutputContext outputContext, PersonEntrySubject subject, string text)
	{
		return new FormatDataCitationReference(PersonEntryCitation.Add(outputContext, subject, text));
	}

	#endregion Methods 

	#region Properties (2) 

	/// <summary>
	/// Gets the number.
	/// </summary>
	/// <value>
	/// The number.
	/// </value>
	public int Number { get; private set; }

	/// <summary>
	/// Gets the type of the record.
	/// </summary>
	/// <value>
	/// The type of the record.
	/// </value>
	public FormatDataRecordType RecordType { get; private set; }

	#endregion Properties 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataCitationReference"/> class.
	/// </summary>
	/// <param name="number">The number.</param>
	public FormatDataCitationReference(int number)
	{
		RecordType = FormatDataRecordType.CitationReference;
		Number = number;
	}

	#endregion Constructors 
}

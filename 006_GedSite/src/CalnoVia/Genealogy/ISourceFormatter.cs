using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a source or citation from the parts set into it (the program's template formatter).
/// </summary>
public interface ISourceFormatter
{
	void Format(StringBuilder sb, PartsFormatType formatType);
}

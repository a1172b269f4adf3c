using System.Text;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>Joins values into a builder, writing the separator only between values and skipping empty values.</summary>
public sealed class Emit
{
	private readonly StringBuilder _sb;

	public Emit(StringBuilder sb)
	{
		_sb = sb;
	}

	public void Append(string separator, string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		if (_sb.Length > 0)
		{
			_sb.Append(separator);
		}
		_sb.Append(value);
	}

	public override string ToString() => _sb.ToString();
}

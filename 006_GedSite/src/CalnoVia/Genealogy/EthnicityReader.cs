using System.Globalization;
using System.Text.RegularExpressions;

namespace CalnoVia.Genealogy;

/// <summary>
/// Reads a person's ethnicity estimate from the person's tags of one tag type, whose memo lists
/// entries such as "45% English, 30.5% Irish" or "English 45%" (separated by commas, semicolons or lines).
/// </summary>
public class EthnicityReader
{
	private static readonly Regex Entry = new Regex(@"^\s*(?:(?<p>\d+(?:[.,]\d+)?)\s*%\s*(?<n>.+?)|(?<n>.+?)\s*:?\s*(?<p>\d+(?:[.,]\d+)?)\s*%)\s*$", RegexOptions.Compiled);

	private readonly string _tagType;

	/// <param name="tagType">The name (or key) of the tag type holding the estimate.</param>
	public EthnicityReader(string tagType)
	{
		_tagType = tagType ?? string.Empty;
	}

	public List<Ethnicity> Read(Person? person)
	{
		var result = new List<Ethnicity>();
		if (person == null || _tagType.Length == 0)
		{
			return result;
		}
		foreach (var tag in person.Tags)
		{
			if (tag.TagType == null || !(_tagType.Equals(tag.TagType.Name, StringComparison.OrdinalIgnoreCase) || _tagType.Equals(tag.TagType.Key, StringComparison.OrdinalIgnoreCase)))
			{
				continue;
			}
			string text = tag.Memo.Count > 0 ? string.Join("\n", tag.Memo.Select(p => p.Value)) : string.Empty;
			foreach (var item in text.Split(new[] { ',', ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var match = Entry.Match(item);
				if (match.Success && double.TryParse(match.Groups["p"].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double percentage))
				{
					result.Add(new Ethnicity(match.Groups["n"].Value.Trim(), percentage));
				}
			}
		}
		return result;
	}
}

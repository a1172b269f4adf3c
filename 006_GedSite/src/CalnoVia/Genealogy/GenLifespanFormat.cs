using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>How a person's lifespan is written, read from a picture such as "({by}–{dy})" or "[b. {b}][, d. {d}]".</summary>
/// <remarks>{b} and {d} write the birth and death dates with the date format, {by} and {dy} their years (after the
/// word of a qualifier, "about 1850"). Text in [brackets] is written only when every date in it is known; other
/// text is written as it is. Nothing is written when both dates are unknown. An empty picture is "({by}–{dy})".</remarks>
public sealed class GenLifespanFormat
{
	private const string kDefaultPicture = "({by}\u2013{dy})";

	private readonly GenDateFormat _dateFormat;
	private readonly IGenDateFormatInformation _date1Information;
	private readonly IGenDateFormatInformation _date2Information;
	private readonly List<Section> _sections = new List<Section>();

	/// <exception cref="GenFormatException">An unknown {code} or an unbalanced bracket.</exception>
	public GenLifespanFormat(GenDateFormat dateFormat, IGenDateFormatInformation date1Information,
		IGenDateFormatInformation date2Information, string format)
	{
		_dateFormat = dateFormat;
		_date1Information = date1Information;
		_date2Information = date2Information;
		Parse(string.IsNullOrWhiteSpace(format) ? kDefaultPicture : format);
	}

	public string Format(Tag? birth, Tag? death) => Format(birth?.Date, death?.Date);

	public void Format(StringBuilder stringBuilder, Tag? birth, Tag? death) => stringBuilder.Append(Format(birth, death));

	public string Format(GenDateRange? birth, GenDateRange? death)
	{
		var values = new Dictionary<string, string>
		{
			["b"] = birth?.Format(_dateFormat, _date1Information, _date2Information) ?? string.Empty,
			["d"] = death?.Format(_dateFormat, _date1Information, _date2Information) ?? string.Empty,
			["by"] = birth?.FormatYear(_dateFormat, _date1Information) ?? string.Empty,
			["dy"] = death?.FormatYear(_dateFormat, _date1Information) ?? string.Empty,
		};
		if (values["b"].Length == 0 && values["d"].Length == 0)
		{
			return string.Empty;
		}
		var sb = new StringBuilder();
		foreach (Section section in _sections)
		{
			if (section.IsOptional && section.Parts.Any(p => p.IsCode && values[p.Text].Length == 0))
			{
				continue;
			}
			foreach (Part part in section.Parts)
			{
				sb.Append(part.IsCode ? values[part.Text] : part.Text);
			}
		}
		return sb.ToString();
	}

	private void Parse(string picture)
	{
		var section = new Section(false);
		var literal = new StringBuilder();
		for (var i = 0; i < picture.Length; i++)
		{
			char c = picture[i];
			if (c == '{')
			{
				int end = picture.IndexOf('}', i);
				string code = end < 0 ? string.Empty : picture.Substring(i + 1, end - i - 1).ToLowerInvariant();
				if (code is not ("b" or "d" or "by" or "dy"))
				{
					throw new GenFormatException($"unknown code at {i + 1}; use {{b}}, {{d}}, {{by}} or {{dy}}");
				}
				AddLiteral(section, literal);
				section.Parts.Add(new Part(true, code));
				i = end;
			}
			else if (c == '[' || c == ']')
			{
				if ((c == '[') == section.IsOptional)
				{
					throw new GenFormatException($"unbalanced bracket at {i + 1}");
				}
				AddLiteral(section, literal);
				_sections.Add(section);
				section = new Section(c == '[');
			}
			else
			{
				literal.Append(c);
			}
		}
		if (section.IsOptional)
		{
			throw new GenFormatException("a bracket is not closed");
		}
		AddLiteral(section, literal);
		_sections.Add(section);
	}

	private static void AddLiteral(Section section, StringBuilder literal)
	{
		if (literal.Length > 0)
		{
			section.Parts.Add(new Part(false, literal.ToString()));
			literal.Clear();
		}
	}

	private sealed class Section
	{
		public Section(bool isOptional) => IsOptional = isOptional;

		public bool IsOptional { get; }

		public List<Part> Parts { get; } = new List<Part>();
	}

	private readonly record struct Part(bool IsCode, string Text);
}

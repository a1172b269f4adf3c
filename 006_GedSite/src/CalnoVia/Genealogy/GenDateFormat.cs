using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>How one date is written, read from a picture such as "d mmm yyyy" or "mmmm d, yyyy".</summary>
/// <remarks>Fields: d and dd the day, m and mm the month's number, mmm its short name, mmmm its full name,
/// y the year and yyyy the year of four digits (a dual year adds "/01", a year before the common era adds the
/// era's word). Any other character is written as it is; text in quotes, and a character after a backslash,
/// are written as they are. A field the date does not have is left out with the text after it, or with the
/// text before it when it is the last field: "mmmm d, yyyy" writes "January 1900" when the day is unknown.
/// An empty picture is "d mmm yyyy".</remarks>
public sealed class GenDateFormat
{
	private const string kDefaultPicture = "d mmm yyyy";

	/// <summary>"d mmm yyyy".</summary>
	public static readonly GenDateFormat Default = new GenDateFormat(kDefaultPicture);

	private readonly List<Element> _elements = new List<Element>();

	/// <exception cref="GenFormatException">The picture has no year or an unclosed quote.</exception>
	public GenDateFormat(string format)
	{
		Picture = string.IsNullOrWhiteSpace(format) ? kDefaultPicture : format;
		Parse(Picture);
		if (!_elements.Any(e => e.Field == 'y'))
		{
			throw new GenFormatException("the format has no year (y or yyyy)");
		}
	}

	private GenDateFormat(IEnumerable<Element> elements, string picture)
	{
		Picture = picture;
		_elements.AddRange(elements);
	}

	public string Picture { get; }

	/// <summary>The format writes the year alone.</summary>
	public bool IsYearOnly => !HasField('m') && !HasField('d');

	/// <summary>The format writes the year and month but no day.</summary>
	public bool IsYearMonthOnly => HasField('m') && !HasField('d');

	/// <summary>The same format with the year alone.</summary>
	public GenDateFormat ToYearOnly()
	{
		if (IsYearOnly)
		{
			return this;
		}
		Element year = _elements.First(e => e.Field == 'y');
		return new GenDateFormat(new[] { year }, new string('y', year.Width));
	}

	/// <summary>The date written with the information's month names and era.</summary>
	public string Format(GenDate date, IGenDateFormatInformation information)
	{
		if (date.IsEmpty)
		{
			return string.Empty;
		}
		var kept = new List<Element>(_elements);
		for (var i = 0; i < kept.Count; i++)
		{
			Element element = kept[i];
			if (element.Field == '\0' || Has(date, element.Field))
			{
				continue;
			}
			int next = kept.FindIndex(i + 1, e => e.Field != '\0');
			if (next >= 0)
			{
				kept.RemoveRange(i, next - i);
			}
			else
			{
				int start = i;
				while (start > 0 && kept[start - 1].Field == '\0' && kept.Take(start - 1).Any(e => e.Field != '\0'))
				{
					start--;
				}
				kept.RemoveRange(start, i - start + 1);
				i = start;
			}
			i--;
		}
		var sb = new StringBuilder();
		foreach (Element element in kept)
		{
			sb.Append(Write(element, date, information));
		}
		return sb.ToString();
	}

	private bool HasField(char field) => _elements.Any(e => e.Field == field);

	private static bool Has(GenDate date, char field) => field switch
	{
		'd' => date.Day > 0,
		'm' => date.Month > 0,
		_ => true,
	};

	private static string Write(Element element, GenDate date, IGenDateFormatInformation information)
	{
		switch (element.Field)
		{
			case 'd':
				return date.Day.ToString(element.Width > 1 ? "00" : "0");
			case 'm':
				return element.Width switch
				{
					1 => date.Month.ToString(),
					2 => date.Month.ToString("00"),
					3 => information.GetMonthAbbreviation(date.Month),
					_ => information.GetMonthName(date.Month),
				};
			case 'y':
				int year = Math.Abs((int)date.Year);
				string text = year.ToString(element.Width >= 4 ? "0000" : "0");
				if (date.IsDualYear)
				{
					text += "/" + ((year + 1) % 100).ToString("00");
				}
				return date.Year < 0 ? text + " " + information.BeforeCommonEra : text;
			default:
				return element.Text;
		}
	}

	private void Parse(string picture)
	{
		var literal = new StringBuilder();
		for (var i = 0; i < picture.Length; i++)
		{
			char c = picture[i];
			if (c is 'd' or 'm' or 'y')
			{
				int width = 1;
				while (i + width < picture.Length && picture[i + width] == c)
				{
					width++;
				}
				AddLiteral(literal);
				_elements.Add(new Element(c, width, string.Empty));
				i += width - 1;
			}
			else if (c is '"' or '\'')
			{
				int end = picture.IndexOf(c, i + 1);
				if (end < 0)
				{
					throw new GenFormatException($"the quote at {i + 1} is not closed");
				}
				literal.Append(picture, i + 1, end - i - 1);
				i = end;
			}
			else if (c == '\\' && i + 1 < picture.Length)
			{
				literal.Append(picture[++i]);
			}
			else
			{
				literal.Append(c);
			}
		}
		AddLiteral(literal);
	}

	private void AddLiteral(StringBuilder literal)
	{
		if (literal.Length > 0)
		{
			_elements.Add(new Element('\0', 0, literal.ToString()));
			literal.Clear();
		}
	}

	public override string ToString() => Picture;

	private readonly record struct Element(char Field, int Width, string Text);
}

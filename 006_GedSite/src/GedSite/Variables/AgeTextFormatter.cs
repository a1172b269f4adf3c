/*
 * Turns a compact age such as "22y 8m 15d" into configured wording. The text is scanned once:
 * digits accumulate into a number, and each unit letter stores that number and sets a bit. The
 * resulting bit pattern picks one of fifteen templates, parsed once into a static array that
 * Initialize clears. FormatAge places the numbers and unit words into named parts and formats the
 * chosen template, prefixed by a less-than or more-than word when the text contained < or >. When
 * age expansion is off, the text is returned unchanged.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;


namespace GedSite.Variables
{
	class AgeTextFormatter
	{
		const string kYearKey = "Y";
		const string kYearsKey = "YW";
		const string kMonthKey = "M";
		const string kMonthsKey = "MW";
		const string kWeekKey = "W";
		const string kWeeksKey = "WW";
		const string kDayKey = "D";
		const string kDaysKey = "DW";

		/// <summary>
		/// The factors add up to the template index, so an age with years and days gives 1 + 8 = 9,
		/// which selects "strings-age-text.yd".
		/// </summary>
		const int kYearFactor = 0x0001;
		const int kMonthFactor = 0x0002;
		const int kWeekFactor = 0x0004;
		const int kDayFactor = 0x0008;

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		/// <summary>
		/// The templates are static and shared by all instances. They are built by the first
		/// instance that expands ages and cleared by Initialize.
		/// </summary>
		private static List<IEmitter>[]? _items;
		private readonly TextParser _tp;
		private readonly OutputContext _oc;
		private readonly PartsOnlyDispatcher _partsDispatcher;
		private readonly bool _useRawText;
		private string? _modifier;
		private NamedParts _parts;
		private int _yn;
		private int _mn;
		private int _wn;
		private int _dn;
		private string? _yw;
		private string? _mw;
		private string? _ww;
		private string? _dw;

		private string? _lessThan;
		private string? _moreThan;

		private string? _child;
		private string? _infant;
		private string? _stillborn;

		private string? _yearsSingle;
		private string? _yearsPlural;
		private string? _monthsSingle;
		private string? _monthsPlural;
		private string? _weeksSingle;
		private string? _weeksPlural;
		private string? _daysSingle;
		private string? _daysPlural;



		public AgeTextFormatter(OutputContext outputContext)
		{
			_oc = outputContext;
			_partsDispatcher = new PartsOnlyDispatcher();
			_tp = new TextParser();
			_useRawText = !_oc.PropertiesContext.File.GetValueBoolean("tags.expand-age", false);

			// In raw-text mode no strings or templates are loaded, because FormatAgeText returns
			// its input before using them.
			if (_useRawText)
			{
				return;
			}

			if (_items == null)
			{
				_items = new List<IEmitter>[16];
				InitializeTextTemplates(outputContext);
			}

			InitializeStrings(_oc);
			Reset();
		}


		[MemberNotNull(nameof(_parts))]
		private void Reset()
		{
			_modifier = String.Empty;
			_parts = new NamedParts();
		}


		/// <summary>
		/// Flag indicating whether the text begins with a qualifier or
		/// is one of: child, infant or stillborn.
		/// </summary>
		public bool IncludPrefix { get; private set; }


		/// <summary>
		/// Replaces an age such as: 22y 8m 15d with a formatted age such as
		/// 22 years, 8 months and 15 days.
		/// </summary>
		/// <param name="ageText"></param>
		/// <returns></returns>
		public string FormatAgeText(string ageText)
		{
			if (_useRawText)
			{
				return ageText;
			}

			// Clears the modifier and named parts left by the previous call.
			Reset();
			this.IncludPrefix = false;

			if (ageText.EqualsIgnoreCase("child"))
			{
				return _child!;
			}

			if (ageText.EqualsIgnoreCase("infant"))
			{
				return _infant!;
			}

			if (ageText.EqualsIgnoreCase("stillborn"))
			{
				return _stillborn!;
			}

			// Any other text is parsed as numbers and units, so it counts as having a prefix.
			this.IncludPrefix = true;

			int pn = 0;
			int bits = 0;

			_tp.Reset(ageText);

			while (!_tp.EndOfText)
			{
				char ch = _tp.Peek();

				// Digits accumulate left to right: "22" gives 2, then 22.
				if (ch >= '0' && ch <= '9')
				{
					pn *= 10;
					pn += ch - '0';
				}
				else
				{
					switch (ch)
					{
						case '<': _modifier = _lessThan; break;
						case '>': _modifier = _moreThan; break;

						case 'y':
						// The singular word is used only for exactly 1, so "1y" is singular while
						// "2y" is plural.
						case 'Y': _yn = pn; _yw = pn == 1 ? _yearsSingle : _yearsPlural; bits += kYearFactor; pn = 0; break;

						case 'm':
						case 'M': _mn = pn; _mw = pn == 1 ? _monthsSingle : _monthsPlural; bits += kMonthFactor; pn = 0; break;

						case 'w':
						case 'W': _wn = pn; _ww = pn == 1 ? _weeksSingle : _weeksPlural; bits += kWeekFactor; pn = 0; break;

						case 'd':
						case 'D': _dn = pn; _dw = pn == 1 ? _daysSingle : _daysPlural; bits += kDayFactor; pn = 0; break;

						default: pn = 0; break;
					}

					// Every non-digit clears the pending number, so digits must immediately
					// precede their unit letter. In "22 y" the space clears the 22 before the y is
					// read.
					if (ch != ' ')
						pn = 0;
				}

				_tp.MoveAhead();
			}

			// Text with no unit letter, such as "about", is returned unchanged.
			if (bits != 0)
				return FormatAge(_items![bits]);

			return ageText;
		}


		private string FormatAge(List<IEmitter> items)
		{
			// Only non-zero counts become parts, so a zero count leaves that unit's keys unset for
			// the template.
			if (_yn != 0)
			{
				_parts[kYearKey] = _yn.ToString();
				_parts[kYearsKey] = _yw;
			}

			if (_mn != 0)
			{
				_parts[kMonthKey] = _mn.ToString();
				_parts[kMonthsKey] = _mw;
			}

			if (_wn != 0)
			{
				_parts[kWeekKey] = _wn.ToString();
				_parts[kWeeksKey] = _ww;
			}

			if (_dn != 0)
			{
				_parts[kDayKey] = _dn.ToString();
				_parts[kDaysKey] = _dw;
			}

			try
			{
				// The template's variables read these values through the "default" parts set.
				_partsDispatcher.SetParts("default", _parts);
				var sb = new StringBuilder();

				if (!_modifier.IsNullOrEmpty())
				{
					sb.Append(_modifier);
					sb.Append(' ');
				}

				_oc.Formatter.Format(_partsDispatcher, items, sb);
				return sb.ToString();
			}
			catch (Exception ex)
			{
				string msg = $"Error '{ex.Message}' formatting age text";
				log.Error(msg);
				throw new FormatterException(msg, ex);
			}
		}


		private void InitializeStrings(OutputContext oc)
		{
			// Index 0 of each strings entry is the singular form and index 1 the plural.
			_yearsSingle = oc.PropertiesContext.GetStringsValue("strings-age-text.year", 0);
			_yearsPlural = oc.PropertiesContext.GetStringsValue("strings-age-text.year", 1);
			_monthsSingle = oc.PropertiesContext.GetStringsValue("strings-age-text.month", 0);
			_monthsPlural = oc.PropertiesContext.GetStringsValue("strings-age-text.month", 1);
			_weeksSingle = oc.PropertiesContext.GetStringsValue("strings-age-text.week", 0);
			_weeksPlural = oc.PropertiesContext.GetStringsValue("strings-age-text.week", 1);
			_daysSingle = oc.PropertiesContext.GetStringsValue("strings-age-text.day", 0);
			_daysPlural = oc.PropertiesContext.GetStringsValue("strings-age-text.day", 1);
			_lessThan = oc.PropertiesContext.GetStringsValue("strings-age-text.less-than");
			_moreThan = oc.PropertiesContext.GetStringsValue("strings-age-text.more-than");
			_child = oc.PropertiesContext.GetStringsValue("strings-age-text.child");
			_infant = oc.PropertiesContext.GetStringsValue("strings-age-text.infant");
			_stillborn = oc.PropertiesContext.GetStringsValue("strings-age-text.stillborn");
		}


		/// <summary>
		/// Clearing the shared templates makes the next expanding instance rebuild them from the
		/// current strings.
		/// </summary>
		public static void Initialize()
		{
			_items = null;
		}


		private static void InitializeTextTemplates(OutputContext oc)
		{
			var formats = new string[]
				{
				string.Empty,                        // unused - just so that 'y' is index 1.
				"strings-age-text.y",                // 0001 => {years}
				"strings-age-text.m",                // 0010 => {months}
				"strings-age-text.ym",               // 0011 => {years} {months}
				"strings-age-text.w",                // 0100 => {weeks}
				"strings-age-text.yw",               // 0101 => {years} {weeks}
				"strings-age-text.mw",               // 0110 => {months} {weeks}
				"strings-age-text.ymw",              // 0111 => {years} {months} {weeks}
				"strings-age-text.d",                // 1000 => {days}
				"strings-age-text.yd",               // 1001 => {years} {days}
				"strings-age-text.md",               // 1010 => {months} {days}
				"strings-age-text.ymd",              // 1011 => {years} {months} {days}
				"strings-age-text.wd",               // 1100 => {weeks} {days}
				"strings-age-text.ywd",              // 1101 => {years} {weeks} {days}
				"strings-age-text.mwd",              // 1110 => {months} {weeks} {days}
				"strings-age-text.ymwd"              // 1111 => {years} {months} {weeks} {days}
				};

			// The scan starts at 1 because a zero bit pattern never reaches a template;
			// FormatAgeText returns the raw text in that case.
			for (int index = 1; index < formats.Length; index++)
			{
				var format = formats[index];

				if (!format.IsNullOrEmpty())
				{
					var vfFormat = oc.PropertiesContext.GetStringsValue(format);
					_items![index] = oc.BaseParser.ParseFormat(vfFormat);
				}
			}
		}
	}
}

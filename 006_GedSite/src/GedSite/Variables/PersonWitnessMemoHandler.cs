/*
 * Produces a participant's memo for the current tag, either alone or, when the current code is
 * "NWM" (optionally prefixed by "A>"), after the participant's plain, linked name with the memo in
 * parentheses. An empty memo yields empty output in both forms.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Text;

namespace GedSite.Variables
{
	/// <summary>
	/// Represents a format that takes a person name value from a memo, either as-is or with a link, and optionally with
	/// the memo, if there is one.
	/// </summary>
	internal class PersonWitnessMemoHandler : PersonValueHandler
	{
		public PersonWitnessMemoHandler(FormatterContext context, string parameters) : base(context, parameters)
		{
			ReadOnlySpan<char> replacement = context.CurrentCode.AsSpan();
			// The length check means "A>NWM" (five characters) is stripped to "NWM", while shorter
			// codes starting with "A>" are compared unchanged.
			if (replacement.Length > 4 && replacement.StartsWith("A>".AsSpan(), StringComparison.OrdinalIgnoreCase))
				replacement = replacement[2..];
			_nameAndMemo = replacement == "NWM".AsSpan();
			// The inner memo handler is taken from its own Handler property and flagged as a
			// witness memo before any GetTagValue call.
			_memoHandler = (new TagMemoHandler(context, parameters).Handler as TagMemoHandler)!;
			_memoHandler.IsWitnessMemo = true;
		}

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			Tag? tag = (context.AppContext as VariableContext)!.Tag;
			string memo = _memoHandler.GetTagValue(context, participant, tag);
			if (memo.IsNullOrEmpty())
				return string.Empty;

			StringBuilder sb = new StringBuilder(64);
			if (_nameAndMemo)
			{
				// A participant-specific name takes precedence over the person's own name.
				TagName name = participant.Name ?? participant.Person.Name;
				sb.Append(GetLinkedName(context, participant, name.Format(null, PartsFormatType.Plain)));
				sb.Append(" (").Append(memo).Append(')').Append('\u0004');
			}
			else
				sb.Append(memo);
			return sb.ToString();
		}

		private readonly bool _nameAndMemo;
		private readonly TagMemoHandler _memoHandler;
	}
}

using System.Text;
using CalnoVia.ApplicationSpecific;
using CalnoVia.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Runs the emitters of a parsed template: text is written as it stands, each variable's handler
/// (found by the dispatcher) writes its value, sections keep the first alternative in which a
/// variable has a value (or the one a switch handler chooses), a jump picks the template's
/// variant and an end stops. At the end of a sentence the signal characters are removed.
/// </summary>
public class Formatter
{
	private const int kMaximumDepth = 8;

	public Formatter()
		: this(PunctuationHandlerFactory.GetHandler(string.Empty))
	{
	}

	public Formatter(IPunctuationHandler punctuationHandler)
	{
		PunctuationHandler = punctuationHandler;
	}

	public IPunctuationHandler PunctuationHandler { get; }

	/// <summary>How deep in nested formatting this formatter's runs are.</summary>
	public int Depth { get; set; }

	/// <summary>Whether control characters are removed at the end of a sentence.</summary>
	public bool RemoveLowBinary { get; set; } = true;

	public void Format(IVariableDispatcher dispatcher, List<IEmitter> items, StringBuilder sb)
	{
		Format(dispatcher, items, sb, true);
	}

	public void Format(IVariableDispatcher dispatcher, List<IEmitter> items, StringBuilder sb, bool removeEscapes)
	{
		if (Depth > kMaximumDepth)
		{
			throw new FormatterException($"Text nested more than {kMaximumDepth} levels deep");
		}

		var context = new FormatterContext(dispatcher, sb, PunctuationHandler, Depth, removeEscapes);
		bool hasValueItems = false;
		Run(context, items, 0, items.Count, ref hasValueItems);

		if (Depth == 0)
		{
			EndOfSentence.RemoveSignalCharacters(sb, context.StartLength, false, RemoveLowBinary);
		}
	}

	/// <summary>
	/// Runs items[start..end); true when a variable among them had a value.
	/// </summary>
	private static bool Run(FormatterContext context, List<IEmitter> items, int start, int end, ref bool hasValueItems)
	{
		bool hasValue = false;
		for (int i = start; i < end && !context.Ended; i++)
		{
			switch (items[i])
			{
				case EmitEnd:
					context.Ended = true;
					break;

				case EmitJump jump:
					i = jump.GetJumpIndex(context) - 1;
					break;

				case EmitSwitchStart switchStart:
					{
						List<int> bounds = GetBounds<EmitSwitchStart, EmitSwitchEnd, EmitSwitchAlternative>(items, i);
						hasValueItems = true;
						hasValue |= RunSection(context, items, switchStart, bounds);
						i = bounds[bounds.Count - 1];
					}
					break;

				case EmitConditionalExprStart:
					{
						List<int> bounds = GetBounds<EmitConditionalExprStart, EmitConditionalExprEnd, EmitConditionalAlternate>(items, i);
						hasValueItems = true;
						hasValue |= RunConditional(context, items, bounds);
						i = bounds[bounds.Count - 1];
					}
					break;

				case EmitText text:
					text.Emit(context);
					break;

				case EmitSwitchAlternative:
				case EmitSwitchEnd:
				case EmitConditionalAlternate:
				case EmitConditionalExprEnd:
					break;

				case IEmitter item:
					hasValueItems = true;
					hasValue |= item.Emit(context);
					break;
			}
		}
		return hasValue;
	}

	/// <summary>
	/// The index of a section's start, of its separators at its own level, and of its end.
	/// </summary>
	private static List<int> GetBounds<TStart, TEnd, TSeparator>(List<IEmitter> items, int start)
	{
		var bounds = new List<int> { start };
		int depth = 0;
		for (int i = start; i < items.Count; i++)
		{
			IEmitter item = items[i];
			if (item is TStart)
			{
				depth++;
			}
			else if (item is TEnd && --depth == 0)
			{
				bounds.Add(i);
				return bounds;
			}
			else if (item is TSeparator && depth == 1)
			{
				bounds.Add(i);
			}
		}
		throw new FormatterException("Section without an end");
	}

	private static bool RunSection(FormatterContext context, List<IEmitter> items, EmitSwitchStart switchStart, List<int> bounds)
	{
		bool hasValueItems = false;
		if (switchStart.IsSwitch)
		{
			ISwitchHandler handler = context.VariableDispatcher.GetSwitchHandler(context, switchStart);
			int alternative = handler.ChooseAlternative(context);
			if (alternative < 0 || alternative >= bounds.Count - 1)
			{
				return false;
			}
			Run(context, items, bounds[alternative] + 1, bounds[alternative + 1], ref hasValueItems);
			return true;
		}

		StringBuilder sb = context.StringBuilder;
		for (int alternative = 0; alternative < bounds.Count - 1; alternative++)
		{
			int mark = sb.Length;
			hasValueItems = false;
			bool hasValue = Run(context, items, bounds[alternative] + 1, bounds[alternative + 1], ref hasValueItems);
			if (hasValue || !hasValueItems)
			{
				return hasValue;
			}
			sb.Length = mark;
		}
		return false;
	}

	private static bool RunConditional(FormatterContext context, List<IEmitter> items, List<int> bounds)
	{
		StringBuilder sb = context.StringBuilder;
		int start = bounds[0];
		int end = bounds[bounds.Count - 1];
		bool hasValueItems = false;
		int mark = sb.Length;

		if (bounds.Count == 2)
		{
			bool hasValue = Run(context, items, start + 1, end, ref hasValueItems);
			if (!hasValue && hasValueItems)
			{
				sb.Length = mark;
			}
			return hasValue;
		}

		int alternate = bounds[1];
		bool inComparison = context.InComparison;
		context.InComparison = true;
		bool condition = Run(context, items, start + 1, start + 2, ref hasValueItems);
		context.InComparison = inComparison;
		sb.Length = mark;

		return condition
			? Run(context, items, start + 2, alternate, ref hasValueItems)
			: Run(context, items, alternate + 1, end, ref hasValueItems);
	}
}

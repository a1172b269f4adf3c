using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite;
using GedSite.Variables;

namespace CalnoVia.RootsMagic;

/// <summary>
/// Formats the variables of RootsMagic source templates ([Page], [Author]...): each is a part of the
/// source set with SetParts("default", ...) ("Group.Part" reads another group, e.g. Repository.Name).
/// Codes with a registered handler go to that handler; &lt;?[Field]|...|...&gt; switches on whether a
/// field has a value.
/// </summary>
public sealed class SourceDispatcher : PartsDispatcher
{
	private const string kValueSwitch = "RM?";

	/// <param name="dateFormatterContext">the output context while a book is written, else the date formats alone (while loading)</param>
	public SourceDispatcher(IDateFormatterContext dateFormatterContext)
		: base(dateFormatterContext)
	{
	}

	/// <summary>Registers the handlers of the codes RootsMagic templates use beside the parts.</summary>
	public override void RegisterHandlers()
	{
		RegisterHandler("stop", typeof(ConditionalPeriodHandlerHtml));
	}

	public override ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		if (emitter.SwitchOperator == kValueSwitch)
		{
			return new RootsMagicSwitchValue(this, context, emitter);
		}
		return base.GetSwitchHandler(context, emitter);
	}
}

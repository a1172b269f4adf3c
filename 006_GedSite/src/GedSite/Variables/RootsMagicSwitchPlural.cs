using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	/// <summary>
	/// Represents a switch based on pluralization of people.
	/// </summary>
	internal sealed class RootsMagicSwitchPlural : ISwitchHandler
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RootsMagicSwitchPlural"/> class.
		/// </summary>
		/// <param name="variableDispatcher">The current variable dispatcher.</param>
		/// <param name="context">The context used while formatting a variable marker to produce text.</param>
		/// <param name="emitter">The emitter used in this switch block.</param>
		public RootsMagicSwitchPlural(IVariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
		{
			string variable = emitter.SwitchVariable.Length > 0 ? emitter.SwitchVariable : kDefaultVariable;
			_handler = variableDispatcher.GetItemHandler(context, variable) as PeopleHandler;
			_alternatives = emitter.Alternatives;
		}

		/// <summary>
		/// Determines which alternative is choosed based on the context.
		/// </summary>
		/// <param name="context">The context used while formatting a variable marker to produce text.</param>
		/// <returns>The alternative index of which alternative to choose.</returns>
		public int ChooseAlternative(FormatterContext context)
		{
			// This will be used with parent variables and the witness variables.
			List<Participant> participants = _handler!.GetSubParticipants(context);
			if (participants.Count == 1)
				return kAltSingle - 1;
			if (participants.Count > 1)
			{
				if (_alternatives <= 1)
					return kAltSkip;
				return kAltPlural - 1;
			}
			if (_alternatives <= 2)
				return kAltSkip;
			return kAltNone - 1;
		}

		private readonly PeopleHandler? _handler;
		private readonly int _alternatives;

		private const string kDefaultVariable = "P";
		private const int kAltSkip = -1;
		private const int kAltSingle = 1;
		private const int kAltPlural = 2;
		private const int kAltNone = 3;
	}
}

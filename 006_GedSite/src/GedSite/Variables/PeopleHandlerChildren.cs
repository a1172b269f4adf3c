/*
 * Replaces each given person with their children and formats those children through a sub-handler.
 * The suffix of the variable name chooses which genders count, and the parameters, defaulting to
 * "N", name the "A>" sub-handler. GetParticipants walks the families in which the person is a
 * parent, keeps children of a chosen gender that the person filter shows in the children area, and
 * wraps each in a new participant labelled son, daughter or child. As an IHasParticipants, it lets
 * PeopleHandler.GetSubParticipants flatten those children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PeopleHandlerChildren : PersonValueHandler, IHasParticipants
	{
		public PeopleHandlerChildren(FormatterContext context, string parameters)
			: base(context, parameters)
		{
			// Labels are lower-cased once here and reused for every child participant.
			_labelSon = dispatcher.GetStringsValue("strings-child.m").ToLower();
			_labelDaughter = dispatcher.GetStringsValue("strings-child.f").ToLower();
			_labelChild = dispatcher.GetStringsValue("strings-child.u").ToLower();

			string variableName = context.CurrentCode;
			// With none of these suffixes both flags stay false, so no child is ever selected.
			if (variableName.EndsWith(">CHILDREN"))
			{
				_addSons = true;
				_addDaughters = true;
			}
			else if (variableName.EndsWith(">SONS"))
			{
				_addSons = true;
			}
			else if (variableName.EndsWith(">DAUGHTERS"))
			{
				_addDaughters = true;
			}

			if (string.IsNullOrEmpty(parameters))
			{
				parameters = "N";
			}
			_childHandler = context.VariableDispatcher.GetItemHandler(context, "A>" + parameters) as PersonValueHandler;
			if (_childHandler == null)
			{
				// If no PersonValueHandler is found, the dispatcher takes over as Handler.
				Handler = context.VariableDispatcher;
				return;
			}
			Handler = this;
		}

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			return string.Empty;
		}

		private bool Dispatcher(FormatterContext context, List<Participant> participants)
		{
			if (participants.Count == 0)
			{
				return _childHandler.ZeroParticipants(context);
			}
			if (participants.Count == 1)
			{
				return _childHandler.OneParticipant(context, participants[0]);
			}

			return _childHandler.MultipleParticipants(context, participants);
		}

		public override bool MultipleParticipants(FormatterContext context, List<Participant> participants)
		{
			bool emitted = false;

			foreach (Participant participant in participants)
			{
				List<Participant> theirChildren = GetParticipants(context, participant);

				// mark is taken before the separator and start after it. If a parent's children
				// write nothing and dispatch returns false, the length drops back to mark, so no
				// stray ", " remains. For parent A with two children and parent B with none, the
				// output stays A's list alone.
				int mark = context.StringBuilder.Length;
				if (emitted)
				{
					context.StringBuilder.Append(", ");
				}
				int start = context.StringBuilder.Length;

				if (Dispatcher(context, theirChildren))
				{
					emitted = true;
				}
				else if (context.StringBuilder.Length == start)
				{
					context.StringBuilder.Length = mark;
				}
			}			

			return emitted;
		}

		public override bool OneParticipant(FormatterContext context, Participant participant)
		{
			bool emitted = false;

			List<Participant> children = GetParticipants(context, participant);

			if (Dispatcher(context, children))
			{
				emitted = true;
			}

			return emitted;
		}

		public List<Participant> GetParticipants(FormatterContext context, Participant participant)
		{
			List<Participant> children = new List<Participant>();

			for (int iFamilies = 0; iFamilies < participant.Person.Families.Count; ++iFamilies)
			{
				Family family = participant.Person.Families[iFamilies];
				// Only families in which the person is a parent contribute; a family where the
				// person is a child is skipped.
				if (family.Participants.Get(participant.Person).IsParent)
				{
					for (int iParticipants = 0; iParticipants < family.Participants.Count; ++iParticipants)
					{
						Participant familyParticipant = family.Participants[iParticipants];
						if (familyParticipant.IsChild)
						{
							if (ChildHasGenderOfInterest(familyParticipant))
							{
								if (personFilter.ShowPersonByArea(familyParticipant.Person, PersonFilterArea.Children))
								{
									children.Add(GetChildParticipant(familyParticipant));
								}
							}
						}
					}
				}
			}

			return children;
		}

		private Participant GetChildParticipant(Participant child)
		{
			ParticipantCode code = ParticipantCode.Child;
			string label = _labelChild;
			// Gender 'F' gives the daughter code and label, 'M' gives the son ones, and anything
			// else gives the generic child ones. The same label is passed for both label
			// arguments.
			if (child.Person.Gender == 'F')
			{
				code = ParticipantCode.Daughter;
				label = _labelDaughter;
			}
			else
			if (child.Person.Gender == 'M')
			{
				code = ParticipantCode.Son;
				label = _labelSon;
			}

			Participant participant = new Participant(child.Person, code, false, label, label);

			return participant;
		}

		private bool ChildHasGenderOfInterest(Participant familyParticipant)
		{
			// When both flags are set, every child is accepted, including those of unknown gender;
			// a single flag accepts only 'M' or only 'F'.
			if (_addSons && _addDaughters)
			{
				return true;
			}
			if (_addSons && familyParticipant.Person.Gender == 'M')
			{
				return true;
			}
			if (_addDaughters && familyParticipant.Person.Gender == 'F')
			{
				return true;
			}

			return false;
		}

		private readonly bool _addDaughters;
		private readonly bool _addSons;

		private readonly string _labelSon;
		private readonly string _labelDaughter;
		private readonly string _labelChild;

		private readonly PersonValueHandler _childHandler;
	}
}

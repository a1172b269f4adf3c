/*
 * Base for variables that expand to the people taking part in the current tag. The constructor
 * reads options from the variable code, optionally reads a role filter, and resolves a
 * PersonValueHandler for "A>" plus the remaining code. Emit asks the subclass's GetParticipants
 * for the people and hands none, one or many of them to that handler, which does the writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
using CalnoVia.Text;

namespace GedSite.Variables
{
	internal abstract class PeopleHandler : IVariableHandler
	{
		#region IVariableHandler Members

		public IVariableHandler Handler { get; }

		public virtual bool AcceptsRoles => false;

		public bool IncludePrefix
		{
			get { return _childHandler.IncludePrefix; }
			set { _childHandler.IncludePrefix = value; }
		}

		public bool OmitSubject { get; protected set; }

		public int PersonIndex { get; protected set; }

		public virtual bool Emit(FormatterContext context, string parameters)
		{
			List<Participant> participants = GetParticipants(context);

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

		#endregion

		public PeopleHandler(FormatterContext context, string parameters)
		{
			Handler = this;

			ParseOptions(context.CurrentCode);

			CodeAndParameters subHandlerCodeParms = new CodeAndParameters(parameters);
			if (AcceptsRoles)
			{
				// When roles are accepted, the first code is the comma-separated role list, and
				// the sub-handler code comes from the remaining parameters.
				roles = GetRolesFilter(subHandlerCodeParms.Code);
				subHandlerCodeParms = new CodeAndParameters(subHandlerCodeParms.Parameters);
			}

			// "BASE" returns before a sub-handler is resolved, so _childHandler stays null.
			if (subHandlerCodeParms.Code.EqualsIgnoreCase("BASE"))
			{
				Handler = this;
				return;
			}

			if (!string.IsNullOrEmpty(subHandlerCodeParms.Code))
			{
				subHandlerCodeParms.Code = "A>" + subHandlerCodeParms.Code;
			}
			else
			{
				subHandlerCodeParms.Code = "A>N";
			}
			// Code "S" with parameters "x" requests "A>S:x", and an empty code requests "A>N:x".
			// If no PersonValueHandler comes back, Handler becomes the dispatcher.
			_childHandler = context.VariableDispatcher.GetItemHandler(context, subHandlerCodeParms.Code + ":" + subHandlerCodeParms.Parameters) as PersonValueHandler;
			if (_childHandler == null)
			{
				Handler = context.VariableDispatcher;
				return;
			}

			return;
		}

		private readonly PersonValueHandler _childHandler;

		protected HashSet<string> roles;

		public abstract List<Participant> GetParticipants(FormatterContext context);

		/// <summary>
		/// When the sub-handler lists participants of its own, each person is replaced by those,
		/// flattened in order; otherwise the people are returned unchanged.
		/// </summary>
		public List<Participant> GetSubParticipants(FormatterContext context)
		{
			List<Participant> participants = GetParticipants(context);

			IHasParticipants hasChildParticipants = _childHandler as IHasParticipants;

			if (hasChildParticipants == null)
			{
				return participants;
			}

			List<Participant> result = new List<Participant>();
			foreach (Participant participant in participants)
			{
				result.AddRange(hasChildParticipants.GetParticipants(context, participant));
			}

			return result;
		}

		private void ParseOptions(string peopleVariable)
		{
			// The first character of the code is skipped. For a code like "PO2" the rest is "O2":
			// the 'O' sets OmitSubject and the single digit "2" sets PersonIndex. Longer
			// remainders leave PersonIndex at 0.
			string variable = peopleVariable.SubstringOrEmpty(1);

			if (variable.Length > 0)
			{
				if (variable[0] == 'O')
				{
					OmitSubject = true;
					variable = variable.SubstringOrEmpty(1);
				}
			}

			if (variable.Length == 1)
			{
				if (variable.IsAllDigits())
				{
					PersonIndex = int.Parse(variable);
				}
			}
		}

		protected List<Participant> FilterParticipantByIndex(List<Participant> allQualifyingParticipants)
		{
			// PersonIndex is 1-based, and 0 means all. With three people, index 2 returns only the
			// second and index 4 returns an empty list.
			if (PersonIndex == 0)
			{
				return allQualifyingParticipants;
			}

			List<Participant> editedParticipants = new List<Participant>(1);
			if (PersonIndex <= allQualifyingParticipants.Count)
			{
				editedParticipants.Add(allQualifyingParticipants[PersonIndex - 1]);
			}

			return editedParticipants;
		}

		protected HashSet<string> GetRolesFilter(string parameters)
		{
			// Roles match ignoring case, and reading stops at the first empty token.
			HashSet<string> roles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			TextParser tp = new TextParser(parameters);
			while (true)
			{
				string role = GetRoleFilter(tp);
				if (string.IsNullOrEmpty(role))
				{
					break;
				}
				roles.Add(role);

				tp.MoveAhead();
			}

			return roles;
		}

		protected static string GetRoleFilter(TextParser tp)
		{
			tp.MovePastWhitespace();

			return tp.GetToken(',');
		}
	}
}

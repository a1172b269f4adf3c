/*
 * Picks at most one principal of the current tag relative to the page subject, where principals
 * are the participants marked principal that the person filter shows for the tag. Without
 * OmitSubject it returns the subject if the subject is a principal, and otherwise the first
 * principal. With OmitSubject it returns the first principal other than the subject, or the second
 * principal when the subject is not one.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PeopleHandlerCurrent : PeopleHandler
	{
		private readonly PersonFilter _personFilter;

		public PeopleHandlerCurrent(FormatterContext context, string parameters)
			: base(context, parameters)
		{
			VariableContext variableContext = context.AppContext as VariableContext;
			this._personFilter = variableContext.OutputContext.PersonFilter;
		}

		public override List<Participant> GetParticipants(FormatterContext context)
		{
			// Get the person.
			VariableContext variableContext = context.AppContext as VariableContext;

			List<Participant> people = new List<Participant>();

			Tag tag = variableContext.Tag;
			Participant subject = tag.Participants.Get(variableContext.OutputContext.Subject);
			List<Participant> principals = GetPrincipals(tag);

			if (OmitSubject == false)
			{
				if (subject.IsPrincipal)
				{
					people.Add(subject);
				}
				else if (principals.Count > 0)
				{
					people.Add(principals[0]);
				}
			}
			else
			{
				if (subject.IsPrincipal)
				{
					for (int i = 0; i < principals.Count; ++i)
					{
						if (principals[i] != subject)
						{
							people.Add(principals[i]);
							break;
						}
					}
				}
				else
				{
					// For principals A and B, with the subject only a witness, this returns B.
					if (principals.Count > 1)
					{
						people.Add(principals[1]);
					}
				}
			}

			return people;
		}

		private List<Participant> GetPrincipals(Tag tag)
		{
			List<Participant> principals = new List<Participant>();

			foreach (Participant participant in tag.Participants)
			{
				if (participant.IsPrincipal)
				{
					if (this._personFilter.ShowTag(participant, tag))
					{
						principals.Add(participant);
					}
				}
			}

			return principals;
		}
	}
}

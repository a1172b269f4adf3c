/*
 * Supplies every participant of the current tag that the person filter shows for that tag, in tag
 * order, skipping the page subject when OmitSubject is set. A participant without a label gets one
 * from the tag, stored on the participant itself, and PersonIndex can narrow the result to one
 * entry. A missing tag yields an empty list.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PeopleHandlerAll : PeopleHandler
	{
		public PeopleHandlerAll(FormatterContext context, string parameters)
			: base(context, parameters)
		{
		}

		public override List<Participant> GetParticipants(FormatterContext context)
		{
			VariableContext variableContext = context.AppContext as VariableContext;

			List<Participant> participants = new List<Participant>();
			Tag tag = variableContext.Tag;
			if (tag == null)
			{
				return participants;
			}

			foreach (Participant participant in tag.Participants)
			{
				if (OmitSubject)
				{
					if (participant.Person == variableContext.OutputContext.Subject)
					{
						continue;
					}
				}
				if (variableContext.OutputContext.PersonFilter.ShowTag(participant, tag))
				{
					if (participant.Label == null)
					{
						participant.SetLabel(tag);
					}
					participants.Add(participant);
				}
			}

			participants = FilterParticipantByIndex(participants);

			return participants;
		}
	}
}

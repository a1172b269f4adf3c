/*
 * Supplies the tag's non-principal participants that the person filter shows for the tag, leaving
 * out the page subject when OmitSubject is set. Unlabelled participants get a label from the tag,
 * stored on the participant. A non-zero PersonIndex keeps only that one entry, counted after
 * filtering.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PeopleHandlerNonPrincipals : PeopleHandler
	{
		public PeopleHandlerNonPrincipals(FormatterContext context, string parameters)
			: base(context, parameters)
		{
		}

		public override List<Participant> GetParticipants(FormatterContext context)
		{
			VariableContext variableContext = context.AppContext as VariableContext;

			List<Participant> participants = new List<Participant>();
			Tag tag = variableContext.Tag;
			foreach (Participant participant in tag.Participants)
			{
				if (!participant.IsPrincipal)
				{
					if (variableContext.OutputContext.PersonFilter.ShowTag(participant, tag))
					{
						if (OmitSubject)
						{
							if (participant.Person == variableContext.OutputContext.Subject)
							{
								continue;
							}
						}

						if (participant.Label == null)
						{
							participant.SetLabel(tag);
						}
						participants.Add(participant);
					}
				}
			}

			participants = FilterParticipantByIndex(participants);

			return participants;
		}
	}
}

/*
 * For principals, shows the label of the current tag's type, with the primary marker added when
 * requested and the participant is primary. For other participants, shows their own role label.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonRoleLabelOrTagLabelHandler: PersonValueHandler
	{
		private const string kOptionAddPrimaryMarker = "PM";

		private readonly string _marker;

		public PersonRoleLabelOrTagLabelHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
			var newParameters = new CodeAndParameters( parameters );
			// Only the first code is checked. PM loads the marker from strings; otherwise the
			// marker is empty and never added.
			_marker = newParameters.Code == kOptionAddPrimaryMarker
				? ( context.AppContext as VariableContext ).OutputContext.PropertiesContext.GetStringsValue( "strings-person-entry.primary-indicator" )
				: string.Empty;
		}

		#region Handler Methods

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			if( participant.IsPrincipal )
			{
				if( variableContext.Tag != null )
				{
					var text = variableContext.Tag.TagType.Label;
					if( participant.IsPrimary && !_marker.IsNullOrEmpty() )
					{
						text += _marker;
					}
					return text;
				}
			}
			else
			{
				return participant.Label;
			}

			// A principal with no current tag yields empty.
			return string.Empty;
		}

		#endregion
	}
}

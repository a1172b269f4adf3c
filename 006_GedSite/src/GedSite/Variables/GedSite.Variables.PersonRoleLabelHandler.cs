/*
 * Returns a participant's role label, optionally lowercasing its first non-space letter and
 * leaving out roles that the options exclude. The constructor reads the option codes and whether
 * the variable code is the witness-only form. GetPersonValue checks IsLabelOfInterest before
 * returning the label. An empty result lets the base list logic skip that participant.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal sealed class PersonRoleLabelHandler: PersonValueHandler
	{
		private const string kParameterLowercaseFirst = "LF";

		private const string kParameterOmitPrincipal = "ORP";

		private const string kParameterOmitWitness = "ORW";

		private readonly bool _forWitnessOnly;

		private readonly bool _lowercaseFirst;

		private readonly bool _omitRolePrincipal;

		private readonly bool _omitRoleWitness;

		public PersonRoleLabelHandler( FormatterContext context, string parameters ): base( context, parameters )
		{
			// Case-sensitive suffix check; in this mode principals are never shown.
			_forWitnessOnly = context.CurrentCode.EndsWith( "WRL" );

			while( parameters.Length > 0 )
			{
				var newParameters = new CodeAndParameters( parameters );
				// Unrecognised codes are skipped without error.
				switch( newParameters.Code )
				{
				case kParameterLowercaseFirst:
					_lowercaseFirst = true;
					break;

				case kParameterOmitPrincipal:
					_omitRolePrincipal = true;
					break;

				case kParameterOmitWitness:
					_omitRoleWitness = true;
					break;

				}
				parameters = newParameters.Parameters;
			}
		}

		#region Handler Methods

		public override string GetPersonValue(FormatterContext context, Participant participant)
		{
			if(! IsLabelOfInterest( participant ) )
			{
				return string.Empty;
			}

			var label = participant.Label;
			if( _lowercaseFirst )
			{
				label = label.LowercaseFirstNonSpace();
			}

			return label;
		}

		#endregion

		#region Private Methods

		private bool IsLabelOfInterest(Participant participant)
		{
			if( participant.IsPrincipal )
			{
				if( _forWitnessOnly )
				{
					return false;
				}

				if( _omitRolePrincipal )
				{
					// Matches the role by name in any case or by the code "00001"; other principal
					// roles still show.
					if( participant.Role.EqualsIgnoreCase( "principal" ) || participant.Role.Equals( "00001" ) )
					{
						return false;
					}
				}
			}
			else if( _omitRoleWitness )
			{
				// Witness filtering applies only to non-principals, matching by name in any case
				// or by "00002".
				if( participant.Role.EqualsIgnoreCase( "witness" ) || participant.Role.Equals( "00002" ) )
				{
					return false;
				}
			}

			return true;
		}

		#endregion
	}
}

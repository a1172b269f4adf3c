/*
 * Maps a year alias onto the T:D:Y variable, appending any parameters after a colon. Parameters
 * "x" give "T:D:Y:x", and none give "T:D:Y".
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal class AliasHandlerTagYear : AliasHandler
	{
		public AliasHandlerTagYear(FormatterContext context, string parameters) : base(context, parameters)
		{
		}


		public override string GetAlias(string code, string parameters)
		{
			if (string.IsNullOrEmpty(parameters))
				return "T:D:Y";

			return "T:D:Y:" + parameters;
		}
	}
}

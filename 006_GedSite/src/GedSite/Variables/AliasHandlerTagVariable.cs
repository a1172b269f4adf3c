using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	/// <summary>
	/// T:{variable-name} is a shortened form of T:D:{variable-name}
	/// so {birth-date-1} is equivalent to T:D:birth-date-1
	/// </summary>
	internal class AliasHandlerTagVariable : AliasHandler
	{
		public AliasHandlerTagVariable(FormatterContext context, string parameters) : base(context, parameters)
		{
		}


		public override string GetAlias(string code, string parameters)
		{
			if (!string.IsNullOrEmpty(parameters))
			{
				return "T:" + code + ":" + parameters;
			}
			else
			{
				return "T:" + code;
			}
		}
	}
}

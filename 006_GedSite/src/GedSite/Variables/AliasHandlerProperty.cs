using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	/// <summary>
	/// Provides for alias translations in which the code relates to a property value
	/// in the strings collection. That is, $x is translated to PROP:x.
	/// </summary>
	internal class AliasHandlerProperty : AliasHandler
	{
		public AliasHandlerProperty(FormatterContext context, string parameters)
			: base(context, parameters)
		{
		}


		public override string GetAlias(string code, string parameters)
		{
			return code switch
			{
				"PARA" => "PROP:strings-sentences.new-paragraph",
				"BR" => "PROP:strings-sentences.break",
				_ => string.Concat("PROP:", code),
			};
		}
	}
}

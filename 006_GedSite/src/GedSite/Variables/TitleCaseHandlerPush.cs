/*
 * Pushes a capitalizing transform, built once for the variable context's language, onto the
 * formatter context's transform stack on each Emit; it writes no text itself and Emit always
 * returns true.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	/// <summary>
	/// Capitalizes the first letter of each word in a string
	/// </summary>
	public sealed class TitleCaseHandlerPush : IVariableHandler
	{
		private readonly TransformCapitalize _transform;

		public TitleCaseHandlerPush(FormatterContext context, string parameters)
		{
			Handler = this;
			// AppContext must be a VariableContext, or the null cast makes reading Language throw
			// here.
			string lang = (context.AppContext as VariableContext).Language;
			_transform = new TransformCapitalize(lang);
		}

		public IVariableHandler Handler { get; }
		public bool IncludePrefix { get => false; set { } }

		public bool Emit(FormatterContext context, string parameters)
		{
			context.Transforms.Push(_transform);
			return true;
		}
	}
}

/*
 * Reports whether a parsed emitter list opens with the CONTINUATION variable. An empty list, or
 * one starting with any other emitter, gives false.
 */
using CalnoVia.VariableFormatter;

namespace GedSite
{

	internal static class VariableExtensions
	{
		public static bool IsContinuation(this List<IEmitter> items)
		{
			if (items.Count > 0 && items[0] is EmitVariable emitVariable)
			{
				return emitVariable.VariableText.Equals("CONTINUATION");
			}
			else
			{
				return false;
			}
		}
	}
}

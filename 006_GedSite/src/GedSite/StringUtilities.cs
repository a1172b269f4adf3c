/*
 * Turns Environment.NewLine sequences into <br/> tags, but leaves text untouched when it contains
 * a role-template div; the StringBuilder overload checks and replaces only from startIndex onward.
 */
using System;
using System.Text;
using CalnoVia.Text;

namespace GedSite
{
	internal static class StringUtilities
	{
		private const string kRoleTemplatePrefix = "<div class=\"gs-rt ";


		public static void ReplaceNewLinesWithBreak(StringBuilder sb, int startIndex)
		{
			if (sb.IndexOf(kRoleTemplatePrefix, startIndex, false) != -1)
			{
				return;
			}
			_ = sb.Replace(Environment.NewLine, "<br/>", startIndex, sb.Length - startIndex);
		}


		public static string ReplaceNewLinesWithBreak(string s)
		{
			return s.Contains(kRoleTemplatePrefix) ? s : s.Replace(Environment.NewLine, "<br/>");
		}
	}
}

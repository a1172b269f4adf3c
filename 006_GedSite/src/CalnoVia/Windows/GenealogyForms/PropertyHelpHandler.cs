using System;
using CalnoVia.Windows;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Passes requests for help (F1 in any window) to the one window that shows help pages.
    /// </summary>
    public static class PropertyHelpHandler
    {
        /// <summary>Raised for each request, with the key of the topic.</summary>
        public static event EventHandler<HelpRequestedByKeyEventArgs> PropertyHelpRequested;

        public static void DoPropertyHelpRequested(object sender, string key)
        {
            PropertyHelpRequested?.Invoke(sender, new HelpRequestedByKeyEventArgs(key));
        }
    }
}

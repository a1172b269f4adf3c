using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite;
using GedSite.Variables;

namespace CalnoVia.FamilyHistorian
{
    /// <summary>
    /// Formats the variables of Family Historian source templates. The parser maps the template's data
    /// references to the names of the source's parts (TITLE, NOTE, TEXT…) and of its repository's parts
    /// (Repository.Name, Repository.Address…); the parts are set with SetParts("default", …) and
    /// SetParts("Repository", …). Codes with a registered handler go to that handler. The dispatcher
    /// itself emits like the handler of its code.
    /// </summary>
    public sealed class SourceDispatcher : PartsDispatcher
    {
        /// <param name="dateFormatterContext">the output context while a book is written, else the date formats alone (while loading)</param>
        public SourceDispatcher(IDateFormatterContext dateFormatterContext)
            : base(dateFormatterContext)
        {
        }

        /// <summary>
        /// Registers the handlers of the codes that Family Historian templates use beside the parts.
        /// </summary>
        public override void RegisterHandlers()
        {
            RegisterHandler("stop", typeof(ConditionalPeriodHandlerHtml));
        }
    }
}

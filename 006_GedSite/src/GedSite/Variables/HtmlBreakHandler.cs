/*
 * Emits a line break into the page text, or moves a shared nesting depth that changes what later
 * breaks emit. A handler built with the parameter ON or OFF (in any case) only raises or lowers
 * HtmlDepth on the shared VariableContext when it is emitted. Any other parameter makes a plain
 * break handler, which writes BreakTag while the depth is zero or below and a newline inside an ON
 * region. ON and OFF must be balanced, because each ON adds one level.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
    /// <summary>
    /// Variable handler which emits an '&lt;br&gt;' tag in HTML.
    /// </summary>
    internal sealed class HtmlBreakHandler : IVariableHandler
    {
        /// <summary>
        /// Set to +1 for ON, -1 for OFF, and 0 for any other parameter, which marks a break rather
        /// than a depth change.
        /// </summary>
        readonly int _delta;
        bool _includePrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlBreakHandler"/> class.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="parameters">The parameters.</param>
        public HtmlBreakHandler(FormatterContext context, string parameters)
        {
            Handler = this;
            if (parameters.EqualsIgnoreCase("ON"))
            {
                _delta = 1;
            }
            else if (parameters.EqualsIgnoreCase("OFF"))
            {
                _delta = -1;
            }
        }

        /// <summary>
        /// Gets the ready-to-use IVariableHandler interface.
        /// Ordinarily this is simply a reference to this instance,
        /// but the handler may chose to return a proxy.</summary>
        public IVariableHandler Handler { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the result from emitting
        /// this variable should include the prefix text.
        /// </summary>
        public bool IncludePrefix
        {
            get => _includePrefix;
            set => _includePrefix = value;
        }

        /// <summary>
        /// Method which processes the variable and emits text.
        /// </summary>
        /// <param name="context">The current formatting context.</param>
        /// <param name="parameters">The parameters for this variable.</param>
        /// <returns>false if no value available to format, otherwise true.</returns>
        public bool Emit(FormatterContext context, string parameters)
        {
            var variableContext = context.AppContext as VariableContext;
            if (_delta == 0)
            {
                // Example: ON, break, OFF, break emits a newline at depth 1 and then BreakTag at
                // depth 0; an unmatched OFF leaves the depth at -1, which still emits the tag.
                if (variableContext.HtmlDepth <= 0)
                {
                    context.StringBuilder.Append(variableContext.BreakTag);
                }
                else
                {
                    context.StringBuilder.AppendLine();
                }
            }
            else
            {
                variableContext.HtmlDepth += _delta;
            }

            return true;
        }
    }
}

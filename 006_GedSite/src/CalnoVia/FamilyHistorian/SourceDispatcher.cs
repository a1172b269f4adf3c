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
    public sealed class SourceDispatcher : IVariableDispatcher, IVariableHandler
    {
        private const string kDefaultGroup = "default";

        private readonly Dictionary<string, Type> _handlers = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, INamedParts> _partsGroups = new(StringComparer.OrdinalIgnoreCase);

        /// <param name="dateFormatterContext">the output context while a book is written, else the date formats alone (while loading)</param>
        public SourceDispatcher(IDateFormatterContext dateFormatterContext)
        {
            AppContext = dateFormatterContext is OutputContext outputContext ? new VariableContext(outputContext) : dateFormatterContext;
        }

        public IVariableHandler Handler => this;

        public bool IncludePrefix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether parts are written by the HtmlPartsHandler (as HTML, with its
        /// DATE and GRID options) rather than as plain text.
        /// </summary>
        public bool UsePartHandler { get; set; }

        public ITextHandler TextHandler { get; set; }

        public object AppContext { get; private set; }

        public int HandlerCount => _handlers.Count;

        public void SetAppContext(object appContext)
        {
            AppContext = appContext;
        }

        /// <summary>
        /// Registers the handlers of the codes that Family Historian templates use beside the parts.
        /// </summary>
        public void RegisterHandlers()
        {
            RegisterHandler("stop", typeof(ConditionalPeriodHandlerHtml));
        }

        public void RegisterHandler(string code, Type handlerType)
        {
            _handlers[code] = handlerType;
        }

        /// <summary>
        /// Gets the handler of a code: a registered handler; a part of another group for <c>Group.Part</c>
        /// (e.g. Repository.Name); else a part of the source.
        /// </summary>
        public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
        {
            var codeAndParameters = new CodeAndParameters(parameters);
            if (_handlers.TryGetValue(codeAndParameters.Code, out var handlerType))
            {
                context.CurrentCode = codeAndParameters.Code;
                var handler = (IVariableHandler)Activator.CreateInstance(handlerType, context, codeAndParameters.Parameters);
                return handler.Handler;
            }
            var (group, part, count) = codeAndParameters.Code.SplitAt('.');
            if (count == 2)
            {
                return new NamedPartsHandler(context, part, group, null).Handler;
            }
            if (UsePartHandler)
            {
                return new HtmlPartsHandler(context, parameters).Handler;
            }
            return new NamedPartsHandler(context, codeAndParameters.Code, string.Empty, null).Handler;
        }

        public ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
        {
            throw new NotSupportedException("Switch operator '" + emitter.SwitchOperator + "'");
        }

        public bool Emit(FormatterContext context, string parameters)
        {
            return GetItemHandler(context, parameters).Emit(context, parameters);
        }

        public INamedParts GetParts(string group)
        {
            if (_partsGroups.TryGetValue(group, out var parts) || _partsGroups.TryGetValue(kDefaultGroup, out parts))
            {
                return parts;
            }
            return null;
        }

        public void SetParts(string group, INamedParts parts)
        {
            _partsGroups[group] = parts;
        }
    }
}

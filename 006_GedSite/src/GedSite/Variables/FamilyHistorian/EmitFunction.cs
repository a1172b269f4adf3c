/*
 * Represents a function-call node in a parsed template expression. It maps the function name to an
 * IFunction implementation and acts both as an emitter that writes output and as an expression
 * whose value can be read as a boolean, an integer or text. Emit stores the formatter context on
 * the adapter before calling the function, and the parameterless ValueAs properties later read
 * that stored context, so they return false, 0 or "" until some Emit has set it. A name that
 * matches no known function is logged and mapped to NOP.
 */
using System.Collections.Generic;
using CalnoVia.Utility;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class EmitFunction : CalnoVia.VariableFormatter.Emitter, IExpression, CalnoVia.VariableExpression.Expressions.IBooleanExpression, CalnoVia.VariableExpression.Expressions.IIntegerExpression
    {
        private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

        /// <summary>
        /// Passed on to the functions that take an adapter, and cast to Adapter here to reach the
        /// stored formatter context.
        /// </summary>
        readonly IAdapter _adaptor;
        readonly string _name;

        public EmitFunction(IAdapter adaptor, string name, List<IExpression> parameters)
            : base(CalnoVia.VariableFormatter.TokenType.FunctionCall)
        {
            _adaptor = adaptor;
            _name = name;
            // Must come after the _adaptor assignment, because GetFunction passes _adaptor to the
            // functions that take one.
            Function = GetFunction(name);
            Parameters = parameters;
        }

        public IFunction Function { get; private set; }
        public List<IExpression> Parameters { get; private set; }

        public override bool Emit(FormatterContext context)
        {
            // The ValueAs properties read the context from the adapter, so it is stored before the
            // function runs.
            Adapter adapter = _adaptor as Adapter;
            if (adapter != null) adapter.Context = context;


            // The length before the call marks the seam between the earlier text and whatever the
            // function appends.
            int originalLength = context.StringBuilder.Length;

            bool found = Function.CallOuter(context, Parameters);

            // Punctuation at the seam is adjusted only when the function actually appended text.
            if (originalLength < context.StringBuilder.Length)
            {
                context.StringBuilder.AdjustSeamPunctuation(originalLength, context.PunctuationHandler);
            }
            return found;
        }

        public ExpressionType ExpressionType
        {
            get { return Function.ExpressionType; }
        }

        /// <summary>
        /// Uses the context stored by the latest Emit. With no Adapter, or no context yet, it
        /// yields false without calling the function.
        /// </summary>
        public bool ValueAsBoolean
        {
            get
            {
                var adapter = _adaptor as Adapter;
                return adapter != null && adapter.Context != null && GetValueAsBoolean(adapter.Context);
            }
        }

        public bool GetValueAsBoolean(FormatterContext context)
        {
            return Function.CallBoolean(context, Parameters);
        }

        public int ValueAsInteger
        {
            get
            {
                var adapter = _adaptor as Adapter;
                return adapter?.Context != null ? GetValueAsInteger(adapter.Context) : 0;
            }
        }

        public int GetValueAsInteger(FormatterContext context)
        {
            return Function.CallInteger(context, Parameters);
        }

        public string ValueAsString
        {
            get
            {
                var adapter = _adaptor as Adapter;
                return adapter?.Context != null ? GetValueAsString(adapter.Context) : "";
            }
        }

        public string GetValueAsString(FormatterContext context)
        {
            return Function.CallString(context, Parameters);
        }

        /// <summary>
        /// Lookup ignores case through ToLower, so "TextIf" and "textif" select the same
        /// implementation. Each call creates a new instance, so a function that caches its
        /// parameters keeps them for one call node.
        /// </summary>
        private IFunction GetFunction(string name)
        {
            switch (name.ToLower())
            {
                case "ageat":
                    return new AgeAt(_adaptor);
                case "bool":
                    return new Bool();
                case "combinetext":
                    return new CombineText();
                case "containstext":
                    return new ContainsText();
                case "calc":
                    return new Calc();
                case "diff":
                    return new Diff();
                case "exists":
                    return new Exists();
                case "fieldtext":
                    return new FieldText(_adaptor);
                case "getlabelledtext":
                    return new GetLabelledText();
                case "lefttext":
                    return new LeftText();
                case "midtext":
                    return new MidText();
                case "numberif":
                    return new NumberIf();
                case "parentage":
                    return new Parentage(_adaptor);
                case "recordid":
                    return new RecordId(_adaptor);
                case "righttext":
                    return new RightText();
                case "section":
                    return new Section();
                case "sex":
                    return new Sex(_adaptor);
                case "text":
                    return new Text();
                case "textif":
                    return new TextIf();
                case "textlen":
                    return new TextLen();
                case "textpart":
                    return new TextPart();
                case "tolower":
                    return new ToLower();
                case "toupper":
                    return new ToUpper();
                case "witness":
                    return new Witness(_adaptor);
                case "year":
                    return new Year(_adaptor);
                default:
                    log.Error($"Unsupported function '{name}'");
                    return new NOP();
            }

        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            Print(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Writes the call back in source form; for example, name "Diff" with two parameters prints
        /// as Diff(p1, p2), with each parameter printed by its own Print.
        /// </summary>
        public void Print(System.Text.StringBuilder sb)
        {
            sb.Append(_name);
            sb.Append('(');
            for (int i = 0; i < Parameters.Count; ++i)
            {
                if (i > 0)
                    sb.Append(", ");

                Parameters[i].Print(sb);
            }
            sb.Append(')');
        }
    }
}

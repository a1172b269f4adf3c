/*
 * Implements text, length and year functions for the variable expression evaluator. Each class
 * answers the IFunction calls for boolean, integer, inline output and string use by routing them
 * through one private GetResult, which checks the argument count and evaluates arguments with
 * FamilyHistorianParameters. The CallOuter methods append to the context's StringBuilder only when
 * the result is non-empty or non-zero, and return whether they wrote anything. TextIf, TextPart,
 * Witness and Year keep argument expressions in fields built on their first call and reuse them on
 * later calls. Witness and Year build an Identifier through the adapter from a derived reference
 * name.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;
using CalnoVia.Text;

namespace GedSite.Variables.FamilyHistorian
{
    /// <summary>
    /// Generates string representation of data reference instance parameter 1.
    /// </summary>
    internal class Text: IFunction
    {
        /// <summary>
        /// The same message is used both for the ParserException on a wrong argument count and for
        /// the UnsupportedException from CallInteger.
        /// </summary>
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Text()'";

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            // True only when the resolved text is non-empty.
            return !GetResult(context, parameters).IsNullOrEmpty();
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            // A string function has no integer form, so integer use is rejected outright.
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }
            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private static string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            // Exactly one argument: the expression whose text is returned.
            if (parameters.Count != 1)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            return FamilyHistorianParameters.GetString(context, parameters[0]);
        }
    }

    /// <summary>
    /// Function that returns one of two texts depending on a condition.
    /// </summary>
    internal class TextIf: IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'TextIf()'";

        /// <summary>
        /// Expression for the 'no' branch. It is filled on the first call from the third argument,
        /// or with an empty string value when only two arguments were given, and is then reused by
        /// every later call on this instance.
        /// </summary>
        private IExpression? _textIfNo;

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return !GetResult(context, parameters).IsNullOrEmpty();
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }
            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            // Two or three arguments: the condition, the text when true, and an optional text when
            // false. The count is checked on every call, before the cached branch is used.
            if (parameters.Count < 2 || parameters.Count > 3)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            if (_textIfNo == null)
            {
                InitializeParameters(parameters);
            }

            bool result = FamilyHistorianParameters.GetBoolean(context, parameters[0]);
            // Only the chosen branch is evaluated, e.g. TextIf(cond, 'a') with a false cond
            // evaluates the empty default and returns an empty string.
            return result ? FamilyHistorianParameters.GetString(context, parameters[1]) : FamilyHistorianParameters.GetString(context, _textIfNo!);
        }

        private void InitializeParameters(List<IExpression> parameters)
        {
            if (parameters.Count > 2)
            {
                _textIfNo = parameters[2];
            }
            else
            {
                _textIfNo = new StringValue(string.Empty);
            }
        }
    }

    /// <summary>
    /// Gets the length of a text value.
    /// </summary>
    internal class TextLen: IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'TextLen()'";

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Integer;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            // True when the text has at least one character.
            return GetResult(context, parameters) > 0;
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            // A zero length writes nothing and reports false, so an empty value leaves no '0' in
            // the output.
            int result = GetResult(context, parameters);
            if (result > 0)
            {
                context.StringBuilder.Append(result);
            }

            return result > 0;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            // Unlike CallOuter, string use returns '0' for empty text.
            return GetResult(context, parameters).ToString();
        }

        private static int GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count != 1)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            string text = FamilyHistorianParameters.GetString(context, parameters[0]);
            // Length of the evaluated text, counted in UTF-16 code units.
            return text.Length;
        }
    }

    /// <summary>
    /// Function that extracts comma-separated parts of a text.
    /// </summary>
    internal class TextPart: IFunction
    {
        /// <summary>
        /// Keywords choosing order and tidying: STD and TIDY keep the original order, REV and
        /// TIDY_REV reverse it, and the TIDY forms drop empty parts.
        /// </summary>
        private const string kKeywordStd = "STD";
        private const string kKeywordRev = "REV";
        private const string kKeywordTidy = "TIDY";
        private const string kKeywordTidyRev = "TIDY_REV";
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'TextPart()'";

        /// <summary>
        /// Argument expressions for the part count and the keyword, or their defaults of 1 and STD.
        /// Both are filled together on the first call and reused afterwards.
        /// </summary>
        private IExpression? _count;
        private IExpression? _keyword;

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return !GetResult(context, parameters).IsNullOrEmpty();
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }

            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            // Arguments: the text, a 1-based start part, an optional count and an optional
            // keyword.
            if (parameters.Count < 2 || parameters.Count > 4)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            // Checks _count alone because InitializeParameters sets _count and _keyword together.
            if (_count == null)
            {
                InitializeParameters(parameters);
            }

            string text = FamilyHistorianParameters.GetString(context, parameters[0]);
            // Empty text returns at once, before the count and keyword are evaluated.
            if (text.IsNullOrEmpty())
            {
                return text;
            }

            int partStart = FamilyHistorianParameters.GetInteger(context, parameters[1]);
            int partCount = FamilyHistorianParameters.GetInteger(context, _count!);
            // The keyword expression is evaluated on each call, so a keyword taken from a variable
            // can differ between calls.
            string keyword = FamilyHistorianParameters.GetString(context, _keyword!);
            // Split keeps empty entries, so 'A,,C' gives three parts with an empty middle one;
            // each part is trimmed only when it is copied out.
            string[] parts = text.Split(',');

            // Requesting one part forces STD, so an unrecognised keyword does not throw in that
            // case.
            if (partCount == 1)
            {
                keyword = kKeywordStd;
            }

            if (partStart < 0)
            {
                partStart = parts.Length + partStart + 1; // e.g. -1 == last item, -2 == second last item
                // With a negative start, a count of 0 means everything from the first part up to
                // the referenced one.
                if (partCount == 0)
                {
                    partCount = partStart;
                }

                if (partCount > 1)
                {
                    // Moves the start back so the range ends at the referenced part. For example,
                    // with 4 parts, start -2 becomes 3, and a count of 2 moves it to 2, giving
                    // parts 2 and 3.
                    partStart -= System.Math.Min(parts.Length, partCount) - 1;
                }
            }
            else if (partCount == 0)
            {
                // A non-negative start with count 0 takes every part from the start onward; the
                // end is clamped to the number of parts later.
                partCount = parts.Length;
            }

            // Start 0, or a negative start reaching past the first part (e.g. -6 with 4 parts
            // gives -1), yields an empty string.
            if (partStart <= 0)
            {
                return string.Empty;
            }

            // Converts the 1-based part number to an array index.
            partStart--;

            string result;
            // Keyword matching ignores case; any other keyword raises a ParserException.
            switch (keyword.ToUpper())
            {
                case kKeywordStd:
                    result = GetPartsForward(parts, partStart, partCount, false);
                    break;
                case kKeywordTidy:
                    result = GetPartsForward(parts, partStart, partCount, true);
                    break;
                case kKeywordRev:
                    result = GetPartsReverse(parts, partStart, partCount, false);
                    break;
                case kKeywordTidyRev:
                    result = GetPartsReverse(parts, partStart, partCount, true);
                    break;
                default:
                    throw new ParserException(kMissingOrInvalid);
            }

            return result;
        }

        /// <summary>
        /// Joins parts offset to offset+count-1 in order, with ', ' between them. The range is cut
        /// at the end of the array, and an offset past the end gives an empty string.
        /// </summary>
        private static string GetPartsForward(string[] parts, int offset, int count, bool tidy)
        {
            if (count == 1)
            {
                return offset < parts.Length ? parts[offset].Trim() : string.Empty;
            }

            StringBuilder namePart = new StringBuilder();
            // end is exclusive and never passes the array length, so a count larger than the
            // remaining parts stops at the last part.
            int end = offset + count < parts.Length ? offset + count : parts.Length;
            if (tidy)
            {
                // No empty values between separators.
                for (int index = offset; index < end; index++)
                {
                    string text = parts[index].Trim();
                    if (!text.IsNullOrEmpty())
                    {
                        // Add a comma between the parts.
                        if (namePart.Length > 0)
                        {
                            namePart.Append(", ");
                        }

                        namePart.Append(text);
                    }
                }
            }
            else
            {
                for (int index = offset; index < end; index++)
                {
                    string text = parts[index].Trim();
                    // Separators depend on position, not content, so empty parts still leave their
                    // commas.
                    if (index != offset)
                    {
                        namePart.Append(", ");
                    }

                    // Drops the trailing space of the separator before an empty part: ['A','
                    // ','C'] gives 'A,, C'.
                    if (text.IsNullOrEmpty() && namePart.Length > 0)
                    {
                        namePart.Length -= 1; // Remove the space
                    }

                    namePart.Append(text);
                }
            }

            return namePart.ToString();
        }

        /// <summary>
        /// Covers the same range as GetPartsForward but walks it from the last part back to the
        /// first, e.g. ['A','B','C'] with REV gives 'C, B, A'.
        /// </summary>
        private static string GetPartsReverse(string[] parts, int offset, int count, bool tidy)
        {
            if (count == 1)
            {
                return offset < parts.Length ? parts[offset].Trim() : string.Empty;
            }

            StringBuilder namePart = new StringBuilder();
            int end = offset + count < parts.Length ? offset + count : parts.Length;
            if (tidy)
            {
                // No empty values between separators.
                for (int index = end - 1; index >= offset; index--)
                {
                    string text = parts[index].Trim();
                    if (!text.IsNullOrEmpty())
                    {
                        // Add a comma between the parts.
                        if (namePart.Length > 0)
                        {
                            namePart.Append(", ");
                        }

                        namePart.Append(text);
                    }
                }
            }
            else
            {
                for (int index = end - 1; index >= offset; index--)
                {
                    string text = parts[index].Trim();
                    // Here the separator is added only once something has been written, so empty
                    // parts at the reversed start add no comma, e.g. ['A','B',''] gives 'B, A'.
                    if (namePart.Length > 0)
                    {
                        namePart.Append(", ");
                    }

                    if (text. IsNullOrEmpty() && namePart.Length > 0)
                    {
                        namePart.Length -= 1; // Remove the space
                    }

                    namePart.Append(text);
                }
            }

            return namePart.ToString();
        }

        private void InitializeParameters(List<IExpression> parameters)
        {
            if (parameters.Count > 2)
            {
                _count = parameters[2];
            }
            else
            {
                _count = new IntegerValue(1);
            }

            if (parameters.Count > 3)
            {
                // A bare identifier such as REV is taken as its name in text rather than looked
                // up; any other expression is evaluated on each call.
                _keyword = parameters[3] is Identifier id ? new StringValue(id.Name) : parameters[3];
            }
            else
            {
                _keyword = new StringValue(kKeywordStd);
            }
        }
    }

    /// <summary>
    /// Function that generates a lower case string.
    /// </summary>
    internal class ToLower: IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'ToLower()'";

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return !GetResult(context, parameters).IsNullOrEmpty();
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }
            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private static string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count != 1)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            string text = FamilyHistorianParameters.GetString(context, parameters[0]);
            // Uses the current culture's casing rules.
            return text.ToLower();
        }
    }

    /// <summary>
    /// Function that generates an upper case string.
    /// </summary>
    internal class ToUpper: IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'ToUpper()'";

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return !GetResult(context, parameters).IsNullOrEmpty();
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }
            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private static string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count != 1)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            string text = FamilyHistorianParameters.GetString(context, parameters[0]);
            // Casing follows the current culture, as in ToLower.
            return text.ToUpper();
        }
    }

    /// <summary>
    /// Function that generates the text of a witness data reference.
    /// </summary>
    internal class Witness: IFunction, IVariableProvider
    {
        private readonly IAdapter _adaptor;
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Witness()'";
        /// <summary>
        /// Identifier built on first use from the citation arguments and reused afterwards.
        /// </summary>
        private Identifier? _dataRef;

        public Witness(IAdapter adaptor)
        {
            _adaptor = adaptor;
        }

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }
        /// <summary>
        /// Reads _dataRef, so ResolveDataReference or one of the Call methods must run first.
        /// </summary>
        public string VariableName
        {
            get
            {
                return _dataRef!.Name;
            }

        }

        /// <summary>
        /// Lets the evaluator build the identifier before reading VariableName; calling it again
        /// after the first build does nothing.
        /// </summary>
        public void ResolveDataReference(FormatterContext context, List<IExpression> parameters)
        {
            if (_dataRef == null)
            {
                InitializeParameters(context, parameters);
            }
        }
        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            // Witness text has no boolean or integer form; only string and inline output are
            // supported.
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters);
            bool isValid = !result.IsNullOrEmpty();
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }

            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        private string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if(_dataRef == null)
            {
                InitializeParameters(context, parameters);
            }
            return FamilyHistorianParameters.GetString(context, _dataRef!);
        }

        private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
        {
            // Two or three arguments; the count is checked only when the identifier is first
            // built.
            if (parameters.Count < 2 || parameters.Count > 3)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            string citeRef = FamilyHistorianParameters.GetString(context, parameters[1]);
            // The type defaults to 1. Negative types are rejected, 0 or 1 leave the reference
            // unchanged, and larger types are appended, e.g. reference 5 with type 3 gives
            // identifier R:5:3.
            int type = 1;
            if(parameters.Count > 2)
            {
                type = FamilyHistorianParameters.GetInteger(context, parameters[2]);
                if(type < 0)
                {
                    throw new ParserException(kMissingOrInvalid);
                }
            }

            if(type > 1)
            {
                citeRef = citeRef + ":" + type.ToString();
            }

            // The identifier is created through the adapter with an R: prefix on the citation
            // reference.
            _dataRef = new Identifier(_adaptor, "R:" + citeRef);
        }
    }

    /// <summary>
    /// Gets the year value of a year of a valid date value.
    /// </summary>
    internal class Year: IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Year()'";
        private readonly IAdapter _adaptor;
        private Identifier? _dataRef;

        public ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Integer;
            }
        }

        public Year(IAdapter adaptor)
        {
            _adaptor = adaptor;
        }

        /// <inheritdoc cref="IFunction.CallBoolean"/>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            // Zero, which GetResult also returns for unparseable text, counts as false.
            return GetResult(context, parameters) != 0;
        }

        /// <inheritdoc cref="IFunction.CallInteger"/>
        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        /// <inheritdoc cref="IFunction.CallOuter"/>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            int year = GetResult(context, parameters);
            // Format D writes the plain decimal digits, with a minus sign for negative values.
            string result = year.ToString("D");
            bool isValid = year != 0;
            if (isValid)
            {
                context.StringBuilder.Append(result);
            }

            return isValid;
        }

        /// <inheritdoc cref="IFunction.CallString"/>
        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            // String use returns '0' when no year could be read, whereas CallOuter writes nothing.
            return GetResult(context, parameters).ToString("D");
        }

        private int GetResult(FormatterContext context, List<IExpression> parameters)
        {
            // Exactly one argument, checked on every call before the cached identifier is used.
            if (parameters.Count != 1)
            {
                throw new ParserException(kMissingOrInvalid);
            }

            // Built once, from the first call's argument.
            if (_dataRef == null)
            {
                InitializeParameters(context, parameters);
            }

            // Any value that does not parse as an integer, including empty text, yields 0.
            if (int.TryParse(FamilyHistorianParameters.GetString(context, _dataRef!), out int year))
            {
                return year;
            }

            return 0;
        }

        private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count > 0)
            {
                // The argument is used for its identifier name, not its value.
                string refName = parameters[0].GetIdentifierName(context);
                // References not already ending in :Y get :Y:NP appended, e.g. X becomes X:Y:NP
                // while X:Y is kept.
                if(!refName.EndsWith(":Y"))
                {
                    refName += ":Y:NP";
                }
                _dataRef = new Identifier(_adaptor, refName);
            }
            else
            {
                _dataRef = new Identifier(_adaptor, "Y:NP");
            }
        }
    }
}

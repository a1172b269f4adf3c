namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// The kind of value that an expression gives.
    /// </summary>
    public enum ExpressionType
    {
        String,
        Text,
        Boolean,
        Integer,
        BooleanOrString,
        IntegerOrBoolean
    }
}

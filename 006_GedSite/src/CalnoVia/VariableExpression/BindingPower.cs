namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// How tightly an operator binds its operands; a higher value binds tighter.
    /// </summary>
    public static class BindingPower
    {
        public const int Conditional = 1;
        public const int Logical = 2;
        public const int Comparison = 3;
        public const int Sum = 4;
        public const int Product = 5;
        public const int Prefix = 6;
        public const int Call = 7;
    }
}

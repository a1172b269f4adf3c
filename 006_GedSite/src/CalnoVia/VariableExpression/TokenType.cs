namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// The types of the tokens of an expression. The operators' text is given by Symbol().
    /// </summary>
    public enum TokenType
    {
        LeftParen,
        RightParen,
        Comma,
        Question,
        Colon,
        Plus,
        Minus,
        Star,
        Slash,
        Tilde,
        Bang,
        Equal,
        Less,
        Greater,
        LessEqual,
        GreaterEqual,
        EqualEqual,
        BangEqual,
        And,
        Or,
        Not,
        Identifier,
        Name = Identifier,
        Integer,
        Int = Integer,
        String,
        Eof
    }
}

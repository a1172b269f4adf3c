namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// Maps a data reference written in an expression (e.g. <c>%INDI.NAME%</c>) to the name of a variable.
    /// </summary>
    public interface IIdentifierResolver
    {
        string Resolve(string rawIdentifier);
    }
}

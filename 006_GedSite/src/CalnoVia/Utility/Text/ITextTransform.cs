namespace CalnoVia.Text
{
    /// <summary>
    /// A change applied to text as it is emitted (the formatter's stack of transforms).
    /// </summary>
    public interface ITextTransform
    {
        string Apply(string text);
    }
}

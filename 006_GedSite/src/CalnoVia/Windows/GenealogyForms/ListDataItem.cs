namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// An entry of a list or drop-down: the text shown, and a value of the caller's in <see cref="Tag"/>.
    /// </summary>
    public class ListDataItem
    {
        public ListDataItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace FlatCake.Menu;

/// <summary>
/// A tool strip button.
/// </summary>
public class ToolStripButtonHighlight : ToolStripButton
{
    /// <summary>
    /// Initializes a new instance of the ToolStripButtonHighlight class.
    /// </summary>
    /// <param name="text">The text to be displayed</param>
    public ToolStripButtonHighlight(string text)
        : base(text)
    {
    }
}

/*
 * Event data that carries a proposed text value. Because it derives from CancelEventArgs, a
 * handler sets Cancel to reject the value; the value itself is read-only after construction.
 */
using System.ComponentModel;

namespace FlatCake.Controls;

/// <summary>
/// Text validation event arguments.
/// </summary>
public class TextValidationEventArgs : CancelEventArgs
{
    private readonly string newValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextValidationEventArgs" /> class.
    /// </summary>
    /// <param name="newValue">New value.</param>
    public TextValidationEventArgs(string newValue)
    {
        this.newValue = newValue;
    }

    /// <summary>
    /// Gets the new value.
    /// </summary>
    public string NewValue => newValue;
}

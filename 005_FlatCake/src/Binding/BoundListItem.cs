/*
 * Bindable list entry holding a key, display text, tooltip and enabled flag. Each setter stores
 * its value and then raises PropertyChanged with the property's name, so bound controls can
 * refresh.
 */
using System.ComponentModel;

namespace FlatCake.Binding;

/// <summary>
/// Bound list item.
/// </summary>
public sealed class BoundListItem : IBoundListItem, INotifyPropertyChanged
{
    /// <summary>
    /// Strings start empty rather than null, and Enabled starts false until it is set.
    /// </summary>
    private string _key = string.Empty;
    private string _text = string.Empty;
    private string _tooltip = string.Empty;
    private bool enabled;

    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>The key.</value>
    public string Key
    {
        get => _key;
        set
        {
            // No equality check is made, so assigning the same key again still raises
            // PropertyChanged.
            this._key = value;
            this.NotifyPropertyChanged("Key");
        }
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>The text.</value>
    public string Text
    {
        get => _text;
        set
        {
            this._text = value;
            this.NotifyPropertyChanged("Text");
        }
    }

    /// <summary>
    /// Gets or sets the tool tip.
    /// </summary>
    /// <value>The tool tip.</value>
    public string ToolTip
    {
        get => _tooltip;
        set
        {
            this._tooltip = value;
            this.NotifyPropertyChanged("ToolTip");
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="BoundListItem"/> is enabled.
    /// </summary>
    /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
    public bool Enabled
    {
        get => enabled;
        set
        {
            this.enabled = value;
            this.NotifyPropertyChanged("Enabled");
        }
    }

    /// <summary>Occurs when a property value changes.</summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The handler list is read once with ?., so nothing is raised when there are no subscribers.
    /// The name strings passed in must match the property names for bindings to pick the changes
    /// up.
    /// </summary>
    private void NotifyPropertyChanged(string propertyName) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}

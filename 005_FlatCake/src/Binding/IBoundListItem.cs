/*
 * Contract for list items that expose display text and a settable enabled flag.
 */
namespace FlatCake.Binding;

public interface IBoundListItem
{
    string Text { get; }
    bool Enabled { get; set; }
}

/*
 * Handler signature for dropped-down events that carry plain EventArgs with the sender.
 */
namespace FlatCake.Controls;
public delegate void DroppedDownEventHandler(object sender, System.EventArgs e);

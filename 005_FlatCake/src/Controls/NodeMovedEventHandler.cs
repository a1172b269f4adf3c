/*
 * Handler signature for events that pass the sender and a NodeMovedEventArgs.
 */
namespace FlatCake.Controls;
public delegate void NodeMovedEventHandler(object sender, NodeMovedEventArgs e);

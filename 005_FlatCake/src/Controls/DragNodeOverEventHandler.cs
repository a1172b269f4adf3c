/*
 * Handler signature for events that pass the sender and a DragNodeOverEventArgs.
 */
namespace FlatCake.Controls;
public delegate void DragNodeOverEventHandler(object sender, DragNodeOverEventArgs e);

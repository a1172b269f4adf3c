/*
 * Keeps the Edit menu's items in step with whichever control has keyboard focus and carries out
 * the chosen command on that control. Menu items are registered by command and control handlers by
 * type. When the parent item is clicked, UpdateState finds the focused control, picks a handler by
 * walking its type hierarchy and enables items from the returned flags. When an item is clicked,
 * MenuItem_Click repeats the lookup and calls the matching handler method. Both paths record the
 * pressed modifier keys first, so handlers can read ModifierKeys through the manager passed to
 * them.
 */
using CalnoVia.Utility;
using CalnoVia.Windows;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using static CalnoVia.Windows.WinApi;

namespace CalnoVia.Menus
{
    /// <summary>EditMenuManager</summary>
    public sealed class EditMenuManager
    {
        /// <summary>
        /// Used by the default branch of MenuItem_Click; an undefined value such as
        /// (EditMenuCommand)99 gives "Unexpected Command 99".
        /// </summary>
        private const string kUnexpectedCommandErrorFormat = "Unexpected {0} {1}";

        private readonly IEditMenuControlHandler _doNothingHandler;
        /// <summary>
        /// Holds one item per command; commands with no registered item are skipped when enabling.
        /// </summary>
        private readonly Dictionary<EditMenuCommand, IEditMenuItem> _menuItems;
        /// <summary>
        /// Keyed by exact control type, but lookup falls back through base types, so one
        /// registration also covers subclasses that have none of their own.
        /// </summary>
        private readonly Dictionary<Type, IEditMenuControlHandler> _handlers;

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>Constructor</summary>
        public EditMenuManager(IEditMenuItem parent)
        {
            _menuItems = [];
            _handlers = [];
            _doNothingHandler = new DoNothingHandler();

            // Subscribing here means the enable state is recomputed each time the parent item
            // raises Click.
            parent.Click += UpdateState;
        }

        /// <summary>ModifierKeys</summary>
        public Keys ModifierKeys { get; private set; }

        /// <summary>AddMenuItem</summary>
        public void AddMenuItem(IEditMenuItem menuItem)
        {
            // Dictionary.Add throws ArgumentException if an item for the same command is already
            // registered.
            _menuItems.Add(menuItem.Command, menuItem);
            menuItem.Click += MenuItem_Click;
        }

        /// <summary>AddControlHandler</summary>
        public void AddControlHandler(Type type, IEditMenuControlHandler handler)
        {
            // Throws ArgumentException if the same type is registered twice.
            _handlers.Add(type, handler);
        }

        /// <summary>GetControlHandler</summary>
        private IEditMenuControlHandler GetControlHandler(Type type)
        {
            if (_handlers.TryGetValue(type, out IEditMenuControlHandler? handler))
            {
                log.Debug($"Using handler for {type.Name}");
                return handler;
            }

            // Recurses up the inheritance chain. For example, a class derived from ComboBox with
            // no entry of its own resolves to the ComboBox handler if one is registered. The
            // do-nothing handler is returned only after object, whose BaseType is null, is also
            // unmatched.
            Type? baseType = type.BaseType;
            if (baseType != null)
            {
                return GetControlHandler(baseType);
            }
            return _doNothingHandler;
        }

        /// <summary>UpdateState</summary>
        public void UpdateState(object? sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>UpdateState</summary>
        public void UpdateState()
        {
            try
            {
                nint focused = GetFocus();
                Control? control = GetFrameworkControl(focused);
                // If the focused window has no matching framework control, every item keeps its
                // current state.
                if (control == null) return;

                ModifierKeys = GetModifierKeys();
                IEditMenuControlHandler handler = GetControlHandler(control.GetType());
                EditMenuCommandState state = handler.GetCommandState(this, control);

                SetItemEnabled(EditMenuCommand.Undo, (state & EditMenuCommandState.UndoEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Redo, (state & EditMenuCommandState.RedoEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Cut, (state & EditMenuCommandState.CutEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Copy, (state & EditMenuCommandState.CopyEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Paste, (state & EditMenuCommandState.PasteEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Delete, (state & EditMenuCommandState.DeleteEnabled) != 0);
                SetItemEnabled(EditMenuCommand.SelectAll, (state & EditMenuCommandState.SelectAllEnabled) != 0);
                SetItemEnabled(EditMenuCommand.OpenEditor, (state & EditMenuCommandState.OpenEditorEnabled) != 0);
                // Both editor items share the OpenEditorEnabled flag, so they are always enabled
                // or disabled together.
                SetItemEnabled(EditMenuCommand.OpenEditorAlt, (state & EditMenuCommandState.OpenEditorEnabled) != 0);
                SetItemEnabled(EditMenuCommand.Custom1, (state & EditMenuCommandState.Custom1Enabled) != 0);
                SetItemEnabled(EditMenuCommand.Custom2, (state & EditMenuCommandState.Custom2Enabled) != 0);
                SetItemEnabled(EditMenuCommand.Custom3, (state & EditMenuCommandState.Custom3Enabled) != 0);
                SetItemEnabled(EditMenuCommand.Custom4, (state & EditMenuCommandState.Custom4Enabled) != 0);

            }
            catch (Exception ex)
            {
                // Failures are logged, not thrown, so an error in a handler does not propagate out
                // of the Click event. Items set before the failure keep their new state.
                log.Warn($"Unable to update edit menu state: {ex.Message}");
            }
        }

        /// <summary>GetModifierKeys</summary>
        private static Keys GetModifierKeys()
        {
            var modifierKeys = Keys.None;
            // VK_MENU is the Windows virtual-key code for the Alt key.
            if (IsKeyPressed(WinKeys.VK_CONTROL))
            {
                modifierKeys |= Keys.Control;
            }
            if (IsKeyPressed(WinKeys.VK_MENU))
            {
                modifierKeys |= Keys.Alt;
            }
            if (IsKeyPressed(WinKeys.VK_SHIFT))
            {
                modifierKeys |= Keys.Shift;
            }
            return modifierKeys;
        }

        private void SetItemEnabled(EditMenuCommand command, bool enabled)
        {
            if (_menuItems.TryGetValue(command, out var item))
            {
                item.Enabled = enabled;
            }
        }

        private void MenuItem_Click(object? sender, EventArgs e)
        {
            // Only IEditMenuItem senders are handled. Any other sender, or a focused window with
            // no framework control, makes the click a no-op.
            if (sender is not IEditMenuItem menuItem) return;
            nint focused = GetFocus();
            Control? control = GetFrameworkControl(focused);
            if (control == null) return;

            ModifierKeys = GetModifierKeys();
            IEditMenuControlHandler handler = GetControlHandler(control.GetType());
            switch (menuItem.Command)
            {
                // None is accepted and does nothing, unlike unknown values, which reach the
                // default branch.
                case EditMenuCommand.None:
                    break;
                case EditMenuCommand.Undo:
                    handler.Undo(this, control);
                    break;
                case EditMenuCommand.Redo:
                    handler.Redo(this, control);
                    break;
                case EditMenuCommand.Cut:
                    // The clipboard is emptied before cut and copy, so if the handler places
                    // nothing there, no earlier content remains.
                    Clipboard.Clear();
                    handler.Cut(this, control);
                    break;
                case EditMenuCommand.Copy:
                    Clipboard.Clear();
                    handler.Copy(this, control);
                    break;
                case EditMenuCommand.Paste:
                    handler.Paste(this, control);
                    break;
                case EditMenuCommand.Delete:
                    handler.Delete(this, control);
                    break;
                case EditMenuCommand.SelectAll:
                    handler.SelectAll(this, control);
                    break;
                case EditMenuCommand.OpenEditor:
                    handler.OpenEditor(this, control);
                    break;
                case EditMenuCommand.OpenEditorAlt:
                    handler.OpenEditorAlt(this, control);
                    break;
                case EditMenuCommand.Custom1:
                    handler.Custom1(this, control);
                    break;
                case EditMenuCommand.Custom2:
                    handler.Custom2(this, control);
                    break;
                case EditMenuCommand.Custom3:
                    handler.Custom3(this, control);
                    break;
                case EditMenuCommand.Custom4:
                    handler.Custom4(this, control);
                    break;
                default:
                    throw new ArgumentException(string.Format(kUnexpectedCommandErrorFormat,
                        nameof(menuItem.Command), menuItem.Command.ToString()));
            }
        }
    }
}

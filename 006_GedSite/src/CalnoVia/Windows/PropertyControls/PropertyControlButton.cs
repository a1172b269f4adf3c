/*
 * Shows a property that has no value as a single button, and runs the definition's handler when it
 * is clicked. Each click makes a new handler and finds its click method by reflection, preferring
 * ClickAsync over Click. The button stays disabled until the handler returns or its task
 * completes. Errors go to the log and to an error message box.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A button of the panel. A click makes the definition's handler (an
    /// <see cref="IPropertyButtonHandler"/> made with the context and the definition) and calls its
    /// Click(object) or awaits its ClickAsync(object), with the button as the sender.
    /// </summary>
    public class PropertyControlButton : PropertyControl
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly FlatButton _button;

        public PropertyControlButton(PropertiesContext propertiesContext, PropertyDefinitionButton definition)
            : base(propertiesContext, definition, 28)
        {
            Label.Visible = false;
            // The button carries the name itself, so the label row's height is removed from the
            // control.
            Height -= Label.Height;
            _button = new FlatButton { Dock = DockStyle.Left, Width = 220, Text = Label.Text };
            _button.Click += Button_Click;
            Editor.Controls.Add(_button);
        }

        /// <summary>A button has no value.</summary>
        public override string PropertyValue
        {
            get => string.Empty;
            set { }
        }

        public override void RefreshName()
        {
            base.RefreshName();
            if (_button != null)
            {
                _button.Text = Label.Text;
            }
        }

        private async void Button_Click(object sender, EventArgs e)
        {
            // A new handler is made on every click, so no state carries over from one click to the
            // next.
            var handler = PropertiesContext.Definitions.CreateHandler(Definition.Handler, PropertiesContext, Definition);
            var type = handler.GetType();
            // Disabling the button blocks a second click while an awaited ClickAsync is still
            // running; the finally block turns it back on even when the handler throws.
            _button.Enabled = false;
            try
            {
                if (type.GetMethod("ClickAsync", new[] { typeof(object) }) is MethodInfo clickAsync)
                {
                    await (Task)clickAsync.Invoke(handler, new object[] { _button });
                }
                else
                {
                    // A handler with neither method leaves the click without effect.
                    type.GetMethod("Click", new[] { typeof(object) })?.Invoke(handler, new object[] { _button });
                }
            }
            catch (Exception ex)
            {
                // Methods called through Invoke report their failures wrapped in
                // TargetInvocationException, so the inner exception's message is shown. An
                // exception thrown from an awaited task arrives unwrapped.
                var error = ex is TargetInvocationException { InnerException: not null } ? ex.InnerException : ex;
                log.Error("Button '{0}' failed: {1}", Key, error.ToString());
                // The static form is used, so the box is owned by the main window when a Messenger
                // instance exists.
                Messenger.ShowMsg(Messenger.MessageSeverity.Error, error.Message);
            }
            finally
            {
                _button.Enabled = true;
            }
        }
    }
}

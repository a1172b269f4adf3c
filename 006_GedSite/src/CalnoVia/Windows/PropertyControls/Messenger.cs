using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// The program's message boxes. The instance made by <see cref="CreateInstance"/> owns them to
    /// the main window and takes its texts from the names of the definitions ("ui.*" keys); the
    /// static <see cref="ShowMsg(MessageSeverity, string)"/> forms use that instance's window when
    /// there is one. The help key names the help topic of a message; it is written to the log.
    /// </summary>
    public class Messenger
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private static Messenger _instance;

        private readonly IWin32Window _owner;
        private readonly PropertiesContext _pc;

        public enum MessageSeverity
        {
            /// <summary>An outcome of the program's work, for information.</summary>
            Domain,
            Error,
            Question,
            Warning
        }

        private Messenger(IWin32Window owner, PropertiesContext propertiesContext)
        {
            _owner = owner;
            _pc = propertiesContext;
        }

        /// <summary>The caption of every message box.</summary>
        public static string ProgramName { get; set; } = ApplicationInformation.ApplicationName;

        public static Messenger CreateInstance(IWin32Window owner, PropertiesContext propertiesContext)
        {
            return _instance = new Messenger(owner, propertiesContext);
        }

        public static DialogResult ShowMsg(MessageSeverity severity, string text)
        {
            return ShowMsg(severity, text, MessageBoxButtons.OK, string.Empty);
        }

        public static DialogResult ShowMsg(MessageSeverity severity, string text, MessageBoxButtons buttons)
        {
            return ShowMsg(severity, text, buttons, string.Empty);
        }

        public static DialogResult ShowMsg(MessageSeverity severity, string text, MessageBoxButtons buttons, string helpKey)
        {
            return ShowMsg(GetIcon(severity), text, buttons, helpKey);
        }

        public static DialogResult ShowMsg(MessageBoxIcon icon, string text, MessageBoxButtons buttons)
        {
            return ShowMsg(icon, text, buttons, string.Empty);
        }

        public DialogResult ShowMessage(MessageSeverity severity, string text, MessageBoxButtons buttons, string helpKey)
        {
            return ShowMessage(_owner, severity, text, buttons, helpKey);
        }

        public DialogResult ShowMessage(IWin32Window owner, MessageSeverity severity, string text, MessageBoxButtons buttons, string helpKey)
        {
            return Show(owner, GetIcon(severity), text, buttons, helpKey);
        }

        /// <summary>Shows the name of <paramref name="nameKey"/> with its {n} filled from the arguments.</summary>
        public DialogResult ShowFormat(MessageSeverity severity, string nameKey, params object[] args)
        {
            return ShowFormat(severity, MessageBoxButtons.OK, nameKey, args);
        }

        public DialogResult ShowFormat(MessageSeverity severity, MessageBoxButtons buttons, string nameKey, params object[] args)
        {
            return ShowMessage(severity, string.Format(_pc.GetName(nameKey), args), buttons, GetHelpKey(nameKey));
        }

        /// <summary>Shows the name of <paramref name="nameKey"/>.</summary>
        public DialogResult Show(MessageSeverity severity, string nameKey)
        {
            return ShowMessage(severity, _pc.GetName(nameKey), MessageBoxButtons.OK, GetHelpKey(nameKey));
        }

        public DialogResult Show(MessageSeverity severity, MessageBoxButtons buttons, string helpKey, string nameKey)
        {
            return ShowMessage(severity, _pc.GetName(nameKey), buttons, helpKey);
        }

        private static DialogResult ShowMsg(MessageBoxIcon icon, string text, MessageBoxButtons buttons, string helpKey)
        {
            return Show(_instance?._owner, icon, text, buttons, helpKey);
        }

        private static DialogResult Show(IWin32Window owner, MessageBoxIcon icon, string text, MessageBoxButtons buttons, string helpKey)
        {
            log.Info("Message ({0}{1}): {2}", icon, string.IsNullOrEmpty(helpKey) ? string.Empty : ", help " + helpKey, text);
            DialogResult result = owner == null
                ? MessageBox.Show(text, ProgramName, buttons, icon)
                : MessageBox.Show(owner, text, ProgramName, buttons, icon);
            log.Info("Message answered {0}", result);
            return result;
        }

        private static MessageBoxIcon GetIcon(MessageSeverity severity)
        {
            switch (severity)
            {
                case MessageSeverity.Error:
                    return MessageBoxIcon.Error;
                case MessageSeverity.Question:
                    return MessageBoxIcon.Question;
                case MessageSeverity.Warning:
                    return MessageBoxIcon.Warning;
                default:
                    return MessageBoxIcon.Information;
            }
        }

        /// <summary>"ui.error-data-file-error" has the help topic "error-data-file-error".</summary>
        private static string GetHelpKey(string nameKey) => nameKey.StartsWith("ui.", System.StringComparison.Ordinal) ? nameKey.Substring(3) : nameKey;
    }
}

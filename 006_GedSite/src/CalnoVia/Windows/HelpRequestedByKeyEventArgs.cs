using System;

namespace CalnoVia.Windows
{
    /// <summary>
    /// Help asked for by key: a property key or the key of a window's help topic.
    /// </summary>
    public class HelpRequestedByKeyEventArgs : EventArgs
    {
        public HelpRequestedByKeyEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}

namespace CalnoVia.Windows
{
    /// <summary>The Windows virtual-key codes that <see cref="WinApi.IsKeyPressed"/> is asked about.</summary>
    public static class WinKeys
    {
        public const int VK_SHIFT = 0x10;
        public const int VK_CONTROL = 0x11;
        public const int VK_MENU = 0x12;
    }
}

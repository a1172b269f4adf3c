/*
 * Reads the colour mode the user chose in the Windows settings, from the registry values that
 * Windows keeps for it (managed code, so it also runs under Mono, where the value is normally
 * absent and light is assumed).
 */
using Microsoft.Win32;

namespace FlatCake.Native;

/// <summary>
/// Windows settings.
/// </summary>
public static class Windows
{
    private const string kPersonalizeKey = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

    /// <summary>
    /// Gets the colour mode: 0 for dark, 1 for light.
    /// </summary>
    /// <param name="system">True for the mode of the system (taskbar, start menu), false for the mode of applications.</param>
    public static int GetColorMode(bool system)
    {
        using var key = Registry.CurrentUser.OpenSubKey(kPersonalizeKey);
        return key?.GetValue(system ? "SystemUsesLightTheme" : "AppsUseLightTheme") is int mode ? mode : 1;
    }
}

namespace GedSite.ScriptLibrary
{
    using System;

    /// <summary>
    /// Represents the menu item location.  The default is no location.
    /// </summary>
    [Flags]
    public enum MenuLocation
    {
        /// <summary>
        /// The menu item is global.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// The menu item is at the top of the page.
        /// </summary>
        Top = 0x01,

        /// <summary>
        /// The menu item is at the menu bar of the page
        /// at the top of the page.
        /// </summary>
        MenuBar = 0x02,

        /// <summary>
        /// The menu item is in the side menu.
        /// </summary>
        SideMenu = 0x04,

        /// <summary>
        /// The menu item is at the bottom of the page.
        /// </summary>
        Bottom = 0x08,

        /// <summary>
        /// The menu item is at the top and bottom of the page.
        /// </summary>
        TopBottom = Top + Bottom,

        /// <summary>
        /// The menu item is at the menu bar and the bottom of the page.
        /// </summary>
        MenuBarBottom = MenuBar + Bottom,

        /// <summary>
        /// The menu item is at the side menu and bottom of
        /// the page, but not at the top of the page or menu bar.
        /// </summary>
        SideBottom = Bottom + SideMenu,

        /// <summary>The publisher's names; the page menus hold the previous/next page links.</summary>
        TopMenuBar = Top, LevelMenuBar = MenuBar, LevelSideMenu = SideMenu, LevelBottomMenu = Bottom,
        LeftPageMenu = 0x10, RightPageMenu = 0x20
    }
}

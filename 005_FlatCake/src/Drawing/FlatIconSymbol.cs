/*
 * Names the glyphs available for icon drawing as one flat enum with no explicit values, so members
 * take values from zero in declaration order: Accept is 0, Account is 1, Add is 2. Any code that
 * stores these values or maps them to characters by number therefore depends on the order shown
 * here.
 */
namespace FlatCake.Drawing;

/// <summary>
/// Represents the possible values for the font used when drawing symbols.
/// </summary>
public enum FlatIconSymbol
{
    /// <summary>
    /// Members are kept in case-insensitive alphabetical order. Inserting a new name in that order
    /// shifts the number of every member after it; for example, adding a name between Add and
    /// AddFriend moves AddFriend from 3 to 4.
    /// </summary>
    Accept, Account, Add, AddFriend, Admin, Airplane,
    AlignCenter, AlignLeft, AlignRight, AllApps, Attach,
    AttachCamera, Audio, Back, BackToWindow, BlockContact,
    Bold, Bookmarks, BrowsePhotos, Bullets, Calculator, Calendar,
    CalendarDay, CalendarReply, CalendarWeek, Camera, Cancel, Caption,
    CellPhone, Character, Clear, ClearSelection, Clock, ClosedCaption,
    ClosePane, Comment, Contact, Contact2, ContactInfo,
    ContactPresence, Copy, Crop, Cut, Delete, Directions,
    DisableUpdates, DisconnectDrive, Dislike, DockBottom,
    DockLeft, DockRight, Document, Download, Edit,
    Emoji, Emoji2, Favorite, Filter, Find, Flag, Folder,
    Font, FontColor, FontDecrease, FontIncrease, FontSize,
    Forward, FourBars, FullScreen, GlobalNavigationButton,
    Globe, Go, GoToStart, GoToToday, HangUp, Help,
    HideBcc, Highlight, Home, Import, ImportAll,
    Important, Info, Italic, Keyboard, LeaveChat,
    Library, Like, LikeDislike, Link, List, Mail,
    MailFilled, MailForward, MailReply, MailReplyAll,
    Manage, Map, MapDrive, MapPin, Memo, Message, Microphone,
    More, MoveToFolder, MusicInfo, Mute, NewFolder,
    NewWindow, Next, OneBar, OpenFile, OpenLocal,
    OpenPane, OpenWith, Orientation, OtherUser, OutlineStar,
    Page, Page2, Paste, Pause, People, Permissions,
    Phone, PhoneBook, Pictures, Pin, Placeholder, Play,
    PostUpdate, Preview, PreviewLink, Previous, Print, Priority,
    ProtectedDocument, Read, ReadingMode, Redo, Refresh,
    Remote, Remove, Rename, Repair, RepeatAll, RepeatOne,
    ReportHacked, ReShare, Rotate, RotateCamera, Save, SaveLocal,
    Scan, SelectAll, Send, SetLockScreen, SetTile, Setting, Share,
    Shop, ShowBcc, ShowResults, Shuffle, SlideShow, SolidStar,
    Sort, Stop, StopSlideShow, Street, Switch, SwitchApps,
    Sync, SyncFolder, Tag, Target, ThreeBars, TouchPointer,
    Trim, TwoBars, TwoPage, Underline, Undo, UnFavorite, UnPin,
    UnSyncFolder, Up, Upload, Video, VideoChat, View,
    ViewAll, Volume, WebCam, WiFi, World, XboxOneConsole,
    /// <summary>
    /// Zoom, ZoomIn and ZoomOut come last, so appending after them is the one change that leaves
    /// every existing value untouched.
    /// </summary>
    ZeroBars, Zoom, ZoomIn, ZoomOut
}

/*
 * Maps each FlatIconSymbol value to its glyph character through a table that is built once, when
 * the type is first used, and frozen afterwards. TryGetSymbol and Symbols both read that same
 * table. CharacterIcon relies on TryGetSymbol returning false, rather than throwing, for values
 * the table lacks.
 */
using System.Collections.Frozen;

namespace FlatCake.Drawing
{
    public static class FlatIconSymbols
    {
        /// <summary>
        /// Assigned once in the static constructor and never replaced. A frozen dictionary cannot
        /// change after creation, so every reader sees the same contents.
        /// </summary>
        private static readonly FrozenDictionary<FlatIconSymbol, char> _symbols;

        /// <summary>
        /// Runs once, before the first member access. If building the table throws, the type
        /// becomes unusable and every later access rethrows a TypeInitializationException.
        /// </summary>
        static FlatIconSymbols()
        {
            // 🔎 https://docs.microsoft.com/en-us/windows/uwp/style/segoe-ui-symbol-font
            _symbols = InitializeSymbols();
        }

        /// <summary>
        /// For a symbol with no entry, this returns false and sets c to the default char '\0'. That
        /// case covers every enum value that has no row in the table.
        /// </summary>
        public static bool TryGetSymbol(FlatIconSymbol symbol, out char c)
        {
            if (_symbols.TryGetValue(symbol, out c))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exposes the frozen table through a read-only interface. Callers can enumerate every
        /// mapped symbol but cannot change entries.
        /// </summary>
        public static IReadOnlyDictionary<FlatIconSymbol, char> Symbols { get => _symbols; }

        private static FrozenDictionary<FlatIconSymbol, char> InitializeSymbols()
        {
            // The collection initializer calls Add for each row. Listing one symbol twice throws
            // an ArgumentException during type initialization rather than keeping one of the two
            // values.
            Dictionary<FlatIconSymbol, char> symbols = new()
            {
                { FlatIconSymbol.Accept, '\uE10B' },
                { FlatIconSymbol.Account, '\uE168' },
                { FlatIconSymbol.Add, '\uE109' },
                { FlatIconSymbol.AddFriend, '\uE1E2' },
                { FlatIconSymbol.Admin, '\uE1A7' },
                { FlatIconSymbol.Airplane, '\uE709' },
                { FlatIconSymbol.AlignCenter, '\uE1A1' },
                { FlatIconSymbol.AlignLeft, '\uE1A2' },
                { FlatIconSymbol.AlignRight, '\uE1A0' },
                { FlatIconSymbol.AllApps, '\uE179' },
                { FlatIconSymbol.Attach, '\uE16C' },
                { FlatIconSymbol.AttachCamera, '\uE12D' },
                { FlatIconSymbol.Audio, '\uE189' },
                { FlatIconSymbol.Back, '\uE112' },
                { FlatIconSymbol.BackToWindow, '\uE1D8' },
                { FlatIconSymbol.BlockContact, '\uE1E0' },
                { FlatIconSymbol.Bold, '\uE19B' },
                { FlatIconSymbol.Bookmarks, '\uE12F' },
                { FlatIconSymbol.BrowsePhotos, '\uE155' },
                { FlatIconSymbol.Bullets, '\uE133' },
                { FlatIconSymbol.Calculator, '\uE1D0' },
                { FlatIconSymbol.Calendar, '\uE163' },
                { FlatIconSymbol.CalendarDay, '\uE161' },
                { FlatIconSymbol.CalendarReply, '\uE1DB' },
                { FlatIconSymbol.CalendarWeek, '\uE162' },
                { FlatIconSymbol.Camera, '\uE114' },
                { FlatIconSymbol.Cancel, '\uE10A' },
                { FlatIconSymbol.Caption, '\uE15A' },
                { FlatIconSymbol.CellPhone, '\uE1C9' },
                { FlatIconSymbol.Character, '\uE164' },
                { FlatIconSymbol.Clear, '\uE106' },
                { FlatIconSymbol.ClearSelection, '\uE1C5' },
                { FlatIconSymbol.Clock, '\uE121' },
                { FlatIconSymbol.ClosedCaption, '\uE190' },
                { FlatIconSymbol.ClosePane, '\uE127' },
                { FlatIconSymbol.Comment, '\uE134' },
                { FlatIconSymbol.Contact, '\uE13D' },
                { FlatIconSymbol.Contact2, '\uE187' },
                { FlatIconSymbol.ContactInfo, '\uE136' },
                { FlatIconSymbol.ContactPresence, '\uE181' },
                { FlatIconSymbol.Copy, '\uE16F' },
                { FlatIconSymbol.Crop, '\uE123' },
                { FlatIconSymbol.Cut, '\uE16B' },
                { FlatIconSymbol.Delete, '\uE107' },
                { FlatIconSymbol.Directions, '\uE1D1' },
                { FlatIconSymbol.DisableUpdates, '\uE194' },
                { FlatIconSymbol.DisconnectDrive, '\uE17A' },
                { FlatIconSymbol.Dislike, '\uE19E' },
                { FlatIconSymbol.DockBottom, '\uE147' },
                { FlatIconSymbol.DockLeft, '\uE145' },
                { FlatIconSymbol.DockRight, '\uE146' },
                { FlatIconSymbol.Document, '\uE130' },
                { FlatIconSymbol.Download, '\uE118' },
                { FlatIconSymbol.Edit, '\uE104' },
                { FlatIconSymbol.Emoji, '\uE11D' },
                { FlatIconSymbol.Emoji2, '\uE170' },
                { FlatIconSymbol.Favorite, '\uE113' },
                { FlatIconSymbol.Filter, '\uE16E' },
                { FlatIconSymbol.Find, '\uE11A' },
                { FlatIconSymbol.Flag, '\uE129' },
                { FlatIconSymbol.Folder, '\uE188' },
                { FlatIconSymbol.Font, '\uE185' },
                { FlatIconSymbol.FontColor, '\uE186' },
                { FlatIconSymbol.FontDecrease, '\uE1C6' },
                { FlatIconSymbol.FontIncrease, '\uE1C7' },
                { FlatIconSymbol.FontSize, '\uE1C8' },
                { FlatIconSymbol.Forward, '\uE111' },
                { FlatIconSymbol.FourBars, '\uE1E9' },
                { FlatIconSymbol.FullScreen, '\uE1D9' },
                { FlatIconSymbol.GlobalNavigationButton, '\uE700' },
                { FlatIconSymbol.Globe, '\uE12B' },
                { FlatIconSymbol.Go, '\uE143' },
                { FlatIconSymbol.GoToStart, '\uE1E4' },
                { FlatIconSymbol.GoToToday, '\uE184' },
                { FlatIconSymbol.HangUp, '\uE137' },
                { FlatIconSymbol.Help, '\uE11B' },
                { FlatIconSymbol.HideBcc, '\uE16A' },
                { FlatIconSymbol.Highlight, '\uE193' },
                { FlatIconSymbol.Home, '\uE10F' },
                { FlatIconSymbol.Import, '\uE150' },
                { FlatIconSymbol.ImportAll, '\uE151' },
                { FlatIconSymbol.Important, '\uE171' },
                { FlatIconSymbol.Info, '\uE946' },
                { FlatIconSymbol.Italic, '\uE199' },
                { FlatIconSymbol.Keyboard, '\uE144' },
                { FlatIconSymbol.LeaveChat, '\uE11F' },
                { FlatIconSymbol.Library, '\uE1D3' },
                { FlatIconSymbol.Like, '\uE19F' },
                { FlatIconSymbol.LikeDislike, '\uE19D' },
                { FlatIconSymbol.Link, '\uE167' },
                { FlatIconSymbol.List, '\uE14C' },
                { FlatIconSymbol.Mail, '\uE119' },
                { FlatIconSymbol.MailFilled, '\uE135' },
                { FlatIconSymbol.MailForward, '\uE120' },
                { FlatIconSymbol.MailReply, '\uE172' },
                { FlatIconSymbol.MailReplyAll, '\uE165' },
                { FlatIconSymbol.Manage, '\uE178' },
                { FlatIconSymbol.Map, '\uE1C4' },
                { FlatIconSymbol.MapDrive, '\uE17B' },
                { FlatIconSymbol.MapPin, '\uE139' },
                { FlatIconSymbol.Memo, '\uE1D5' },
                { FlatIconSymbol.Message, '\uE15F' },
                { FlatIconSymbol.Microphone, '\uE1D6' },
                { FlatIconSymbol.More, '\uE10C' },
                { FlatIconSymbol.MoveToFolder, '\uE19C' },
                { FlatIconSymbol.MusicInfo, '\uE142' },
                { FlatIconSymbol.Mute, '\uE198' },
                { FlatIconSymbol.NewFolder, '\uE1DA' },
                { FlatIconSymbol.NewWindow, '\uE17C' },
                { FlatIconSymbol.Next, '\uE101' },
                { FlatIconSymbol.OneBar, '\uE1E6' },
                { FlatIconSymbol.OpenFile, '\uE1A5' },
                { FlatIconSymbol.OpenLocal, '\uE197' },
                { FlatIconSymbol.OpenPane, '\uE126' },
                { FlatIconSymbol.OpenWith, '\uE17D' },
                { FlatIconSymbol.Orientation, '\uE14F' },
                { FlatIconSymbol.OtherUser, '\uE1A6' },
                { FlatIconSymbol.OutlineStar, '\uE1CE' },
                { FlatIconSymbol.Page, '\uE132' },
                { FlatIconSymbol.Page2, '\uE160' },
                { FlatIconSymbol.Paste, '\uE16D' },
                { FlatIconSymbol.Pause, '\uE103' },
                { FlatIconSymbol.People, '\uE125' },
                { FlatIconSymbol.Permissions, '\uE192' },
                { FlatIconSymbol.Phone, '\uE13A' },
                { FlatIconSymbol.PhoneBook, '\uE1D4' },
                { FlatIconSymbol.Pictures, '\uE158' },
                { FlatIconSymbol.Pin, '\uE141' },
                { FlatIconSymbol.Placeholder, '\uE18A' },
                { FlatIconSymbol.Play, '\uE102' },
                { FlatIconSymbol.PostUpdate, '\uE1D7' },
                { FlatIconSymbol.Preview, '\uE295' },
                { FlatIconSymbol.PreviewLink, '\uE12A' },
                { FlatIconSymbol.Previous, '\uE100' },
                { FlatIconSymbol.Print, '\uE749' },
                { FlatIconSymbol.Priority, '\uE182' },
                { FlatIconSymbol.ProtectedDocument, '\uE131' },
                { FlatIconSymbol.Read, '\uE166' },
                { FlatIconSymbol.ReadingMode, '\uE736' },
                { FlatIconSymbol.Redo, '\uE10D' },
                { FlatIconSymbol.Refresh, '\uE149' },
                { FlatIconSymbol.Remote, '\uE148' },
                { FlatIconSymbol.Remove, '\uE108' },
                { FlatIconSymbol.Rename, '\uE13E' },
                { FlatIconSymbol.Repair, '\uE15E' },
                { FlatIconSymbol.RepeatAll, '\uE1CD' },
                { FlatIconSymbol.RepeatOne, '\uE1CC' },
                { FlatIconSymbol.ReportHacked, '\uE1DE' },
                { FlatIconSymbol.ReShare, '\uE1CA' },
                { FlatIconSymbol.Rotate, '\uE14A' },
                { FlatIconSymbol.RotateCamera, '\uE124' },
                { FlatIconSymbol.Save, '\uE105' },
                { FlatIconSymbol.SaveLocal, '\uE159' },
                { FlatIconSymbol.Scan, '\uE294' },
                { FlatIconSymbol.SelectAll, '\uE14E' },
                { FlatIconSymbol.Send, '\uE122' },
                { FlatIconSymbol.SetLockScreen, '\uE18C' },
                { FlatIconSymbol.SetTile, '\uE18D' },
                { FlatIconSymbol.Setting, '\uE115' },
                { FlatIconSymbol.Share, '\uE72D' },
                { FlatIconSymbol.Shop, '\uE14D' },
                { FlatIconSymbol.ShowBcc, '\uE169' },
                { FlatIconSymbol.ShowResults, '\uE15C' },
                { FlatIconSymbol.Shuffle, '\uE14B' },
                { FlatIconSymbol.SlideShow, '\uE173' },
                { FlatIconSymbol.SolidStar, '\uE1CF' },
                { FlatIconSymbol.Sort, '\uE174' },
                { FlatIconSymbol.Stop, '\uE15B' },
                { FlatIconSymbol.StopSlideShow, '\uE191' },
                { FlatIconSymbol.Street, '\uE1C3' },
                { FlatIconSymbol.Switch, '\uE13C' },
                { FlatIconSymbol.SwitchApps, '\uE1E1' },
                { FlatIconSymbol.Sync, '\uE117' },
                { FlatIconSymbol.SyncFolder, '\uE1DF' },
                { FlatIconSymbol.Tag, '\uE1CB' },
                { FlatIconSymbol.Target, '\uE1D2' },
                { FlatIconSymbol.ThreeBars, '\uE1E8' },
                { FlatIconSymbol.TouchPointer, '\uE1E3' },
                { FlatIconSymbol.Trim, '\uE12C' },
                { FlatIconSymbol.TwoBars, '\uE1E7' },
                { FlatIconSymbol.TwoPage, '\uE11E' },
                { FlatIconSymbol.Underline, '\uE19A' },
                { FlatIconSymbol.Undo, '\uE10E' },
                { FlatIconSymbol.UnFavorite, '\uE195' },
                { FlatIconSymbol.UnPin, '\uE196' },
                { FlatIconSymbol.UnSyncFolder, '\uE1DD' },
                { FlatIconSymbol.Up, '\uE110' },
                { FlatIconSymbol.Upload, '\uE11C' },
                { FlatIconSymbol.Video, '\uE116' },
                { FlatIconSymbol.VideoChat, '\uE13B' },
                { FlatIconSymbol.View, '\uE18B' },
                { FlatIconSymbol.ViewAll, '\uE138' },
                { FlatIconSymbol.Volume, '\uE15D' },
                { FlatIconSymbol.WebCam, '\uE156' },
                { FlatIconSymbol.WiFi, '\uE701' },
                { FlatIconSymbol.World, '\uE128' },
                { FlatIconSymbol.XboxOneConsole, '\uE990' },
                { FlatIconSymbol.ZeroBars, '\uE1E5' },
                { FlatIconSymbol.Zoom, '\uE1A3' },
                { FlatIconSymbol.ZoomIn, '\uE12E' },
                { FlatIconSymbol.ZoomOut, '\uE1A4' },
            };

            // Freezing makes the one-time build slower but lookups faster, which suits a table
            // that is only read after it is built.
            return symbols.ToFrozenDictionary();
        }
    }
}

/*
 * Holds the user-scoped settings through ApplicationSettingsBase, with one shared synchronized
 * instance in Default. Each property reads and writes the base indexer under its own name via
 * nameof, so renaming a property changes its stored key and loses any value saved under the old
 * name. Save first writes every setting back to itself so that each counts as set in this run,
 * then lets the base class store them. The placement strings use the format of WindowPlacement,
 * where empty means nothing to restore.
 */
using System.Configuration;

namespace GedcomPublisher.Properties
{
    /// <summary>
    /// The user's settings, kept between runs: window places and splitters, the interface's
    /// language, fonts and colours, and when to look for a new version. A first run is known by
    /// <see cref="upgrade_query_last"/> still holding its default, 1 June 2018.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that its indexer may be used from several threads;
        /// all callers share this one object.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Saves every setting: Mono's provider writes a value that was not set in this run as
        /// empty, so each is set to itself first.
        /// </summary>
        public override void Save()
        {
            // The self-assignment has to come before base.Save: reading gives the loaded value or
            // the default, and writing it back makes every setting count as set by the time the
            // provider saves.
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }

        /// <summary>
        /// Each DefaultSettingValue string is converted to the property's type when it is first
        /// read; here "" gives an empty placement, which WindowPlacement.SetPlacement treats as
        /// nothing to restore and leaves the window where it is.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string form_item_editor_placement
        {
            get => (string)this[nameof(form_item_editor_placement)];
            set => this[nameof(form_item_editor_placement)] = value;
        }

        /// <summary>
        /// The string "250" becomes the int 250. The getter's cast unboxes the stored value, so
        /// that value must be an int and not some other numeric type.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public int form_item_editor_splitter
        {
            get => (int)this[nameof(form_item_editor_splitter)];
            set => this[nameof(form_item_editor_splitter)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string form_main_placement
        {
            get => (string)this[nameof(form_main_placement)];
            set => this[nameof(form_main_placement)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public int form_main_splitter
        {
            get => (int)this[nameof(form_main_splitter)];
            set => this[nameof(form_main_splitter)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string form_record_browser_placement
        {
            get => (string)this[nameof(form_record_browser_placement)];
            set => this[nameof(form_record_browser_placement)] = value;
        }

        /// <summary>
        /// "True" and "False" are parsed as bool, so the record browser shows attributes and
        /// citations until the user turns them off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool form_record_browser_show_attributes
        {
            get => (bool)this[nameof(form_record_browser_show_attributes)];
            set => this[nameof(form_record_browser_show_attributes)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool form_record_browser_show_citations
        {
            get => (bool)this[nameof(form_record_browser_show_citations)];
            set => this[nameof(form_record_browser_show_citations)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string form_sentence_test_placement
        {
            get => (string)this[nameof(form_sentence_test_placement)];
            set => this[nameof(form_sentence_test_placement)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string form_text_editor_placement
        {
            get => (string)this[nameof(form_text_editor_placement)];
            set => this[nameof(form_text_editor_placement)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ui_button_font
        {
            get => (string)this[nameof(ui_button_font)];
            set => this[nameof(ui_button_font)] = value;
        }

        /// <summary>
        /// The getter casts the stored value back to int; what each number selects is decided where
        /// the setting is read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int ui_color_theme
        {
            get => (int)this[nameof(ui_color_theme)];
            set => this[nameof(ui_color_theme)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("html")]
        public string ui_default_html_editor
        {
            get => (string)this[nameof(ui_default_html_editor)];
            set => this[nameof(ui_default_html_editor)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ui_label_font
        {
            get => (string)this[nameof(ui_label_font)];
            set => this[nameof(ui_label_font)] = value;
        }

        /// <summary>
        /// The language is kept as a culture-style code string, "en-us" by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("en-us")]
        public string ui_language
        {
            get => (string)this[nameof(ui_language)];
            set => this[nameof(ui_language)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ui_mode
        {
            get => (int)this[nameof(ui_mode)];
            set => this[nameof(ui_mode)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ui_show_list_tooltips
        {
            get => (bool)this[nameof(ui_show_list_tooltips)];
            set => this[nameof(ui_show_list_tooltips)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ui_text_font
        {
            get => (string)this[nameof(ui_text_font)];
            set => this[nameof(ui_text_font)] = value;
        }

        /// <summary>
        /// The default string is converted to a DateTime at midnight on that day, so a comparison
        /// that detects a first run has to match that exact value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("2018-06-01")]
        public System.DateTime upgrade_query_last
        {
            get => (System.DateTime)this[nameof(upgrade_query_last)];
            set => this[nameof(upgrade_query_last)] = value;
        }

        /// <summary>
        /// Together with upgrade_query_set, whose default is False, this holds the version-check
        /// choice; the default period is the string "never".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("never")]
        public string upgrade_query_period
        {
            get => (string)this[nameof(upgrade_query_period)];
            set => this[nameof(upgrade_query_period)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool upgrade_query_set
        {
            get => (bool)this[nameof(upgrade_query_set)];
            set => this[nameof(upgrade_query_set)] = value;
        }
    }
}

/*
 * Holds the string constants that name configuration property groups and the property keys inside
 * them, with no logic or state. Grp lists every group name. Each other static class carries the
 * name of a Grp member, and that member's value is the prefix of its keys, so ItemChapter's keys
 * begin with Grp.ItemChapter's "item-chapter" followed by a dot. A member named as a key plus an
 * underscore and a suffix, such as Align_Left, holds a bare option value for that key, with no
 * prefix. Because every member is const, each one can serve as a switch case label or an attribute
 * argument.
 */
using System;

namespace PropertyKeys
{
	/// <summary>
	/// Group names as plain kebab-case strings with no dot. Where a keyed class below shares a
	/// member's name, that member's value is exactly the prefix of the class's keys. Changing one
	/// of those values without changing the matching key strings would separate a group's name from
	/// its own keys.
	/// </summary>
	internal static class Grp
	{
		/// <summary>
		/// A singular and a plural form are kept as separate groups, here and in CriteriaItem and
		/// CriteriaList, Names and NameIcons, and Tool and Tools.
		/// </summary>
		public const String AccentItem = "accent-item";
		public const String AccentItems = "accent-items";
		public const String Ancestryfamilytrees = "ancestryfamilytrees";
		public const String ApplicationOptions = "application-options";
		public const String ChapterItems = "chapter-items";
		public const String Chapters = "chapters";
		public const String CitationRepository = "citation-repository";
		/// <summary>
		/// The criteria family starts here: "criteria" itself, then one group per condition, each
		/// spelled "criteria-" plus the condition name.
		/// </summary>
		public const String Criteria = "criteria";
		public const String CriteriaAncestorGenerations = "criteria-ancestor-generations";
		public const String CriteriaAncestorOf = "criteria-ancestor-of";
		/// <summary>
		/// The and/or and not groups sit in the same flat list as the individual conditions;
		/// nothing in these strings records how criteria nest.
		/// </summary>
		public const String CriteriaAndOr = "criteria-and-or";
		public const String CriteriaCitationCount = "criteria-citation-count";
		public const String CriteriaCitationPart = "criteria-citation-part";
		public const String CriteriaCousinWithinGenerations = "criteria-cousin-within-generations";
		public const String CriteriaDescendantGenerations = "criteria-descendant-generations";
		public const String CriteriaDescendantOf = "criteria-descendant-of";
		public const String CriteriaDnaDesc = "criteria-dna-desc";
		public const String CriteriaEventCount = "criteria-event-count";
		public const String CriteriaEventGroup = "criteria-event-group";
		public const String CriteriaEventPrincipal = "criteria-event-principal";
		public const String CriteriaEventRole = "criteria-event-role";
		public const String CriteriaEventTagType = "criteria-event-tag-type";
		/// <summary>
		/// The item and list forms of criteria are separate group strings from the individual
		/// condition groups above and below them.
		/// </summary>
		public const String CriteriaItem = "criteria-item";
		public const String CriteriaList = "criteria-list";
		public const String CriteriaNameCount = "criteria-name-count";
		public const String CriteriaNameTagType = "criteria-name-tag-type";
		public const String CriteriaNot = "criteria-not";
		public const String CriteriaPersonAge = "criteria-person-age";
		public const String CriteriaPersonAttribute = "criteria-person-attribute";
		public const String CriteriaPersonDead = "criteria-person-dead";
		public const String CriteriaPersonGender = "criteria-person-gender";
		public const String CriteriaPersonId = "criteria-person-id";
		public const String CriteriaPersonIncluded = "criteria-person-included";
		public const String CriteriaPersonLastEdited = "criteria-person-last-edited";
		public const String CriteriaPersonLiving = "criteria-person-living";
		public const String CriteriaPrimaryBirth = "criteria-primary-birth";
		public const String CriteriaPrimaryDeath = "criteria-primary-death";
		public const String CriteriaPrimaryImage = "criteria-primary-image";
		public const String CriteriaSourceNumber = "criteria-source-number";
		public const String CriteriaTagAge = "criteria-tag-age";
		public const String CriteriaTagDate = "criteria-tag-date";
		public const String CriteriaTagDateRestriction = "criteria-tag-date-restriction";
		public const String CriteriaTagNamePart = "criteria-tag-name-part";
		public const String CriteriaTagNote = "criteria-tag-note";
		public const String CriteriaTagParticipantIndex = "criteria-tag-participant-index";
		public const String CriteriaTagParticipants = "criteria-tag-participants";
		public const String CriteriaTagPlace = "criteria-tag-place";
		public const String CriteriaTagPlacePart = "criteria-tag-place-part";
		public const String CriteriaTagPlacePartByNumber = "criteria-tag-place-part-by-number";
		/// <summary>
		/// The numbered place groups are separate strings from CriteriaTagPlace,
		/// CriteriaTagPlacePart and CriteriaTagPlacePartByNumber, so each can carry its own
		/// properties.
		/// </summary>
		public const String CriteriaTagPlace1 = "criteria-tag-place1";
		public const String CriteriaTagPlace2 = "criteria-tag-place2";
		public const String CriteriaTagPrimary = "criteria-tag-primary";
		public const String CriteriaTagText = "criteria-tag-text";
		/// <summary>
		/// From here the list returns to general groups in roughly alphabetical order. The run is
		/// not strict: Pagesets follows the pageset- names, and PeItemNewContainer comes before
		/// PeItemParentSection.
		/// </summary>
		public const String Data = "data";
		public const String Database = "database";
		public const String Dates = "dates";
		public const String Exhibits = "exhibits";
		public const String Familyhistorian = "familyhistorian";
		public const String Format = "format";
		public const String GedcomEditors = "gedcom-editors";
		public const String GedlineEditor = "gedline-editor";
		/// <summary>
		/// "item" is the prefix of every key in the Item class, which holds the properties shared
		/// across item kinds.
		/// </summary>
		public const String Item = "item";
		public const String ItemAnchor = "item-anchor";
		/// <summary>
		/// The item-chapter names also appear as keyed classes further down (ItemChapter,
		/// ItemChapterCover, ItemChapterPeople and others), whose keys begin with exactly these
		/// strings.
		/// </summary>
		public const String ItemChapter = "item-chapter";
		public const String ItemChapterCover = "item-chapter-cover";
		public const String ItemChapterExhibits = "item-chapter-exhibits";
		public const String ItemChapterNameIndex = "item-chapter-name-index";
		public const String ItemChapterPeople = "item-chapter-people";
		public const String ItemChapterPeopleAncestors = "item-chapter-people-ancestors";
		public const String ItemChapterPeopleDescendants = "item-chapter-people-descendants";
		public const String ItemChapterPeoplePicked = "item-chapter-people-picked";
		public const String ItemChapterPerson = "item-chapter-person";
		public const String ItemChapterSources = "item-chapter-sources";
		public const String ItemChapterSurnameIndex = "item-chapter-surname-index";
		public const String ItemChapterTableOfContents = "item-chapter-table-of-contents";
		public const String ItemChapterTitlePage = "item-chapter-title-page";
		/// <summary>
		/// CSS and JavaScript each come as a pair: a link group and a text group with distinct
		/// names.
		/// </summary>
		public const String ItemCssLink = "item-css-link";
		public const String ItemCssText = "item-css-text";
		public const String ItemCustomIndexMain = "item-custom-index-main";
		public const String ItemData = "item-data";
		public const String ItemHeadText = "item-head-text";
		public const String ItemHeading = "item-heading";
		public const String ItemImage = "item-image";
		public const String ItemImageHeader = "item-image-header";
		public const String ItemImageLink = "item-image-link";
		public const String ItemImagePerson = "item-image-person";
		public const String ItemImagePersonHeader = "item-image-person-header";
		public const String ItemImageThumb = "item-image-thumb";
		public const String ItemInclude = "item-include";
		public const String ItemJavascriptLink = "item-javascript-link";
		public const String ItemJavascriptText = "item-javascript-text";
		public const String ItemLink = "item-link";
		public const String ItemLinkAnchor = "item-link-anchor";
		public const String ItemLinkFixed = "item-link-fixed";
		public const String ItemLinkPerson = "item-link-person";
		public const String ItemListType = "item-list-type";
		/// <summary>
		/// ItemLopMain's value is the prefix of the ItemLopMain class keys, such as
		/// "item-lop-main.people-per-table".
		/// </summary>
		public const String ItemLop = "item-lop";
		public const String ItemLopMain = "item-lop-main";
		public const String ItemNameIcon = "item-name-icon";
		public const String ItemNameIconsTable = "item-name-icons-table";
		public const String ItemPage = "item-page";
		public const String ItemPerson = "item-person";
		public const String ItemPersonEvents = "item-person-events";
		public const String ItemPtoc = "item-ptoc";
		public const String ItemText = "item-text";
		public const String ItemUrlHeader = "item-url-header";
		public const String Language = "language";
		/// <summary>
		/// Only the lop-pi group has a keyed class in the code shown, LopPi, whose keys begin with
		/// "lop-pi.".
		/// </summary>
		public const String LopPi = "lop-pi";
		public const String LopSp = "lop-sp";
		public const String LopVi = "lop-vi";
		public const String Main = "main";
		public const String MenuProperties = "menu-properties";
		public const String Metadata = "metadata";
		public const String NameIcons = "name-icons";
		public const String Names = "names";
		public const String Notes = "notes";
		public const String PageSizes = "page-sizes";
		/// <summary>
		/// Two of these names, "pageset-content-only" and "pageset-standard", also appear as option
		/// values under Item.Pageset. Renaming them here without doing the same there would leave
		/// those options naming groups that no longer exist.
		/// </summary>
		public const String PagesetContentOnly = "pageset-content-only";
		public const String PagesetCoverpage = "pageset-coverpage";
		public const String PagesetDefault = "pageset-default";
		public const String PagesetImagepage = "pageset-imagepage";
		public const String PagesetNameIndex = "pageset-name-index";
		public const String PagesetNames = "pageset-names";
		public const String PagesetSourcepage = "pageset-sourcepage";
		public const String PagesetStandard = "pageset-standard";
		public const String Pagesets = "pagesets";
		public const String Panel = "panel";
		/// <summary>
		/// The pe-item family begins here. PeItemNewContainer is a group name, while
		/// Item.PeNewContainer is a separate key, "item.pe-new-container".
		/// </summary>
		public const String PeItemAncestorLineage = "pe-item-ancestor-lineage";
		public const String PeItemAttribute = "pe-item-attribute";
		public const String PeItemBreadcrumb = "pe-item-breadcrumb";
		public const String PeItemChapterLink = "pe-item-chapter-link";
		public const String PeItemCitationList = "pe-item-citation-list";
		public const String PeItemClear = "pe-item-clear";
		public const String PeItemEthnicity = "pe-item-ethnicity";
		public const String PeItemFamilyExplorer = "pe-item-family-explorer";
		public const String PeItemFamilySections = "pe-item-family-sections";
		public const String PeItemLastEdited = "pe-item-last-edited";
		public const String PeItemLink = "pe-item-link";
		public const String PeItemLinkPerson = "pe-item-link-person";
		public const String PeItemLinks = "pe-item-links";
		public const String PeItemNewContainer = "pe-item-new-container";
		public const String PeItemParentSection = "pe-item-parent-section";
		public const String PeItemPersonExhibits = "pe-item-person-exhibits";
		public const String PeItemPersonReferences = "pe-item-person-references";
		public const String PeItemRelationships = "pe-item-relationships";
		public const String PeItemSilhouette = "pe-item-silhouette";
		public const String PeItemSubjectName = "pe-item-subject-name";
		public const String PeItemSummary = "pe-item-summary";
		/// <summary>
		/// Several tag-set views come as trios: a base name, a "-main" name and an "-options" name,
		/// as with body, list, narrative, no-output and table. Body has no options group, and the
		/// column, filter and virtual views have only a single name.
		/// </summary>
		public const String PeItemTagSetBody = "pe-item-tag-set-body";
		public const String PeItemTagSetBodyMain = "pe-item-tag-set-body-main";
		public const String PeItemTagSetColumn = "pe-item-tag-set-column";
		public const String PeItemTagSetList = "pe-item-tag-set-list";
		public const String PeItemTagSetListMain = "pe-item-tag-set-list-main";
		public const String PeItemTagSetListOptions = "pe-item-tag-set-list-options";
		public const String PeItemTagSetNarrative = "pe-item-tag-set-narrative";
		public const String PeItemTagSetNarrativeMain = "pe-item-tag-set-narrative-main";
		public const String PeItemTagSetNarrativeOptions = "pe-item-tag-set-narrative-options";
		public const String PeItemTagSetNoOutput = "pe-item-tag-set-no-output";
		public const String PeItemTagSetNoOutputMain = "pe-item-tag-set-no-output-main";
		public const String PeItemTagSetNoOutputOptions = "pe-item-tag-set-no-output-options";
		public const String PeItemTagSetPersonFilter = "pe-item-tag-set-person-filter";
		public const String PeItemTagSetTable = "pe-item-tag-set-table";
		public const String PeItemTagSetTableMain = "pe-item-tag-set-table-main";
		public const String PeItemTagSetTableOptions = "pe-item-tag-set-table-options";
		public const String PeItemTagSetTagFilter = "pe-item-tag-set-tag-filter";
		public const String PeItemTagSetVirtual = "pe-item-tag-set-virtual";
		public const String PeItemText = "pe-item-text";
		public const String People = "people";
		public const String PersonEntry = "person-entry";
		public const String Places = "places";
		public const String Preferences = "preferences";
		public const String Program = "program";
		public const String Role = "role";
		public const String RootGroups = "root-groups";
		public const String Rootsmagic = "rootsmagic";
		public const String Sources = "sources";
		/// <summary>
		/// The strings family: "strings" plus one group per text area, each spelled "strings-" plus
		/// the area name. The dates area is split again into days, era, labels, modifiers, months
		/// and prepositions.
		/// </summary>
		public const String Strings = "strings";
		public const String StringsAge = "strings-age";
		public const String StringsAgeText = "strings-age-text";
		public const String StringsChart = "strings-chart";
		public const String StringsChild = "strings-child";
		public const String StringsCompiler = "strings-compiler";
		public const String StringsDates = "strings-dates";
		public const String StringsDatesDays = "strings-dates-days";
		public const String StringsDatesEra = "strings-dates-era";
		public const String StringsDatesLabels = "strings-dates-labels";
		public const String StringsDatesModifiers = "strings-dates-modifiers";
		public const String StringsDatesMonths = "strings-dates-months";
		public const String StringsDatesPrepositions = "strings-dates-prepositions";
		public const String StringsExhibits = "strings-exhibits";
		public const String StringsFamilyHeadingSentences = "strings-family-heading-sentences";
		public const String StringsFamilySection = "strings-family-section";
		public const String StringsGender = "strings-gender";
		public const String StringsGenerations = "strings-generations";
		public const String StringsIdLookup = "strings-id-lookup";
		public const String StringsLiving = "strings-living";
		public const String StringsNames = "strings-names";
		public const String StringsNewDocument = "strings-new-document";
		public const String StringsPages = "strings-pages";
		public const String StringsParentRelationships = "strings-parent-relationships";
		public const String StringsPeople = "strings-people";
		public const String StringsPersonEntry = "strings-person-entry";
		public const String StringsPlaces = "strings-places";
		public const String StringsPronouns = "strings-pronouns";
		public const String StringsRelationships = "strings-relationships";
		public const String StringsRootstrust = "strings-rootstrust";
		public const String StringsSentences = "strings-sentences";
		public const String StringsSurnameIndex = "strings-surname-index";
		public const String StringsTitlePage = "strings-title-page";
		public const String StringsTmg = "strings-tmg";
		public const String StringsVirtualWitnesses = "strings-virtual-witnesses";
		/// <summary>
		/// StylesUser ("styles-user") and UserStyle ("user-style") are two different group strings
		/// despite having the same words.
		/// </summary>
		public const String StylesUser = "styles-user";
		public const String TagType = "tag-type";
		public const String TagTypeAlias = "tag-type-alias";
		public const String TagTypes = "tag-types";
		public const String Tags = "tags";
		/// <summary>
		/// The theme family uses the same pattern: "theme" plus one "theme-" group per styled area.
		/// </summary>
		public const String Theme = "theme";
		public const String ThemeAccent = "theme-accent";
		public const String ThemeBackcolor = "theme-backcolor";
		public const String ThemeBodyText = "theme-body-text";
		public const String ThemeChart = "theme-chart";
		public const String ThemeCredit = "theme-credit";
		public const String ThemeHeadingText = "theme-heading-text";
		public const String ThemeMenu = "theme-menu";
		public const String ThemeProperties = "theme-properties";
		public const String ThemeSansSerifText = "theme-sans-serif-text";
		public const String ThemeSlideshow = "theme-slideshow";
		public const String Tmg = "tmg";
		public const String Tool = "tool";
		public const String Tools = "tools";
		public const String ToolsConverter = "tools-converter";
		public const String ToolsViewer = "tools-viewer";
		/// <summary>
		/// The member name is upper case, but its value is lower case like every other group.
		/// </summary>
		public const String UI = "ui";
		public const String UserStyle = "user-style";
	}

	/// <summary>
	/// Keys here all begin with "item.". The value constants mixed in among them are bare words,
	/// and several of those bare words repeat across keys: "left", "right", "both" and "none" each
	/// belong to more than one key. A bare value is therefore only meaningful next to the key it
	/// was read from.
	/// </summary>
	internal static  class Item
	{
		public const String AccessKey = "item.access-key";
		public const String AddPrimaryBirthDeath = "item.add-primary-birth-death";
		public const String AddReference = "item.add-reference";
		public const String AddReferences = "item.add-references";
		public const String AddReferencesElop = "item.add-references-elop";
		public const String AddReferencesOff = "item.add-references-off";
		public const String AddSpouseReferences = "item.add-spouse-references";
		/// <summary>
		/// Align takes one of four values, Align_Inline, Align_Left, Align_Center or Align_Right.
		/// </summary>
		public const String Align = "item.align";
		public const String Align_Inline = "inline";
		public const String Align_Left = "left";
		public const String Align_Center = "center";
		public const String Align_Right = "right";
		/// <summary>
		/// AlignCenter and AlignInline are separate keys with their own "item." strings, not values
		/// of Align. Using Align_Center where AlignCenter is meant would compare against "center"
		/// instead of "item.align-center".
		/// </summary>
		public const String AlignCenter = "item.align-center";
		public const String AlignInline = "item.align-inline";
		public const String AllowTextCodes = "item.allow-text-codes";
		public const String AltAttribute = "item.alt-attribute";
		public const String AnchorName = "item.anchor-name";
		public const String BodyRemoveLeadingWhitespace = "item.body-remove-leading-whitespace";
		public const String BodySelectPriority = "item.body-select-priority";
		public const String BoxChartDateFormat = "item.box-chart-date-format";
		public const String BoxChartLifespanFormat = "item.box-chart-lifespan-format";
		public const String BoxChartNameFormat = "item.box-chart-name-format";
		public const String Caption = "item.caption";
		/// <summary>
		/// Clear takes none, left, right or both. The strings "left" and "right" are the same as
		/// Align's values, so the key decides which meaning applies.
		/// </summary>
		public const String Clear = "item.clear";
		public const String Clear_None = "none";
		public const String Clear_Left = "left";
		public const String Clear_Right = "right";
		public const String Clear_Both = "both";
		/// <summary>
		/// ClearBoth is its own key, separate from the Clear_Both value "both".
		/// </summary>
		public const String ClearBoth = "item.clear-both";
		public const String CountAsChapter = "item.count-as-chapter";
		public const String CssClass = "item.css-class";
		public const String DateFormat = "item.date-format";
		public const String Description = "item.description";
		public const String DescriptionHtml = "item.description-html";
		public const String Enabled = "item.enabled";
		public const String Filename = "item.filename";
		/// <summary>
		/// The six HeadingLevel values match the HTML heading element names h1 to h6.
		/// </summary>
		public const String HeadingLevel = "item.heading-level";
		public const String HeadingLevel_H1 = "h1";
		public const String HeadingLevel_H2 = "h2";
		public const String HeadingLevel_H3 = "h3";
		public const String HeadingLevel_H4 = "h4";
		public const String HeadingLevel_H5 = "h5";
		public const String HeadingLevel_H6 = "h6";
		public const String Id = "item.id";
		public const String Image = "item.image";
		public const String ImageCaption = "item.image-caption";
		public const String ImageJpeg = "item.image-jpeg";
		public const String ImageReset = "item.image-reset";
		public const String IncludeCitations = "item.include-citations";
		public const String IncludeExhibits = "item.include-exhibits";
		public const String IncludeInToc = "item.include-in-toc";
		public const String LifespanFormat = "item.lifespan-format";
		/// <summary>
		/// The ListType values match the HTML element names div, dl, ol and ul.
		/// </summary>
		public const String ListType = "item.list-type";
		public const String ListType_Div = "div";
		public const String ListType_Dl = "dl";
		public const String ListType_Ol = "ol";
		public const String ListType_Ul = "ul";
		public const String MainContent = "item.main-content";
		public const String MaxGeneration = "item.max-generation";
		public const String Menu = "item.menu";
		public const String MinGeneration = "item.min-generation";
		public const String NameFormat = "item.name-format";
		/// <summary>
		/// NameIndexReserve, NamesPerIndexPage, SurnameIndexReserve, SurnamesPerPage and
		/// AddReferencesOff also have keys of the same name in PageSizes. The two sets are distinct
		/// strings because their prefixes differ ("item." against "page-sizes.").
		/// </summary>
		public const String NameIndexReserve = "item.name-index-reserve";
		public const String NamesPerIndexPage = "item.names-per-index-page";
		public const String NewParagraph = "item.new-paragraph";
		public const String PageBreak = "item.page-break";
		public const String PageSection = "item.page-section";
		/// <summary>
		/// The Pageset values are group names from Grp (pageset-content-only and pageset-standard),
		/// not "item."-prefixed keys.
		/// </summary>
		public const String Pageset = "item.pageset";
		public const String Pageset_PagesetContentOnly = "pageset-content-only";
		public const String Pageset_PagesetStandard = "pageset-standard";
		public const String PanelSelectPriority = "item.panel-select-priority";
		/// <summary>
		/// PeListType chooses one of three value strings: comma-separated, row-separated or
		/// semi-separated.
		/// </summary>
		public const String PeListType = "item.pe-list-type";
		public const String PeListType_CommaSeparated = "comma-separated";
		public const String PeListType_RowSeparated = "row-separated";
		public const String PeListType_SemiSeparated = "semi-separated";
		public const String PeNewContainer = "item.pe-new-container";
		/// <summary>
		/// These five sort values are the same strings as five of ItemChapterPeople's LopSort
		/// values, so a value read under either key compares equal to constants from either class.
		/// </summary>
		public const String PeopleSort = "item.people-sort";
		public const String PeopleSort_ByBirth = "by-birth";
		public const String PeopleSort_ByBirthDesc = "by-birth-desc";
		public const String PeopleSort_ById = "by-id";
		public const String PeopleSort_ByLastEdited = "by-last-edited";
		public const String PeopleSort_ByName = "by-name";
		/// <summary>
		/// PersonPrefix takes one of five values. PersonPrefixAttribute and PersonPrefixTemplate
		/// are separate keys, not values of PersonPrefix.
		/// </summary>
		public const String PersonPrefix = "item.person-prefix";
		public const String PersonPrefix_None = "none";
		public const String PersonPrefix_Attribute = "attribute";
		public const String PersonPrefix_Idno = "idno";
		public const String PersonPrefix_Seqno = "seqno";
		public const String PersonPrefix_Manual = "manual";
		public const String PersonPrefixAttribute = "item.person-prefix-attribute";
		public const String PersonPrefixTemplate = "item.person-prefix-template";
		public const String Picklist = "item.picklist";
		public const String PlaceLinks = "item.place-links";
		public const String Progenitor = "item.progenitor";
		public const String ProgenitorPicklist = "item.progenitor-picklist";
		public const String RemoveLeadingWhitespace = "item.remove-leading-whitespace";
		/// <summary>
		/// ScriptLocation takes "head" or "body", the names of the two HTML document sections.
		/// </summary>
		public const String ScriptLocation = "item.script-location";
		public const String ScriptLocation_Head = "head";
		public const String ScriptLocation_Body = "body";
		public const String ShowLightbox = "item.show-lightbox";
		public const String ShowTitle = "item.show-title";
		public const String ShowTitleDisabled = "item.show-title-disabled";
		/// <summary>
		/// SourceTemplate takes full, short or bibliography.
		/// </summary>
		public const String SourceTemplate = "item.source-template";
		public const String SourceTemplate_Full = "full";
		public const String SourceTemplate_Short = "short";
		public const String SourceTemplate_Bibliography = "bibliography";
		public const String Subject = "item.subject";
		public const String SubjectPicklist= "item.subject-picklist";
		public const String SurnameIndexReserve = "item.surname-index-reserve";
		public const String SurnamesPerPage = "item.surnames-per-page";
		/// <summary>
		/// The tag filter family shares the "item.tag-filter-" prefix. Three of its keys, Primary,
		/// Type and Witnessed, have value constants; the others have none here.
		/// </summary>
		public const String TagFilterEventList = "item.tag-filter-event-list";
		public const String TagFilterExcludeBody = "item.tag-filter-exclude-body";
		public const String TagFilterExcludePanel = "item.tag-filter-exclude-panel";
		public const String TagFilterMaxTags = "item.tag-filter-max-tags";
		public const String TagFilterMinTags = "item.tag-filter-min-tags";
		public const String TagFilterNameList = "item.tag-filter-name-list";
		public const String TagFilterPrimary = "item.tag-filter-primary";
		/// <summary>
		/// TagFilterPrimary's "both" is the same string as Clear_Both and TagFilterWitnessed_Both.
		/// </summary>
		public const String TagFilterPrimary_Both = "both";
		public const String TagFilterPrimary_PrimaryOnly = "primary-only";
		public const String TagFilterPrimary_NotPrimary = "not-primary";
		public const String TagFilterTagList = "item.tag-filter-tag-list";
		public const String TagFilterType = "item.tag-filter-type";
		/// <summary>
		/// TagFilterType takes all, bmdb-only or selected.
		/// </summary>
		public const String TagFilterType_All = "all";
		public const String TagFilterType_BmdbOnly = "bmdb-only";
		public const String TagFilterType_Selected = "selected";
		public const String TagFilterWitnessed = "item.tag-filter-witnessed";
		/// <summary>
		/// TagFilterWitnessed takes both, principal-only or witness-only.
		/// </summary>
		public const String TagFilterWitnessed_Both = "both";
		public const String TagFilterWitnessed_PrincipalOnly = "principal-only";
		public const String TagFilterWitnessed_WitnessOnly = "witness-only";
		/// <summary>
		/// TagSetSort takes by-date, by-tag-group-and-date or by-tag-label-and-date.
		/// </summary>
		public const String TagSetSort = "item.tag-set-sort";
		public const String TagSetSort_ByDate = "by-date";
		public const String TagSetSort_ByTagGroupAndDate = "by-tag-group-and-date";
		public const String TagSetSort_ByTagLabelAndDate = "by-tag-label-and-date";
		public const String Text = "item.text";
		public const String TextComparand = "item.text-comparand";
		public const String TextOnly = "item.text-only";
		/// <summary>
		/// TextOperators has thirteen values: no-filter plus six pairs, each a test and its "not-"
		/// form (equals, empty, starts-with, contains, matches, ends-with).
		/// </summary>
		public const String TextOperators = "item.text-operators";
		public const String TextOperators_NoFilter = "no-filter";
		public const String TextOperators_Equals = "equals";
		public const String TextOperators_NotEquals = "not-equals";
		public const String TextOperators_Empty = "empty";
		public const String TextOperators_NotEmpty = "not-empty";
		public const String TextOperators_StartsWith = "starts-with";
		public const String TextOperators_NotStartsWith = "not-starts-with";
		public const String TextOperators_Contains = "contains";
		public const String TextOperators_NotContains = "not-contains";
		public const String TextOperators_Matches = "matches";
		public const String TextOperators_NotMatches = "not-matches";
		public const String TextOperators_EndsWith = "ends-with";
		public const String TextOperators_NotEndsWith = "not-ends-with";
		public const String ThumbnailHeight = "item.thumbnail-height";
		/// <summary>
		/// ThumbnailOption takes "none" or "thumbnail". ThumbnailHeight and ThumbnailWidth are
		/// separate keys with no value constants.
		/// </summary>
		public const String ThumbnailOption = "item.thumbnail-option";
		public const String ThumbnailOption_None = "none";
		public const String ThumbnailOption_Thumbnail = "thumbnail";
		public const String ThumbnailWidth = "item.thumbnail-width";
		public const String Title = "item.title";
		public const String TitleAttribute = "item.title-attribute";
		public const String TitleViewonly = "item.title-viewonly";
		public const String Url = "item.url";
		public const String UrlFixed = "item.url-fixed";
		public const String UseEmbeddedCaption = "item.use-embedded-caption";
		public const String UserFolder = "item.user-folder";
	}

	/// <summary>
	/// Keys for the item-chapter group, each beginning "item-chapter.".
	/// </summary>
	internal  static class ItemChapter
	{
		public const String CenterContent = "item-chapter.center-content";
		public const String UserItems = "item-chapter.user-items";
	}

	internal  static class ItemChapterCover
	{
		/// <summary>
		/// This key is distinct from Item.ImageReset ("item.image-reset") because the prefix
		/// differs.
		/// </summary>
		public const String ImageReset = "item-chapter-cover.image-reset";
	}

	/// <summary>
	/// LopSort offers the same five values as Item.PeopleSort, plus "same-as-people" as a sixth
	/// choice.
	/// </summary>
	internal  static class ItemChapterPeople
	{
		public const String LabelLop = "item-chapter-people.label-lop";
		public const String LopEnabled = "item-chapter-people.lop-enabled";
		public const String LopSort = "item-chapter-people.lop-sort";
		public const String LopSort_SameAsPeople = "same-as-people";
		public const String LopSort_ByBirth = "by-birth";
		public const String LopSort_ByBirthDesc = "by-birth-desc";
		public const String LopSort_ById = "by-id";
		public const String LopSort_ByLastEdited = "by-last-edited";
		public const String LopSort_ByName = "by-name";
	}

	/// <summary>
	/// Ancestor chapter keys. They parallel ItemChapterPeopleDescendants key for key, with "couple"
	/// in place of "family".
	/// </summary>
	internal  static class ItemChapterPeopleAncestors
	{
		public const String CoupleTemplate = "item-chapter-people-ancestors.couple-template";
		public const String GenerationOffset = "item-chapter-people-ancestors.generation-offset";
		public const String GenerationTemplate = "item-chapter-people-ancestors.generation-template";
		public const String IncludeCoupleHeadings = "item-chapter-people-ancestors.include-couple-headings";
		public const String IncludeGenerationHeadings = "item-chapter-people-ancestors.include-generation-headings";
		public const String ListCoupleHeadings = "item-chapter-people-ancestors.list-couple-headings";
		public const String ListGenerationHeadings = "item-chapter-people-ancestors.list-generation-headings";
	}

	/// <summary>
	/// Descendant chapter keys, with the same generation keys as the ancestor class plus
	/// IncludeSpouses, which the ancestor class lacks.
	/// </summary>
	internal  static class ItemChapterPeopleDescendants
	{
		public const String FamilyTemplate = "item-chapter-people-descendants.family-template";
		public const String GenerationOffset = "item-chapter-people-descendants.generation-offset";
		public const String GenerationTemplate = "item-chapter-people-descendants.generation-template";
		public const String IncludeFamilyHeadings = "item-chapter-people-descendants.include-family-headings";
		public const String IncludeGenerationHeadings = "item-chapter-people-descendants.include-generation-headings";
		public const String IncludeSpouses = "item-chapter-people-descendants.include-spouses";
		public const String ListFamilyHeadings = "item-chapter-people-descendants.list-family-headings";
		public const String ListGenerationHeadings = "item-chapter-people-descendants.list-generation-headings";
	}

	internal  static class ItemChapterTitlePage
	{
		public const String IncludeIdentifier = "item-chapter-title-page.include-identifier";
	}

	/// <summary>
	/// Keys for the custom main index. LinkTo takes "name-page" or "surname-page".
	/// </summary>
	internal  static class ItemCustomIndexMain
	{
		public const String FirstPageContent = "item-custom-index-main.first-page-content";
		public const String Folder = "item-custom-index-main.folder";
		public const String LinkTo = "item-custom-index-main.link-to";
		public const String LinkTo_NamePage = "name-page";
		public const String LinkTo_SurnamePage = "surname-page";
	}

	/// <summary>
	/// Image link keys. Type takes none, person or url, and Id, Picklist and Url are separate keys
	/// alongside it.
	/// </summary>
	internal  static class ItemImageLink
	{
		public const String AddReference = "item-image-link.add-reference";
		public const String Id = "item-image-link.id";
		public const String Picklist = "item-image-link.picklist";
		public const String Type = "item-image-link.type";
		public const String Type_None = "none";
		public const String Type_Person = "person";
		public const String Type_Url = "url";
		public const String Url = "item-image-link.url";
	}

	internal  static class ItemInclude
	{
		public const String CopyToIncludeFolder = "item-include.copy-to-include-folder";
		public const String Filepath = "item-include.filepath";
	}

	internal  static class ItemLopMain
	{
		public const String PeoplePerTable = "item-lop-main.people-per-table";
	}

	/// <summary>
	/// Name icon keys. The four Loc keys are separate entries, one each for child, index, parent
	/// and subject names, and Position takes after-name or before-name.
	/// </summary>
	internal  static class ItemNameIcon
	{
		public const String Image = "item-name-icon.image";
		public const String LocChildName = "item-name-icon.loc-child-name";
		public const String LocIndexName = "item-name-icon.loc-index-name";
		public const String LocParentName = "item-name-icon.loc-parent-name";
		public const String LocSubjectName = "item-name-icon.loc-subject-name";
		public const String Position = "item-name-icon.position";
		public const String Position_AfterName = "after-name";
		public const String Position_BeforeName = "before-name";
		public const String ToolTip = "item-name-icon.tool-tip";
	}

	internal  static class ItemPerson
	{
		public const String Picklist = "item-person.picklist";
	}

	internal  static class ItemPersonEvents
	{
		public const String RemoveLeadingWhitespace = "item-person-events.remove-leading-whitespace";
	}

	/// <summary>
	/// Language keys. SortLanguage can hold the value "use-site-language" in place of a language of
	/// its own.
	/// </summary>
	internal  static class Language
	{
		public const String SentenceLanguage = "language.sentence-language";
		public const String SiteLanguage = "language.site-language";
		public const String SortLanguage = "language.sort-language";
		public const String SortLanguage_UseSiteLanguage = "use-site-language";
	}

	/// <summary>
	/// LopPi has two keys, Field and Value; every other member is a bare field value for Field.
	/// </summary>
	internal  static class LopPi
	{
		public const String Field = "lop-pi.field";
		/// <summary>
		/// Twenty-one field values follow, from "manual" to "date-last-edited". Like the other bare
		/// values, they carry no "lop-pi." prefix.
		/// </summary>
		public const String Field_Manual = "manual";
		public const String Field_Name = "name";
		public const String Field_NameMiddleInitials = "name-middle-initials";
		public const String Field_NameReversed = "name-reversed";
		public const String Field_NameRevMi = "name-rev-mi";
		public const String Field_GivenName = "given-name";
		public const String Field_Surname = "surname";
		public const String Field_Gender = "gender";
		public const String Field_Id = "id";
		public const String Field_Lifespan = "lifespan";
		public const String Field_PrimaryImage = "primary-image";
		public const String Field_Father = "father";
		public const String Field_Mother = "mother";
		public const String Field_DateBirth = "date-birth";
		public const String Field_YearBirth = "year-birth";
		public const String Field_DateDeath = "date-death";
		public const String Field_YearDeath = "year-death";
		public const String Field_AgeAd = "age-ad";
		public const String Field_AgeL = "age-l";
		public const String Field_AgeLad = "age-lad";
		public const String Field_AgeDeath = "age-death";
		public const String Field_DateLastEdited = "date-last-edited";
		public const String Value = "lop-pi.value";
	}

	internal  static class Main
	{
		public const String SiteSubtitle = "main.site-subtitle";
		public const String SiteTitle = "main.site-title";
		public const String SiteTitleFileAs = "main.site-title-file-as";
	}

	/// <summary>
	/// Publication metadata keys. EpubIdentifierType takes "isbn" or "uuid". MobiIdentifierType has
	/// the same shape of companion keys (isbn and uuid) but no value constants in this class.
	/// </summary>
	internal  static class Metadata
	{
		public const String Author = "metadata.author";
		public const String AuthorFileAs = "metadata.author-file-as";
		public const String Copyright = "metadata.copyright";
		public const String EpubIdentifierIsbn = "metadata.epub-identifier-isbn";
		public const String EpubIdentifierType = "metadata.epub-identifier-type";
		public const String EpubIdentifierType_Isbn = "isbn";
		public const String EpubIdentifierType_Uuid = "uuid";
		public const String EpubIdentifierUuid = "metadata.epub-identifier-uuid";
		public const String MobiIdentifierIsbn = "metadata.mobi-identifier-isbn";
		public const String MobiIdentifierType = "metadata.mobi-identifier-type";
		public const String MobiIdentifierUuid = "metadata.mobi-identifier-uuid";
		public const String Publisher = "metadata.publisher";
		public const String PublisherAddress = "metadata.publisher-address";
		public const String Subject = "metadata.subject";
	}

	/// <summary>
	/// The trailing underscore is needed because C# does not allow a member to share its enclosing
	/// type's name. The key string repeats the group name after the dot.
	/// </summary>
	internal  static class NameIcons
	{
		public const String NameIcons_ = "name-icons.name-icons";
	}

	/// <summary>
	/// Name display keys. NameLinks takes all-references or first-reference, and SuffixDelimiter
	/// takes none or comma-space.
	/// </summary>
	internal  static class Names
	{
		public const String FirstPageContent = "names.first-page-content";
		public const String LabelSurnameIndex = "names.label-surname-index";
		public const String NameLinks = "names.name-links";
		public const String NameLinks_AllReferences = "all-references";
		public const String NameLinks_FirstReference = "first-reference";
		/// <summary>
		/// PronounSubstitution takes five values, running from never to always.
		/// </summary>
		public const String PronounSubstitution = "names.pronoun-substitution";
		public const String PronounSubstitution_Never = "never";
		public const String PronounSubstitution_LastPersonSame = "last-person-same";
		public const String PronounSubstitution_LastGenderSame = "last-gender-same";
		public const String PronounSubstitution_AlwaysExceptFirst = "always-except-first";
		public const String PronounSubstitution_Always = "always";
		public const String SuffixDelimiter = "names.suffix-delimiter";
		public const String SuffixDelimiter_None = "none";
		public const String SuffixDelimiter_CommaSpace = "comma-space";
	}

	/// <summary>
	/// Note keys, one for global sentences and one for local sentences.
	/// </summary>
	internal  static class Notes
	{
		public const String AddNoteToGlobalSentence = "notes.add-note-to-global-sentence";
		public const String AddNoteToLocalSentence = "notes.add-note-to-local-sentence";
	}

	/// <summary>
	/// Page size keys. Several share their suffix with Item keys but remain different strings
	/// because of the "page-sizes." prefix.
	/// </summary>
	internal  static class PageSizes
	{
		public const String AddReferencesOff = "page-sizes.add-references-off";
		public const String NameIndexReserve = "page-sizes.name-index-reserve";
		public const String NamesPerIndexPage = "page-sizes.names-per-index-page";
		public const String PeoplePerPage = "page-sizes.people-per-page";
		public const String SourcesPerPage = "page-sizes.sources-per-page";
		public const String SurnameIndexReserve = "page-sizes.surname-index-reserve";
		public const String SurnamesPerPage = "page-sizes.surnames-per-page";
	}

	/// <summary>
	/// Content-only pageset keys. ContentScript and HeadScript are followed by four Extra keys
	/// (content, css, head, javascript), and each Extra key has a matching Override key.
	/// </summary>
	internal  static class PagesetContentOnly
	{
		public const String ContentScript = "pageset-content-only.content-script";
		public const String ExtraContent = "pageset-content-only.extra-content";
		public const String ExtraCss = "pageset-content-only.extra-css";
		public const String ExtraHead = "pageset-content-only.extra-head";
		public const String ExtraJavascript = "pageset-content-only.extra-javascript";
		public const String HeadScript = "pageset-content-only.head-script";
		public const String OverrideExtraContent = "pageset-content-only.override-extra-content";
		public const String OverrideExtraCss = "pageset-content-only.override-extra-css";
		public const String OverrideExtraHead = "pageset-content-only.override-extra-head";
		public const String OverrideExtraJavascript = "pageset-content-only.override-extra-javascript";
	}

	/// <summary>
	/// Cover page pageset keys, with the same ten suffixes as PagesetContentOnly under the
	/// "pageset-coverpage." prefix.
	/// </summary>
	internal  static class PagesetCoverpage
	{
		public const String ContentScript = "pageset-coverpage.content-script";
		public const String ExtraContent = "pageset-coverpage.extra-content";
		public const String ExtraCss = "pageset-coverpage.extra-css";
		public const String ExtraHead = "pageset-coverpage.extra-head";
		public const String ExtraJavascript = "pageset-coverpage.extra-javascript";
		public const String HeadScript = "pageset-coverpage.head-script";
		public const String OverrideExtraContent = "pageset-coverpage.override-extra-content";
		public const String OverrideExtraCss = "pageset-coverpage.override-extra-css";
		public const String OverrideExtraHead = "pageset-coverpage.override-extra-head";
		public const String OverrideExtraJavascript = "pageset-coverpage.override-extra-javascript";
	}

	/// <summary>
	/// Default pageset keys. These are the same six suffixes as the other pageset classes, but with
	/// no Override keys.
	/// </summary>
	internal  static class PagesetDefault
	{
		public const String ContentScript = "pageset-default.content-script";
		public const String ExtraContent = "pageset-default.extra-content";
		public const String ExtraCss = "pageset-default.extra-css";
		public const String ExtraHead = "pageset-default.extra-head";
		public const String ExtraJavascript = "pageset-default.extra-javascript";
		public const String HeadScript = "pageset-default.head-script";
	}
}

/*
 * Property key strings, grouped into one internal static class per settings section. In most
 * classes each key reads "section.name", where the section is the class name in lower kebab case,
 * such as accent-item for AccentItem. A constant named as a key plus an underscore and a suffix
 * holds a bare value string with no section and no dot. CssClass is different: it holds CSS class
 * names rather than dotted keys, and its _Prefix members are the shared starts of related class
 * names. Every member is a const, so each reference compiles to the literal string and editing a
 * value changes it at every use.
 */
namespace PropertyKeys;

/// <summary>
/// One key, number, followed by ten value strings "1" to "10" whose names extend the key's name.
/// </summary>
internal static class AccentItem
{
    public const string Number = "accent-item.number";
    /// <summary>
    /// The values are strings, not integers, so ordinal string order puts "10" before "2"; sorting
    /// them as numbers requires parsing them first.
    /// </summary>
    public const string Number_1 = "1";
    public const string Number_2 = "2";
    public const string Number_3 = "3";
    public const string Number_4 = "4";
    public const string Number_5 = "5";
    public const string Number_6 = "6";
    public const string Number_7 = "7";
    public const string Number_8 = "8";
    public const string Number_9 = "9";
    public const string Number_10 = "10";
}

/// <summary>
/// Two keys in the ancestryfamilytrees section, a media download setting and a subtitle; neither
/// has named value constants.
/// </summary>
internal static class Ancestryfamilytrees
{
    public const string DownloadMedia = "ancestryfamilytrees.download-media";
    public const string Subtitle = "ancestryfamilytrees.subtitle";
}

internal static class Chapters
{
    /// <summary>
    /// The trailing underscore is needed because C# does not allow a member to share its enclosing
    /// class's name; the string itself is still chapters.chapters.
    /// </summary>
    public const string Chapters_ = "chapters.chapters";
}

/// <summary>
/// Four keys in the citation-repository section: domains, an href, an id field and a pattern. Only
/// IdField has a named value.
/// </summary>
internal static class CitationRepository
{
    public const string Domains = "citation-repository.domains";
    public const string Href = "citation-repository.href";
    public const string IdField = "citation-repository.id-field";
    /// <summary>
    /// A bare value for IdField, without the citation-repository prefix that the keys around it
    /// carry.
    /// </summary>
    public const string IdField_Default = "default";
    public const string Pattern = "citation-repository.pattern";
}

/// <summary>
/// The largest group, holding selection-criteria keys, each followed by the value strings that
/// share its name. Several values, such as before, equals and not-equal, also appear in other
/// classes; those strings are equal, so only the key a value is read under tells them apart.
/// </summary>
internal static class Criteria
{
    /// <summary>
    /// AcceptEvents and AcceptNames pair by wording with SubtitleEvents and SubtitleNames at the
    /// end of the class.
    /// </summary>
    public const string AcceptEvents = "criteria.accept-events";
    public const string AcceptNames = "criteria.accept-names";
    public const string AllowApproximate = "criteria.allow-approximate";
    public const string AttributeName = "criteria.attribute-name";
    /// <summary>
    /// CountNumeric, CountYears and DateCount have no named values.
    /// </summary>
    public const string CountNumeric = "criteria.count-numeric";
    public const string CountYears = "criteria.count-years";
    public const string DateCount = "criteria.date-count";
    /// <summary>
    /// DateOperator has ten values, running from DateOperator_IsEmpty to DateOperator_Recent.
    /// </summary>
    public const string DateOperator = "criteria.date-operator";
    public const string DateOperator_IsEmpty = "is-empty";
    public const string DateOperator_IsNotEmpty = "is-not-empty";
    public const string DateOperator_Before = "before";
    public const string DateOperator_Equals = "equals";
    public const string DateOperator_NotEqual = "not-equal";
    public const string DateOperator_SameMonth = "same-month";
    public const string DateOperator_SameYear = "same-year";
    public const string DateOperator_Between = "between";
    public const string DateOperator_After = "after";
    public const string DateOperator_Recent = "recent";
    /// <summary>
    /// DateUnit has four values, listed from shortest to longest: days, weeks, months and years.
    /// </summary>
    public const string DateUnit = "criteria.date-unit";
    public const string DateUnit_Days = "days";
    public const string DateUnit_Weeks = "weeks";
    public const string DateUnit_Months = "months";
    public const string DateUnit_Years = "years";
    /// <summary>
    /// Two date value keys, set apart only by the digit 1 or 2 at the end of the string.
    /// </summary>
    public const string DateValue1 = "criteria.date-value1";
    public const string DateValue2 = "criteria.date-value2";
    /// <summary>
    /// DnaType has three short lower-case values: mt, x and y.
    /// </summary>
    public const string DnaType = "criteria.dna-type";
    public const string DnaType_Mt = "mt";
    public const string DnaType_X = "x";
    public const string DnaType_Y = "y";
    /// <summary>
    /// Gender has seven values. female-or-male and male-or-female are different strings, so an
    /// ordinal comparison never matches one against the other.
    /// </summary>
    public const string Gender = "criteria.gender";
    public const string Gender_Female = "female";
    public const string Gender_FemaleOrMale = "female-or-male";
    public const string Gender_FemaleOrUnknown = "female-or-unknown";
    public const string Gender_Male = "male";
    public const string Gender_MaleOrFemale = "male-or-female";
    public const string Gender_MaleOrUnknown = "male-or-unknown";
    public const string Gender_Unknown = "unknown";
    /// <summary>
    /// GenerationsMax and GenerationsMin are separate keys from MaxGenerations below; their strings
    /// differ, generations-max versus max-generations.
    /// </summary>
    public const string GenerationsMax = "criteria.generations-max";
    public const string GenerationsMin = "criteria.generations-min";
    /// <summary>
    /// Four include switches, for sibling spouses, siblings, spouses and the subject; none has
    /// named values.
    /// </summary>
    public const string IncludeSiblingSpouses = "criteria.include-sibling-spouses";
    public const string IncludeSiblings = "criteria.include-siblings";
    public const string IncludeSpouses = "criteria.include-spouses";
    public const string IncludeSubject = "criteria.include-subject";
    /// <summary>
    /// Included takes one of two values, excluded or included.
    /// </summary>
    public const string Included = "criteria.included";
    public const string Included_Excluded = "excluded";
    public const string Included_Included = "included";
    public const string MaxGenerations = "criteria.max-generations";
    /// <summary>
    /// OperatorBoolean takes and or or. OperatorNot, just after it, takes any or all.
    /// </summary>
    public const string OperatorBoolean = "criteria.operator-boolean";
    public const string OperatorBoolean_And = "and";
    public const string OperatorBoolean_Or = "or";
    public const string OperatorNot = "criteria.operator-not";
    public const string OperatorNot_Any = "any";
    public const string OperatorNot_All = "all";
    /// <summary>
    /// Six numeric comparison values, each spelled out in kebab case, for example
    /// less-than-or-equal-to, rather than written as a symbol.
    /// </summary>
    public const string OperatorNumeric = "criteria.operator-numeric";
    public const string OperatorNumeric_LessThan = "less-than";
    public const string OperatorNumeric_LessThanOrEqualTo = "less-than-or-equal-to";
    public const string OperatorNumeric_EqualTo = "equal-to";
    public const string OperatorNumeric_NotEqualTo = "not-equal-to";
    public const string OperatorNumeric_GreaterThanOrEqualTo = "greater-than-or-equal-to";
    public const string OperatorNumeric_GreaterThan = "greater-than";
    public const string Picklist = "criteria.picklist";
    /// <summary>
    /// The values are the strings true and false. bool.ToString() returns True and False, which
    /// differ from these by case, so matching a formatted bool against them needs a
    /// case-insensitive comparison.
    /// </summary>
    public const string PrimaryImage = "criteria.primary-image";
    public const string PrimaryImage_True = "true";
    public const string PrimaryImage_False = "false";
    /// <summary>
    /// Subject and three subtitle keys end the group; none has named values.
    /// </summary>
    public const string Subject = "criteria.subject";
    public const string SubtitleAllTags = "criteria.subtitle-all-tags";
    public const string SubtitleEvents = "criteria.subtitle-events";
    public const string SubtitleNames = "criteria.subtitle-names";
}

/// <summary>
/// Citation-part criterion: comparand, operator and part, plus a from key whose three values are
/// citation-or-source, citation and source.
/// </summary>
internal static class CriteriaCitationPart
{
    public const string Comparand = "criteria-citation-part.comparand";
    public const string From = "criteria-citation-part.from";
    public const string From_CitationOrSource = "citation-or-source";
    public const string From_Citation = "citation";
    public const string From_Source = "source";
    public const string Operator = "criteria-citation-part.operator";
    public const string Part = "criteria-citation-part.part";
}

/// <summary>
/// A single subtitle key in the criteria-event-count section.
/// </summary>
internal static class CriteriaEventCount
{
    public const string Subtitle = "criteria-event-count.subtitle";
}

/// <summary>
/// Event-group criterion. The eight Group values are capitalized words, from Birth to Internal,
/// while most values in this file are lower case. The operator key takes equals or not-equal.
/// </summary>
internal static class CriteriaEventGroup
{
    public const string Group = "criteria-event-group.group";
    public const string Group_Birth = "Birth";
    public const string Group_Baptism = "Baptism";
    public const string Group_Marriage = "Marriage";
    public const string Group_Divorce = "Divorce";
    public const string Group_Death = "Death";
    public const string Group_Burial = "Burial";
    public const string Group_Other = "Other";
    public const string Group_Internal = "Internal";
    public const string Operator = "criteria-event-group.operator";
    public const string Operator_Equals = "equals";
    public const string Operator_NotEqual = "not-equal";
}

/// <summary>
/// A comparand and operator pair. Several criteria classes below repeat this shape, some adding a
/// part or number key.
/// </summary>
internal static class CriteriaEventRole
{
    public const string Comparand = "criteria-event-role.comparand";
    public const string Operator = "criteria-event-role.operator";
}

/// <summary>
/// Carries the trailing underscore for the same naming rule as Chapters_.
/// </summary>
internal static class CriteriaList
{
    public const string CriteriaList_ = "criteria-list.criteria-list";
}

/// <summary>
/// A single subtitle key in the criteria-name-count section.
/// </summary>
internal static class CriteriaNameCount
{
    public const string Subtitle = "criteria-name-count.subtitle";
}

/// <summary>
/// AgeType takes at-death or if-alive.
/// </summary>
internal static class CriteriaPersonAge
{
    public const string AgeType = "criteria-person-age.age-type";
    public const string AgeType_AtDeath = "at-death";
    public const string AgeType_IfAlive = "if-alive";
}

/// <summary>
/// Person-attribute criterion, made of the usual comparand and operator pair.
/// </summary>
internal static class CriteriaPersonAttribute
{
    public const string Comparand = "criteria-person-attribute.comparand";
    public const string Operator = "criteria-person-attribute.operator";
}

/// <summary>
/// Only an operator key; no comparand constant is defined beside it.
/// </summary>
internal static class CriteriaPersonId
{
    public const string Operator = "criteria-person-id.operator";
}

/// <summary>
/// Source-number criterion: an operator key and a source-number key, with no named values.
/// </summary>
internal static class CriteriaSourceNumber
{
    public const string Operator = "criteria-source-number.operator";
    public const string SourceNumber = "criteria-source-number.source-number";
}

/// <summary>
/// Every member here is a key and none is a value, so each date restriction kind, such as about,
/// after or between-and, is its own key in this section rather than a value of one shared key.
/// </summary>
internal static class CriteriaTagDateRestriction
{
    public const string About = "criteria-tag-date-restriction.about";
    public const string After = "criteria-tag-date-restriction.after";
    public const string Before = "criteria-tag-date-restriction.before";
    public const string BetweenAnd = "criteria-tag-date-restriction.between-and";
    public const string Calculated = "criteria-tag-date-restriction.calculated";
    public const string Circa = "criteria-tag-date-restriction.circa";
    public const string EitherOr = "criteria-tag-date-restriction.either-or";
    public const string Empty = "criteria-tag-date-restriction.empty";
    public const string Estimated = "criteria-tag-date-restriction.estimated";
    public const string FromTo = "criteria-tag-date-restriction.from-to";
    public const string Interpreted = "criteria-tag-date-restriction.interpreted";
    public const string Regular = "criteria-tag-date-restriction.regular";
    public const string Say = "criteria-tag-date-restriction.say";
    /// <summary>
    /// Three subtitle keys, for depth, presence and type.
    /// </summary>
    public const string SubtitleDepth = "criteria-tag-date-restriction.subtitle-depth";
    public const string SubtitlePresence = "criteria-tag-date-restriction.subtitle-presence";
    public const string SubtitleType = "criteria-tag-date-restriction.subtitle-type";
    public const string Text = "criteria-tag-date-restriction.text";
    public const string To = "criteria-tag-date-restriction.to";
    public const string Unmodified = "criteria-tag-date-restriction.unmodified";
    /// <summary>
    /// Year, YearMonth and YearMonthDay are three keys, one for each level of date precision.
    /// </summary>
    public const string Year = "criteria-tag-date-restriction.year";
    public const string YearMonth = "criteria-tag-date-restriction.year-month";
    public const string YearMonthDay = "criteria-tag-date-restriction.year-month-day";
}

/// <summary>
/// Name-part criterion. Part has seven values, from full-name to other.
/// </summary>
internal static class CriteriaTagNamePart
{
    public const string Comparand = "criteria-tag-name-part.comparand";
    public const string Operator = "criteria-tag-name-part.operator";
    public const string Part = "criteria-tag-name-part.part";
    public const string Part_FullName = "full-name";
    public const string Part_Title = "title";
    public const string Part_Given = "given";
    public const string Part_Nickname = "nickname";
    public const string Part_Surname = "surname";
    public const string Part_Suffix = "suffix";
    public const string Part_Other = "other";
}

/// <summary>
/// Note criterion, with a part-number key next to comparand and operator.
/// </summary>
internal static class CriteriaTagNote
{
    public const string Comparand = "criteria-tag-note.comparand";
    public const string Operator = "criteria-tag-note.operator";
    public const string PartNumber = "criteria-tag-note.part-number";
}

/// <summary>
/// An index key plus a type key whose values are principal, witness and principal-or-witness.
/// </summary>
internal static class CriteriaTagParticipantIndex
{
    public const string Index = "criteria-tag-participant-index.index";
    public const string Type = "criteria-tag-participant-index.type";
    public const string Type_Principal = "principal";
    public const string Type_Witness = "witness";
    public const string Type_PrincipalOrWitness = "principal-or-witness";
}

/// <summary>
/// Six participant type values: all or other, crossed with participants, principals and witnesses,
/// giving 2 × 3 = 6.
/// </summary>
internal static class CriteriaTagParticipants
{
    public const string Type = "criteria-tag-participants.type";
    public const string Type_AllParticipants = "all-participants";
    public const string Type_OtherParticipants = "other-participants";
    public const string Type_AllPrincipals = "all-principals";
    public const string Type_OtherPrincipals = "other-principals";
    public const string Type_AllWitnesses = "all-witnesses";
    public const string Type_OtherWitnesses = "other-witnesses";
}

/// <summary>
/// This class and the two after it hold the same two keys, comparand and operator. Only the section
/// name differs: criteria-tag-place, criteria-tag-place1 and criteria-tag-place2.
/// </summary>
internal static class CriteriaTagPlace
{
    public const string Comparand = "criteria-tag-place.comparand";
    public const string Operator = "criteria-tag-place.operator";
}

internal static class CriteriaTagPlace1
{
    public const string Comparand = "criteria-tag-place1.comparand";
    public const string Operator = "criteria-tag-place1.operator";
}

internal static class CriteriaTagPlace2
{
    public const string Comparand = "criteria-tag-place2.comparand";
    public const string Operator = "criteria-tag-place2.operator";
}

/// <summary>
/// Place-part criterion. Part has twelve values.
/// </summary>
internal static class CriteriaTagPlacePart
{
    public const string Comparand = "criteria-tag-place-part.comparand";
    public const string Operator = "criteria-tag-place-part.operator";
    public const string Part = "criteria-tag-place-part.part";
    public const string Part_Full = "@full";
    public const string Part_Short = "@short";
    public const string Part_Detail = "detail";
    public const string Part_Addressee = "addressee";
    public const string Part_Address1 = "address1";
    public const string Part_Address2 = "address2";
    public const string Part_Address3 = "address3";
    public const string Part_City = "city";
    public const string Part_County = "county";
    public const string Part_State = "state";
    public const string Part_Country = "country";
    public const string Part_Postal = "postal";
}

/// <summary>
/// Part-by-number criterion: comparand, operator, a part number, and a place key whose values are
/// place1, place2 and place3.
/// </summary>
internal static class CriteriaTagPlacePartByNumber
{
    public const string Comparand = "criteria-tag-place-part-by-number.comparand";
    public const string Operator = "criteria-tag-place-part-by-number.operator";
    public const string PartNumber = "criteria-tag-place-part-by-number.part-number";
    public const string Place = "criteria-tag-place-part-by-number.place";
    public const string Place_Place1 = "place1";
    public const string Place_Place2 = "place2";
    public const string Place_Place3 = "place3";
}

/// <summary>
/// Tag-text criterion, made of the usual comparand and operator pair.
/// </summary>
internal static class CriteriaTagText
{
    public const string Comparand = "criteria-tag-text.comparand";
    public const string Operator = "criteria-tag-text.operator";
}

/// <summary>
/// CSS class names rather than property keys, so the values carry no section and no dot. Most begin
/// with gs- or rt-ftf-; a few, such as bold, caption and pagebreak, have no prefix.
/// </summary>
internal static class CssClass
{
    public const string Bold = "bold";
    public const string BreakAfter = "break-after";
    public const string BreakBefore = "break-before";
    public const string BreakInside = "break-inside";
    public const string Caption = "caption";
    /// <summary>
    /// Float_Prefix is the start of the two float classes after it: "float-" + "left" gives
    /// "float-left".
    /// </summary>
    public const string Float_Prefix = "float-";
    public const string FloatLeft = "float-left";
    public const string FloatRight = "float-right";
    public const string Footnote = "footnote";
    public const string GsAline = "gs-aline";
    public const string GsAlineName = "gs-aline-name";
    public const string GsAlineNumber = "gs-aline-number";
    public const string GsAlinePrefix = "gs-aline-prefix";
    public const string GsAssociatedText = "gs-associated-text";
    public const string GsAudio = "gs-audio";
    public const string GsAudioTitle = "gs-audio-title";
    public const string GsAuthor = "gs-author";
    public const string GsBookTitle = "gs-book-title";
    public const string GsCenter = "gs-center";
    public const string GsCharacterIndex = "gs-character-index";
    public const string GsCiteHeading = "gs-cite-heading";
    public const string GsCiteItem = "gs-cite-item";
    public const string GsCiteList = "gs-cite-list";
    public const string GsCiteRef = "gs-cite-ref";
    public const string GsClBlock = "gs-cl-block";
    /// <summary>
    /// GsClear_Prefix "gs-clear-" plus both, left or right gives the three clear classes after it.
    /// </summary>
    public const string GsClear_Prefix = "gs-clear-";
    public const string GsClearBoth = "gs-clear-both";
    public const string GsClearLeft = "gs-clear-left";
    public const string GsClearRight = "gs-clear-right";
    public const string GsContinued = "gs-continued";
    public const string GsCopyright = "gs-copyright";
    public const string GsCredit = "gs-credit";
    public const string GsDefloat = "gs-defloat";
    public const string GsDline = "gs-dline";
    public const string GsDlineName = "gs-dline-name";
    public const string GsDlineNumber = "gs-dline-number";
    public const string GsDlinePrefix = "gs-dline-prefix";
    public const string GsEmbedBefore = "gs-embed-before";
    public const string GsExhIcons = "gs-exh-icons";
    public const string GsExhText = "gs-exh-text";
    public const string GsExhTextLink = "gs-exh-text-link";
    public const string GsFamilyExhibits = "gs-family-exhibits";
    /// <summary>
    /// The family and parent exhibit groups each have a base class, a prefix ending in a hyphen,
    /// and a -left class built from that prefix.
    /// </summary>
    public const string GsFamilyExhibits_Prefix = "gs-family-exhibits-";
    public const string GsFamilyExhibitsLeft = "gs-family-exhibits-left";
    public const string GsIcon = "gs-icon";
    public const string GsIconsTable = "gs-icons-table";
    public const string GsIdentifier = "gs-identifier";
    public const string GsImg = "gs-img";
    /// <summary>
    /// GsImg_Prefix plus a suffix such as caption, center or right gives the gs-img- classes that
    /// follow.
    /// </summary>
    public const string GsImg_Prefix = "gs-img-";
    public const string GsImgCaption = "gs-img-caption";
    public const string GsImgCenter = "gs-img-center";
    public const string GsImgInline = "gs-img-inline";
    public const string GsImgLeft = "gs-img-left";
    public const string GsImgNote = "gs-img-note";
    public const string GsImgReferences = "gs-img-references";
    public const string GsImgRight = "gs-img-right";
    public const string GsImgText = "gs-img-text";
    public const string GsIndent = "gs-indent";
    public const string GsLop = "gs-lop";
    public const string GsLopContinuation = "gs-lop-continuation";
    public const string GsLopNp = "gs-lop-np";
    public const string GsMc = "gs-mc";
    public const string GsMenuDisabledItem = "gs-menu-disabled-item";
    public const string GsMenuItem = "gs-menu-item";
    public const string GsMenuItemPage = "gs-menu-item-page";
    public const string GsMetaDetails = "gs-meta-details";
    public const string GsNameIcon = "gs-name-icon";
    public const string GsNameIconAfter = "gs-name-icon-after";
    public const string GsNameIconBefore = "gs-name-icon-before";
    public const string GsNameIndex = "gs-name-index";
    public const string GsNameIndexNames = "gs-name-index-names";
    public const string GsPageBreak = "gs-page-break";
    public const string GsPagesetStandard = "gs-pageset-standard";
    public const string GsPanLi = "gs-pan-li";
    public const string GsPanList = "gs-pan-list";
    public const string GsPanNarrative = "gs-pan-narrative";
    public const string GsPanTable = "gs-pan-table";
    public const string GsPanTd = "gs-pan-td";
    public const string GsPanTdDate = "gs-pan-td-date";
    public const string GsPanTdIndex = "gs-pan-td-index";
    public const string GsPanTdInternal = "gs-pan-td-internal";
    public const string GsPanTdLabel = "gs-pan-td-label";
    public const string GsPanTdValue = "gs-pan-td-value";
    public const string GsPanTh = "gs-pan-th";
    public const string GsParentExhibits = "gs-parent-exhibits";
    public const string GsParentExhibits_Prefix = "gs-parent-exhibits-";
    public const string GsParentExhibitsLeft = "gs-parent-exhibits-left";
    public const string GsPe = "gs-pe";
    public const string GsPeChapterLink = "gs-pe-chapter-link";
    public const string GsPeChildName = "gs-pe-child-name";
    /// <summary>
    /// GsPeClear_Prefix works like GsClear_Prefix with an extra pe- segment, so "gs-pe-clear-" +
    /// "both" gives GsPeClearBoth.
    /// </summary>
    public const string GsPeClear_Prefix = "gs-pe-clear-";
    public const string GsPeClearBoth = "gs-pe-clear-both";
    public const string GsPeClearLeft = "gs-pe-clear-left";
    public const string GsPeClearRight = "gs-pe-clear-right";
    public const string GsPeFamily = "gs-pe-family";
    public const string GsPeFirst = "gs-pe-first";
    public const string GsPeFsn = "gs-pe-fsn";
    public const string GsPeGender = "gs-pe-gender";
    public const string GsPeGeneration = "gs-pe-generation";
    public const string GsPeGil = "gs-pe-gil";
    public const string GsPeHeading = "gs-pe-heading";
    public const string GsPeId = "gs-pe-id";
    public const string GsPeLabel = "gs-pe-label";
    public const string GsPeLi = "gs-pe-li";
    public const string GsPeLiChild = "gs-pe-li-child";
    public const string GsPeLifespan = "gs-pe-lifespan";
    public const string GsPeLiving = "gs-pe-living";
    public const string GsPeOtherLifespan = "gs-pe-other-lifespan";
    public const string GsPeP = "gs-pe-p";
    public const string GsPeParent = "gs-pe-parent";
    public const string GsPeParentLabel = "gs-pe-parent-label";
    public const string GsPeParentName = "gs-pe-parent-name";
    public const string GsPeParentValue = "gs-pe-parent-value";
    public const string GsPeParents = "gs-pe-parents";
    public const string GsPePersonPrefix = "gs-pe-person-prefix";
    public const string GsPePersonchild = "gs-pe-personchild";
    public const string GsPeTag = "gs-pe-tag";
    public const string GsPeTagInternal = "gs-pe-tag-internal";
    public const string GsPeUl = "gs-pe-ul";
    public const string GsPeValue = "gs-pe-value";
    public const string GsPgDd = "gs-pg-dd";
    public const string GsPgDl = "gs-pg-dl";
    public const string GsPgDt = "gs-pg-dt";
    public const string GsPgLi = "gs-pg-li";
    public const string GsPgUl = "gs-pg-ul";
    public const string GsPublisher = "gs-publisher";
    public const string GsPublisherAddress = "gs-Publisher-address";
    public const string GsSn = "gs-sn";
    public const string GsSourceItem = "gs-source-item";
    public const string GsSourceList = "gs-source-list";
    public const string GsSourceTextTable = "gs-source-text-table";
    public const string GsSubTitle = "gs-sub-title";
    public const string GsSurnameList = "gs-surname-list";
    public const string GsTag = "gs-tag";
    public const string GsTitlePage = "gs-title-page";
    public const string GsToc = "gs-toc";
    /// <summary>
    /// Three numbered table-of-contents classes, gs-toc1 to gs-toc3, alongside the plain gs-toc.
    /// </summary>
    public const string GsToc1 = "gs-toc1";
    public const string GsToc2 = "gs-toc2";
    public const string GsToc3 = "gs-toc3";
    public const string GsVideo = "gs-video";
    public const string GsVideoTitle = "gs-video-title";
    public const string HangingIndent = "hanging-indent";
    public const string Justified = "justified";
    public const string NoBreakAfter = "no-break-after";
    public const string NoBreakBefore = "no-break-before";
    public const string NoBreakInside = "no-break-inside";
    public const string Pagebreak = "pagebreak";
    public const string PagesetImagepage = "pageset-imagepage";
    public const string RtFtf = "rt-ftf";
    /// <summary>
    /// The three alignment classes end in the one-letter suffixes c, j and r.
    /// </summary>
    public const string RtFtfAlignC = "rt-ftf-align-c";
    public const string RtFtfAlignJ = "rt-ftf-align-j";
    public const string RtFtfAlignR = "rt-ftf-align-r";
    public const string RtFtfEmpty = "rt-ftf-empty";
    /// <summary>
    /// RtFtfInd_Prefix "rt-ftf-ind-" plus a digit gives RtFtfInd1 to RtFtfInd9; there is no 0 and
    /// no 10.
    /// </summary>
    public const string RtFtfInd_Prefix = "rt-ftf-ind-";
    public const string RtFtfInd1 = "rt-ftf-ind-1";
    public const string RtFtfInd2 = "rt-ftf-ind-2";
    public const string RtFtfInd3 = "rt-ftf-ind-3";
    public const string RtFtfInd4 = "rt-ftf-ind-4";
    public const string RtFtfInd5 = "rt-ftf-ind-5";
    public const string RtFtfInd6 = "rt-ftf-ind-6";
    public const string RtFtfInd7 = "rt-ftf-ind-7";
    public const string RtFtfInd8 = "rt-ftf-ind-8";
    public const string RtFtfInd9 = "rt-ftf-ind-9";
}

/// <summary>
/// Database settings: four capitalize keys for name parts, a character value key with four values,
/// the database and dataset, single and double excluded, and two sentence switches.
/// </summary>
internal static class Database
{
    public const string CapitalizeGiven = "database.capitalize-given";
    public const string CapitalizeSuffix = "database.capitalize-suffix";
    public const string CapitalizeSurname = "database.capitalize-surname";
    public const string CapitalizeTitle = "database.capitalize-title";
    public const string CharValue = "database.char-value";
    /// <summary>
    /// The four CharValue values: from-file, ansel, ascii and utf-8.
    /// </summary>
    public const string CharValue_FromFile = "from-file";
    public const string CharValue_Ansel = "ansel";
    public const string CharValue_Ascii = "ascii";
    public const string CharValue_Utf8 = "utf-8";
    /// <summary>
    /// Database_ carries the underscore for the same enclosing-type naming rule as Chapters_.
    /// </summary>
    public const string Database_ = "database.database";
    public const string Dataset = "database.dataset";
    public const string DoubleExcluded = "database.double-excluded";
    public const string SingleExcluded = "database.single-excluded";
    /// <summary>
    /// The global and local sentence keys share their wording with the GlobalSentence and
    /// LocalSentence members of ParserContext.
    /// </summary>
    public const string UseGlobalSentence = "database.use-global-sentence";
    public const string UseLocalSentence = "database.use-local-sentence";
}

/// <summary>
/// Twelve keys, in six pairs of date format and lifespan format, one pair for each of cards panel,
/// chart, family section, name index, person entry and subject.
/// </summary>
internal static class Dates
{
    public const string CardsPanelDateFormat = "dates.cards-panel-date-format";
    public const string CardsPanelLifespanFormat = "dates.cards-panel-lifespan-format";
    public const string ChartDateFormat = "dates.chart-date-format";
    public const string ChartLifespanFormat = "dates.chart-lifespan-format";
    public const string FamilySectionDateFormat = "dates.family-section-date-format";
    public const string FamilySectionLifespanFormat = "dates.family-section-lifespan-format";
    public const string NameIndexDateFormat = "dates.name-index-date-format";
    public const string NameIndexLifespanFormat = "dates.name-index-lifespan-format";
    public const string PersonEntryDateFormat = "dates.person-entry-date-format";
    public const string PersonEntryLifespanFormat = "dates.person-entry-lifespan-format";
    public const string SubjectDateFormat = "dates.subject-date-format";
    public const string SubjectLifespanFormat = "dates.subject-lifespan-format";
}

/// <summary>
/// Exhibit keys: folders, caption preference, embed positions, image sizing and optimization, and
/// one key for each pairing of owner and media type.
/// </summary>
internal static class Exhibits
{
    public const string AlternateFolder = "exhibits.alternate-folder";
    public const string AlternateFolderOnly = "exhibits.alternate-folder-only";
    /// <summary>
    /// Two values, favor-exhibit and favor-file.
    /// </summary>
    public const string CaptionPreference = "exhibits.caption-preference";
    public const string CaptionPreference_FavorExhibit = "favor-exhibit";
    public const string CaptionPreference_FavorFile = "favor-file";
    /// <summary>
    /// Owner-by-media grid: citation, family, person, personprimary, place, source and tag each
    /// have audio, document, image, text and video keys, giving 7 × 5 = 35 keys.
    /// </summary>
    public const string CitationAudio = "exhibits.citation-audio";
    public const string CitationDocument = "exhibits.citation-document";
    public const string CitationImage = "exhibits.citation-image";
    public const string CitationText = "exhibits.citation-text";
    public const string CitationVideo = "exhibits.citation-video";
    /// <summary>
    /// EmbedPosition takes before-text or after-text. EmbedPositionCitation is a separate key with
    /// no named values.
    /// </summary>
    public const string EmbedPosition = "exhibits.embed-position";
    public const string EmbedPosition_BeforeText = "before-text";
    public const string EmbedPosition_AfterText = "after-text";
    public const string EmbedPositionCitation = "exhibits.embed-position-citation";
    public const string FamilyAudio = "exhibits.family-audio";
    public const string FamilyDocument = "exhibits.family-document";
    public const string FamilyImage = "exhibits.family-image";
    public const string FamilyText = "exhibits.family-text";
    public const string FamilyVideo = "exhibits.family-video";
    /// <summary>
    /// General image alignment, height and width keys; PersonImageAlignment below is a separate key
    /// with its own string.
    /// </summary>
    public const string ImageAlignment = "exhibits.image-alignment";
    public const string ImageHeight = "exhibits.image-height";
    public const string ImageWidth = "exhibits.image-width";
    public const string IncludeNote = "exhibits.include-note";
    public const string LabelAudio = "exhibits.label-audio";
    public const string LabelDocument = "exhibits.label-document";
    public const string LabelImage = "exhibits.label-image";
    public const string LabelRemote = "exhibits.label-remote";
    public const string LabelText = "exhibits.label-text";
    public const string LabelVideo = "exhibits.label-video";
    public const string MediaFolder = "exhibits.media-folder";
    /// <summary>
    /// Four optimize keys, for height, image files, length and width.
    /// </summary>
    public const string OptimizeHeight = "exhibits.optimize-height";
    public const string OptimizeImageFiles = "exhibits.optimize-image-files";
    public const string OptimizeLength = "exhibits.optimize-length";
    public const string OptimizeWidth = "exhibits.optimize-width";
    public const string PersonAudio = "exhibits.person-audio";
    public const string PersonDocument = "exhibits.person-document";
    public const string PersonImage = "exhibits.person-image";
    public const string PersonImageAlignment = "exhibits.person-image-alignment";
    public const string PersonText = "exhibits.person-text";
    public const string PersonVideo = "exhibits.person-video";
    public const string PersonprimaryAudio = "exhibits.personprimary-audio";
    public const string PersonprimaryDocument = "exhibits.personprimary-document";
    public const string PersonprimaryImage = "exhibits.personprimary-image";
    /// <summary>
    /// PersonprimaryImage is the only media key here with named values: ignore, link and embed.
    /// </summary>
    public const string PersonprimaryImage_Ignore = "ignore";
    public const string PersonprimaryImage_Link = "link";
    public const string PersonprimaryImage_Embed = "embed";
    public const string PersonprimaryText = "exhibits.personprimary-text";
    public const string PersonprimaryVideo = "exhibits.personprimary-video";
    public const string PlaceAudio = "exhibits.place-audio";
    public const string PlaceDocument = "exhibits.place-document";
    public const string PlaceImage = "exhibits.place-image";
    public const string PlaceText = "exhibits.place-text";
    public const string PlaceVideo = "exhibits.place-video";
    public const string ResizeEmbeddedImages = "exhibits.resize-embedded-images";
    public const string SourceAudio = "exhibits.source-audio";
    public const string SourceDocument = "exhibits.source-document";
    public const string SourceImage = "exhibits.source-image";
    public const string SourceText = "exhibits.source-text";
    public const string SourceVideo = "exhibits.source-video";
    public const string TagAudio = "exhibits.tag-audio";
    public const string TagDocument = "exhibits.tag-document";
    public const string TagImage = "exhibits.tag-image";
    public const string TagText = "exhibits.tag-text";
    public const string TagVideo = "exhibits.tag-video";
}

/// <summary>
/// Three keys in the familyhistorian section: split note parts, marriage type as text, and a
/// subtitle.
/// </summary>
internal static class Familyhistorian
{
    public const string AllowSplitNoteParts = "familyhistorian.allow-split-note-parts";
    public const string MarriageTypeIsText = "familyhistorian.marriage-type-is-text";
    public const string Subtitle = "familyhistorian.subtitle";
}

internal static class Format
{
    public const string DefaultSentence = "format.default-sentence";
    /// <summary>
    /// Format_ carries the underscore for the same naming rule as Chapters_.
    /// </summary>
    public const string Format_ = "format.format";
    /// <summary>
    /// PeriodParen has no named values; PeriodQuote takes before or after.
    /// </summary>
    public const string PeriodParen = "format.period-paren";
    public const string PeriodQuote = "format.period-quote";
    public const string PeriodQuote_Before = "before";
    public const string PeriodQuote_After = "after";
    /// <summary>
    /// TagSentence takes from-tag, from-tag-or-default or default.
    /// </summary>
    public const string TagSentence = "format.tag-sentence";
    public const string TagSentence_FromTag = "from-tag";
    public const string TagSentence_FromTagOrDefault = "from-tag-or-default";
    public const string TagSentence_Default = "default";
}

/// <summary>
/// A single editors key in the gedcom-editors section.
/// </summary>
internal static class GedcomEditors
{
    public const string Editors = "gedcom-editors.editors";
}

/// <summary>
/// Gedline editor keys: a parent tag, a subject tag, and a pattern paired with its replacement.
/// </summary>
internal static class GedlineEditor
{
    public const string ParentTag = "gedline-editor.parent-tag";
    public const string Pattern = "gedline-editor.pattern";
    public const string Replacement = "gedline-editor.replacement";
    public const string SubjectTag = "gedline-editor.subject-tag";
}

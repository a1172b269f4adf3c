namespace CalnoVia.Genealogy;

/// <summary>
/// A part of the output in which a person may be shown. The first seven are set from the
/// options; the others are shown as one of them (see <see cref="PersonFilter"/>).
/// </summary>
public enum PersonFilterArea
{
	Header,
	Footer,
	Name,
	Title,
	Pedigree,
	People,
	Markup,

	Parent,
	Child,
	Children,
	Spouse,
	IsParent,
	IsChild,
	HasLifespan,
	InFamilyHeadings,
	Ancestor,
	AncestorTag,
	Body,
	Details,
	Census,
	CollatedNames,
	Footnote,
	Gallery,
	Index,
	NameIndex,
}

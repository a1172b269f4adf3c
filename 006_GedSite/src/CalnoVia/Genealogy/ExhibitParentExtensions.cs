namespace CalnoVia.Genealogy;

public static class ExhibitParentExtensions
{
	/// <summary>
	/// Gets the name of the parent kind as used in CSS class names; a primary person exhibit is a person exhibit.
	/// </summary>
	public static string GetName(this ExhibitParent parent)
	{
		return parent == ExhibitParent.PersonPrimary ? nameof(ExhibitParent.Person) : parent.ToString();
	}
}

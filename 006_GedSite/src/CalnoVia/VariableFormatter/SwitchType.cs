namespace CalnoVia.VariableFormatter;

/// <summary>
/// How a switch parser read the text after a section start.
/// </summary>
public enum SwitchType
{
	/// <summary>Not a switch: the section is a conditional section.</summary>
	None,

	/// <summary>The alternatives follow, the first starting right after the operator.</summary>
	Left,

	/// <summary>The text after the operator names the variable tested; the alternatives follow.</summary>
	Conditional,

	/// <summary>A RootsMagic switch: operator, the tested variable, then the alternatives.</summary>
	RootsMagic,

	/// <summary>A RootsTrust conditional on the value of the first variable.</summary>
	RootsTrustVariable,
}

/// <summary>
/// A format named Default that adds nothing to Format.
/// </summary>
class Default : Format
{
}

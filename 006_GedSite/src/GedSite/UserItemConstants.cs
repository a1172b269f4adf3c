namespace GedSite;

/// <summary>
/// Constants of user items used from template pages in place of local variables.
/// </summary>
public static class UserItemConstants
{
    /* ************************************************************ */
    /* String constants                                             */
    /* ************************************************************ */

    /// <summary>
    /// The head element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionHead = "head";
    
    /// <summary>
    /// The header element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionHeader = "header";

    /// <summary>
    /// The content element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionContent = "content";

    /// <summary>
    /// The sidebar element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionSideBar = "sidebar";

    /// <summary>
    /// The extra element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionExtra = "extra";

    /// <summary>
    /// The footer element of a &lt;section&gt; needing a dynamic value.
    /// </summary>
    public const string kUserItemSectionFooter = "footer";
}

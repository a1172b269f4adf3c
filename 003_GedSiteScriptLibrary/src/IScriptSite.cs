namespace GedSite.ScriptLibrary
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the website.
    /// </summary>
    public interface IScriptSite
    {
        /// <summary>
        /// Gets the image link for the specified image code.
        /// </summary>
        /// <param name="imageCode">The image code.</param>
        /// <remarks>
        /// Image codes are associated with
        /// image paths for the current site.
        /// </remarks>
        string GetImage(string imageCode);

        /// <summary>
        /// Gets a named data item.
        /// </summary>
        /// <param name="name">The name of the data item.</param>
        /// <returns>The data item.</returns>
        string GetDataItem(string name);

        /// <summary>
        /// Gets the sorted (by query order) list of menu items for the specified location.
        /// </summary>
        /// <param name="page">The calling page.</param>
        /// <param name="location">The location where the menu item is to appear.</param>
        /// <returns>The sorted menu item list.</returns>
        List<IMenuItem> GetMenuItems(IScriptPage page, MenuLocation location);

        /// <summary>
        /// Gets the HTML encoded string as plain text.
        /// </summary>
        /// <param name="text">The HTML encoded string.</param>
        string GetPlainText(string text);

        /// <summary>
        /// Gets the specified resource string.
        /// </summary>
        /// <param name="key">The key to the resource string.</param>
        string GetString(string key);

        /// <summary>
        /// Gets the value for the specified key.
        /// </summary>
        /// <param name="key">The value key.</param>
        string GetValue(string key);

        /// <summary>
        /// Gets the integer value for the specified key.
        /// </summary>
        /// <param name="key">The value key.</param>
        int GetValueAsInteger(string key);

        /// <summary>
        /// Gets the value for the specified key as plain text.
        /// </summary>
        /// <param name="key">The value key.</param>
        string GetValuePlain(string key);

        /// <summary>
        /// Encodes a string value.
        /// </summary>
        /// <param name="s">The string value.</param>
        string HtmlEncode(string s);

        /// <summary>
        /// Sets the value for the specified key.
        /// </summary>
        /// <param name="key">The value key.</param>
        /// <param name="value">The value.</param>
        void SetValue(string key, string value);

        /// <summary>
        /// Gets or sets the site data with the specified key.
        /// </summary>
        /// <param name="key">The data key.</param>
        string this[string key] { get; set; }
    }
}

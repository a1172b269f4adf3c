/*
 * Builds the HTML for one menu entry as a list item when the object is constructed, then exposes
 * it as Content together with its menu location. An entry with a URL becomes an li of class
 * gs-menu-item wrapping an anchor, with an accesskey attribute only when a key is set. An entry
 * without a URL becomes a disabled li wrapping a div. Prev/next entries get the extra
 * gs-menu-item-page class.
 */
using CalnoVia.Html;
using System;
using System.Linq;
using System.Text;

using GedSite.ScriptLibrary;

namespace GedSite.Scripting
{
    /// <summary>
    /// Represents one menu item rendered as an HTML list item.
    /// </summary>
    public class MenuItem : IMenuItem
    {
        private readonly string _accessKey;

        //
        //  Constructors
        //
        public MenuItem(UserItem userItem)
        {
            // Must be assigned before Initialize, which reads it when writing the anchor's
            // accesskey.
            _accessKey = userItem.AccessKey;
            Initialize(userItem.GetTitle(), userItem.GetUrl(), userItem.MenuLocation, false);
        }

        public MenuItem(string text, string url, MenuLocation menuLocation, bool isPrevNext)
        {
            // Entries built this way carry no access key.
            _accessKey = string.Empty;
            Initialize(text, url, menuLocation, isPrevNext);
        }

        public string Content { get; private set; }

        public MenuLocation Location { get; private set; }

        private void Initialize(string text, string url, MenuLocation menuLocation, bool isPrevNext)
        {
            string pageClass = isPrevNext ? "gs-menu-item-page" : "";
            HtmlBuilder html = new HtmlBuilder(new StringBuilder(128));
            // A null or empty URL selects the disabled rendering.
            if (!string.IsNullOrEmpty(url))
            {
                html.TagOpenStart("li")
                    .AttributeClass("gs-menu-item".AsSpan(), pageClass.AsSpan())
                    .TagOpenEnd();

                html.TagOpenStart("a")
                    .Attribute("href".AsSpan(), url.AsSpan())
                    .AttributeNotEmpty("accesskey".AsSpan(), _accessKey.AsSpan())
                    .TagOpenEnd();

                html.Append(text);

                html.TagClose();
                html.TagClose();
            }
            else
            {
                html.TagOpenStart("li")
                    .AttributeClass("gs-menu-item".AsSpan(), "gs-menu-disabled-item".AsSpan(), pageClass.AsSpan())
                    .TagOpenEnd();

                html.TagOpen("div");

                html.Append(text);

                html.TagClose();
                html.TagClose();
            }

            Content = html.ToString();
            Location = menuLocation;
        }
    }
}

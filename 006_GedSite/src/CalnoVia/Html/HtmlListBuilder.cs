namespace CalnoVia.Html
{
    /// <summary>
    /// Writes the items of a list (ul, ol, dl, or div elements without a list element) through an <see cref="HtmlBuilder"/>.
    /// </summary>
    public class HtmlListBuilder
    {
        private readonly HtmlBuilder html;
        private bool isOpen;

        /// <summary>Initializes a new instance for a list whose items have no description element.</summary>
        /// <param name="html">The output.</param>
        /// <param name="listElement">The list element (ul, ol), or empty for items without a list element.</param>
        /// <param name="itemElement">The item element (li, div).</param>
        public HtmlListBuilder(HtmlBuilder html, string listElement, string itemElement)
            : this(html, listElement, itemElement, string.Empty)
        {
        }

        /// <summary>Initializes a new instance.</summary>
        /// <param name="html">The output.</param>
        /// <param name="listElement">The list element (ul, ol, dl), or empty for items without a list element.</param>
        /// <param name="itemElement">The item element (li, dt, div).</param>
        /// <param name="descriptionElement">The element of an item's description (dd), or empty.</param>
        public HtmlListBuilder(HtmlBuilder html, string listElement, string itemElement, string descriptionElement)
        {
            this.html = html;
            ListElement = listElement;
            ItemElement = itemElement;
            DescriptionElement = descriptionElement;
        }

        /// <summary>Gets the list element name.</summary>
        public string ListElement { get; }

        /// <summary>Gets the item element name.</summary>
        public string ItemElement { get; }

        /// <summary>Gets the description element name.</summary>
        public string DescriptionElement { get; }

        /// <summary>Gets or sets the attribute string of the list element.</summary>
        public string ListAttributes { get; set; } = string.Empty;

        /// <summary>Gets or sets the attribute string of the item elements.</summary>
        public string ItemAttributes { get; set; } = string.Empty;

        /// <summary>Gets or sets the attribute string of the description elements.</summary>
        public string DescriptionAttributes { get; set; } = string.Empty;

        /// <summary>Opens the list element, unless it is open.</summary>
        public void Open()
        {
            if (!isOpen && !string.IsNullOrEmpty(ListElement))
            {
                html.TagOpen(ListElement, ListAttributes);
                isOpen = true;
            }
        }

        /// <summary>Closes the list element, if it is open.</summary>
        public void Close()
        {
            if (isOpen)
            {
                html.TagClose();
                isOpen = false;
            }
        }

        /// <summary>Writes an item: its content and, when not empty, its description.</summary>
        /// <param name="itemHtml">The item content (HTML).</param>
        /// <param name="description">The description (HTML), or empty.</param>
        public void Add(string itemHtml, string description)
        {
            bool hasDescription = !string.IsNullOrEmpty(description);
            html.TagOpen(ItemElement, ItemAttributes).Append(itemHtml);
            if (hasDescription && string.IsNullOrEmpty(DescriptionElement))
            {
                html.Append(html.IsXHtml ? "<br/>" : "<br>").Append(description);
            }

            html.TagClose();
            if (hasDescription && !string.IsNullOrEmpty(DescriptionElement))
            {
                html.Tag(DescriptionElement, description, DescriptionAttributes);
            }
        }
    }
}

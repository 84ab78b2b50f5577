namespace MILATOR.Wordwall.Core.Templates.ContentToolbars
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using MILATOR.Wordwall.Core.ContentDatas;

    /// <summary>
    /// The auto-fill series.
    /// </summary>
    public class AutoFillSeries
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is only option.
        /// </summary>
        public bool IsOnlyOption { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public string[] Items { get; set; }

        /// <summary>
        /// Sets the item list.
        /// </summary>
        public string ItemList
        {
            set
            {
                var items = new List<string>();
                // A pipe anywhere switches the separator to pipes, so commas then stay inside
                // items; "a, b|c" gives "a, b" and "c".
                var columns = value.Contains("|") ? value.Split('|') : value.Split(',');

                foreach (var column in columns)
                {
                    var item = column.Trim();
                    // Blank or whitespace-only entries are dropped, so "x,,y" yields two items.
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        items.Add(item);
                    }
                }

                // Items is replaced as a whole on each assignment rather than appended to.
                this.Items = items.ToArray();
            }
        }
        #endregion
     }
}

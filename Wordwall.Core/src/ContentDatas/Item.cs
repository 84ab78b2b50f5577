/*
 * Represents one node of a content tree: each item carries optional Text, Image, Sketch and Colour
 * and owns an ordered list of child items. Many properties keep their values in children rather
 * than fields: Text1 to Text6, Integer1, Integer2, Float1, Float2 and IsChecked all read or write
 * the Text of a child at a fixed position, and writing grows the child list as needed. Emptiness
 * and content checks recurse through the whole subtree, and Prune removes empty subtrees
 * bottom-up. Write and Read move the tree to and from XML, with children nested as item elements
 * after the property elements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;

using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class Item
    {
        /// <summary>
        /// Marks an unset value: the default Colour, and what the integer and float readers return
        /// when a child is missing or its text does not parse. A stored -1 reads back the same, so
        /// callers cannot tell it apart from an absent value.
        /// </summary>
        private const int invalidGrid = -1;

        #region ctors

        /// <summary>
        /// Builds a two-level template: (3, 2) gives three children indexed 0 to 2, each holding
        /// two grandchildren indexed 0 and 1. Each child and grandchild comes from the
        /// parameterless constructor.
        /// </summary>
        public Item(int subitemCount, int subSubitemCount)
        {
            Items = new ObservableList<Item>();
            for (var n = 0; n < subitemCount; n++)
            {
                var subitem0 = new Item();
                subitem0.Index = n;
                Items.Add(subitem0);
                for (var sn = 0; sn < subSubitemCount; sn++)
                {
                    var subitem1 = new Item();
                    subitem1.Index = sn;
                    subitem0.Items.Add(subitem1);
                }
            }
        }

        /// <summary>
        /// One-level version: children get Index values 0 to subitemCount - 1 and no grandchildren,
        /// and a count of zero or less leaves the list empty.
        /// </summary>
        public Item(int subitemCount)
        {
            Items = new ObservableList<Item>();
            for (var n = 0; n < subitemCount; n++)
            {
                var subitem = new Item();
                subitem.Index = n;
                Items.Add(subitem);
            }
        }

        public Item()
        {
            Colour = invalidGrid;
            Items = new ObservableList<Item>();
        }
        #endregion

        /// <summary>
        /// Children are cloned recursively into new Item objects, so adding or removing children in
        /// the clone leaves this tree untouched. The image goes through its own Clone and the
        /// sketch through CloneStrokes.
        /// </summary>
        public Item Clone()
        {
            var clone = new Item();
            clone.Index = Index;
            clone.Text = Text;
            clone.Colour = Colour;
            if (Image != null)
                clone.Image = (IImageResource)Image.Clone();
            if (Sketch != null)
                clone.Sketch = new SketchResource(Sketch.CloneStrokes());
            clone.Items.Clear();
            foreach (Item subitem in Items)
                clone.Items.Add(subitem.Clone());
            return clone;
        }

        /// <summary>
        /// Renumbers children 0, 1, 2 and so on in list order at every level below this item, and
        /// leaves this item's own Index to its parent. Run it after removing or reordering children
        /// so that Index matches position.
        /// </summary>
        public void UpdateIndices()
        {
            if (Items == null)
                return;
            var n = 0;
            foreach (var subitem in Items)
            {
                subitem.Index = n++;
                subitem.UpdateIndices();
            }
        }

        public int Index { get; set; }

        /// <summary>
        /// True when the subtree holds any image, since HasImage recurses, or when this item's text
        /// with tags stripped is longer than 40 characters: 41 characters count, 40 do not.
        /// </summary>
        private bool LargeContent
        {
            get
            {
                if (HasImage)
                    return true;
                const int maxInteresting = 40;
                if (Text != null)
                {
                    var stripped = Text.StripTags();
                    return stripped.Length > maxInteresting;
                }
                return false;
            }
        }

        // true if this item or any of its children contain long text or images
        public bool HasLargeContent()
        {
            return HasLargeContentRecursive(this);
        }

        /// <summary>
        /// Stops at the first item with large content. A leaf without any returns false.
        /// </summary>
        private bool HasLargeContentRecursive(Item itemIn)
        {
            if (itemIn.LargeContent)
                return true;
            if (itemIn.Items.Count == 0)
                return false;
            return itemIn.Items.Any(HasLargeContentRecursive);
        }

        /// <summary>
        /// Both coordinates come from children 0 and 1 and must parse as non-negative floats. A
        /// missing child or unreadable text gives -1, so texts "12.5" and "abc" yield false.
        /// </summary>
        public bool HasXY
        {
            get
            {
                if (Items == null)
                    return false;
                return Float1 >= 0.0f && Float2 >= 0.0f;
            }
        }

        /// <summary>
        /// HasChildImages calls HasImage on each child, so this checks the whole subtree, not only
        /// the direct children.
        /// </summary>
        public bool HasImage
        {
            get
            {
                if (HasParentImage)
                    return true;
                if (HasChildImages)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Recurses through HasChildSketches the same way HasImage does, covering every descendant.
        /// </summary>
        public bool HasSketch
        {
            get
            {
                if (HasParentSketch)
                    return true;
                if (HasChildSketches)
                    return true;
                return false;
            }
        }

        public bool HasParentSketch
        {
            get
            {
                return Sketch != null;
            }
        }

        public bool HasChildSketches
        {
            get
            {
                if (Items != null)
                {
                    foreach (var subitem in Items)
                    {
                        if (subitem.HasSketch)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool HasChildImages
        {
            get
            {
                if (Items != null)
                {
                    foreach (var subitem in Items)
                    {
                        if (subitem.HasImage)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool HasParentImage
        {
            get
            {
                return Image != null;
            }
        }
        /// <summary>
        /// Looks only at this item and ignores children. The text counts as blank when it is null,
        /// whitespace or nothing but tags, and the exact strings "&lt;i&gt;0&lt;/i&gt;" and
        /// "&lt;f&gt;0&lt;/f&gt;" also count as blank. Any image or sketch makes the item
        /// non-empty.
        /// </summary>
        public bool IsParentEmpty
        {
            get
            {
                var text = Text == null ? string.Empty : Text.StripTags();
                return (string.IsNullOrWhiteSpace(text) ||
                        Text == "<i>0</i>" ||
                        Text == "<f>0</f>") &&
                        Image == null &&
                        Sketch == null;
            }
        }

        /// <summary>
        /// Empty only if this item and every descendant are parent-empty, so one non-empty
        /// grandchild makes the whole chain above it non-empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Items != null)
                {
                    foreach (var subitem in Items)
                    {
                        if (!subitem.IsEmpty)
                        {
                            return false;
                        }
                    }
                }
                return IsParentEmpty;
            }
        }

        /// <summary>
        /// Counts direct children whose subtree holds anything, whereas ParentNotEmptyItemCount
        /// counts children by their own fields only.
        /// </summary>
        public int NotEmptyItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                var count = 0;
                foreach (var item in Items)
                {
                    if (!item.IsEmpty)
                        ++count;
                }
                return count;
            }
        }

        public int ParentNotEmptyItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                var count = 0;
                foreach (var item in Items)
                {
                    if (!item.IsParentEmpty)
                        ++count;
                }
                return count;
            }
        }

        /// <summary>
        /// Counts direct children whose own first child holds text that parses as true.
        /// </summary>
        public int CheckedItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                var count = 0;
                foreach (var item in Items)
                {
                    if (item.IsChecked)
                        ++count;
                }
                return count;
            }
        }

        public int SubItemsCount
        {
            get
            {
                var result = 0;
                if (Items != null)
                    result = Items.Count;
                return result;
            }
        }

        /// <summary>
        /// Out-of-range indexes read as an empty string, a null image or false, so callers need not
        /// check SubItemsCount first.
        /// </summary>
        public string GetSubText(int i)
        {
            return Items == null || Items.Count <= i ? string.Empty : Items[i].Text;
        }

        private IImageResource GetSubImage(int i)
        {
            return Items == null || Items.Count <= i ? null : Items[i].Image;
        }
        private bool GetSubIsChecked(int i)
        {
            return Items == null || Items.Count <= i ? false : Items[i].IsChecked;
        }

        /// <summary>
        /// Pads the child list with blank items up to index i: SetSubText(3, "x") on an item with
        /// one child adds three children and fills the last one.
        /// </summary>
        public void SetSubText(int i, string text)
        {
            if (Items == null)
                Items = new ObservableList<Item>();
            while (Items.Count <= i)
                Items.Add(new Item());
            Items[i].Text = text;
        }

        private void SetSubImage(int i, IImageResource image)
        {
            if (Items == null)
                Items = new ObservableList<Item>();
            while (Items.Count <= i)
                Items.Add(new Item());
            Items[i].Image = image;
        }

        private void SetSubIsChecked(int i, bool isChecked)
        {
            if (Items == null)
                Items = new ObservableList<Item>();
            while (Items.Count <= i)
                Items.Add(new Item());
            Items[i].IsChecked = isChecked;
        }

        public string Text { get; set; }
        public IImageResource Image { get; set; }
        public SketchResource Sketch { get; set; }
        public int Colour { get; set; }

        /// <summary>
        /// Returns invalidGrid when there is no child at that position or its text is not an
        /// integer.
        /// </summary>
        private int GetInteger(int dimension)
        {
            if (Items.Count <= dimension)
            {
                return invalidGrid;
            }
            int ret;
            return int.TryParse(Items[dimension].Text, out ret) ? ret : invalidGrid;
        }

        /// <summary>
        /// Grows the list as SetSubText does, then stores the number as plain text, overwriting
        /// whatever text the child held.
        /// </summary>
        private void SetInteger(int dimension, int value)
        {
            while (Items.Count <= dimension)
            {
                Items.Add(new Item());
            }
            Items[dimension].Text = value.ToString();
        }

        /// <summary>
        /// Tags are stripped before parsing, so a number wrapped in tags still reads.
        /// </summary>
        private float GetFloat(int dimension)
        {
            if (Items.Count <= dimension)
            {
                return invalidGrid;
            }
            float ret;
            var text = Items[dimension].Text;
            if (text != null)
            {
                text = text.StripTags();
            }
            // SetFloat's ToString uses the current culture, so the stored text depends on the
            // machine's locale; text the current culture cannot read is read with either decimal
            // mark.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out ret)
                || (text != null && float.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out ret)) ? ret : invalidGrid;
        }

        /// <summary>
        /// Overwrites the child's Text, which for dimension 0 is the same storage that Text1 and
        /// Integer1 use.
        /// </summary>
        private void SetFloat(int dimension, float value)
        {
            while (Items.Count <= dimension)
            {
                Items.Add(new Item());
            }
            Items[dimension].Text = value.ToString();
        }

        /// <summary>
        /// Uses this item's own Text, unlike Integer1 and Integer2, which use children.
        /// </summary>
        public int Integer
        {
            get
            {
                int result;
                return int.TryParse(Text, out result) ? result : invalidGrid;
            }
            set
            {
                Text = value.ToString();
            }
        }

        /// <summary>
        /// Integer1, Float1, Text1 and IsChecked all share child 0's Text, and Integer2, Float2 and
        /// Text2 share child 1's, so setting one overwrites the others.
        /// </summary>
        public int Integer1      // x
        {
            get { return GetInteger(0); }
            set { SetInteger(0, value); }
        }

        public int Integer2      // y
        {
            get { return GetInteger(1); }
            set { SetInteger(1, value); }
        }

        public float Float1      // x
        {
            get { return GetFloat(0); }
            set { SetFloat(0, value); }
        }

        public float Float2      // y
        {
            get { return GetFloat(1); }
            set { SetFloat(1, value); }
        }

        /// <summary>
        /// Kept as child 0's text, written by bool.ToString as "True" or "False". bool.TryParse
        /// ignores case, and any other text reads as false.
        /// </summary>
        public bool IsChecked 
        {
            get 
            {
                if (Items.Count == 0)
                {
                    return false;
                }
                bool ret;
                return bool.TryParse(Items[0].Text, out ret) ? ret : false;
            }
            set
            {
                if (Items.Count == 0)
                {
                    Items.Add(new Item());
                }
                Items[0].Text = value.ToString();
            }
        }

        public string Text1
        {
            get { return GetSubText(0); }
            set { SetSubText(0, value); }
        }
        public IImageResource Image1
        {
            get { return GetSubImage(0); }
            set { SetSubImage(0, value); }
        }
        /// <summary>
        /// Reads IsChecked of child 0, which is the text of child 0's own first child, one level
        /// deeper than IsChecked.
        /// </summary>
        public bool IsChecked1
        {
            get { return GetSubIsChecked(0); }
            set { SetSubIsChecked(0, value); }
        }
        public string Text2
        {
            get { return GetSubText(1); }
            set { SetSubText(1, value); }
        }
        public IImageResource Image2
        {
            get { return GetSubImage(1); }
            set { SetSubImage(1, value); }
        }
        public bool IsChecked2
        {
            get { return GetSubIsChecked(1); }
            set { SetSubIsChecked(1, value); }
        }
        public string Text3
        {
            get { return GetSubText(2); }
            set { SetSubText(2, value); }
        }
        public IImageResource Image3
        {
            get { return GetSubImage(2); }
            set { SetSubImage(2, value); }
        }
        public bool IsChecked3
        {
            get { return GetSubIsChecked(2); }
            set { SetSubIsChecked(2, value); }
        }
        public string Text4
        {
            get { return GetSubText(3); }
            set { SetSubText(3, value); }
        }
        public IImageResource Image4
        {
            get { return GetSubImage(3); }
            set { SetSubImage(3, value); }
        }
        public bool IsChecked4
        {
            get { return GetSubIsChecked(3); }
            set { SetSubIsChecked(3, value); }
        }
        public string Text5
        {
            get { return GetSubText(4); }
            set { SetSubText(4, value); }
        }
        public IImageResource Image5
        {
            get { return GetSubImage(4); }
            set { SetSubImage(4, value); }
        }
        public bool IsChecked5
        {
            get { return GetSubIsChecked(4); }
            set { SetSubIsChecked(4, value); }
        }
        public string Text6
        {
            get { return GetSubText(5); }
            set { SetSubText(5, value); }
        }
        public IImageResource Image6
        {
            get { return GetSubImage(5); }
            set { SetSubImage(5, value); }
        }
        public bool IsChecked6
        {
            get { return GetSubIsChecked(5); }
            set { SetSubIsChecked(5, value); }
        }
        /// <summary>
        /// Only this class can replace the list, which the SetSub helpers do when it is null. Other
        /// code changes its contents instead.
        /// </summary>
        public ObservableList<Item> Items { get; private set; }

        /// <summary>
        /// Works depth-first: each child is pruned before its emptiness is tested, so a child whose
        /// own children were all removed can then go too. After RemoveAt the index steps back so
        /// the element that moved into slot n is not skipped. Indices are not renumbered here.
        /// </summary>
        public void Prune()
        {
            if (Items == null)
                return;
            for (var n = 0; n < Items.Count; ++n)
            {
                var subItem = Items[n];
                subItem.Prune();
                if (subItem.IsEmpty)
                {
                    Items.RemoveAt(n);
                    --n;
                }
            }
        }

        #region Comparison
        /// <summary>
        /// Structural equality: the same child count, children equal pairwise in order, and equal
        /// Text and Image, where Image is compared by reference. Index, Colour and Sketch take no
        /// part. A null argument throws, because Items is read directly.
        /// </summary>
        public static bool Compare(Item item1, Item item2)
        {
            if (item1.Items.Count != item2.Items.Count)
            {
                return false;
            }
            for (var i = 0; i < item1.Items.Count; ++i)
            {
                var sub1 = item1.Items[i];
                var sub2 = item2.Items[i];
                if (!Compare(sub1, sub2))
                {
                    return false;
                }
            }
            if (item1.Text != item2.Text || item1.Image != item2.Image)
            {
                return false;
            }
            return true;
        }
        #endregion // Comparison

        #region Xml
        public string XmlName { get { return Core.Properties.Xml.ItemElement; } }
        public string XmlType { get { return string.Empty; } }

        /// <summary>
        /// Writes one item element: Text as CDATA when not blank, Image as its Index number, Sketch
        /// as base64, Colour only when set, and then each child as a nested item element.
        /// Whitespace-only text is dropped, so it reads back as null.
        /// </summary>
        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(XmlName);

            if (!string.IsNullOrWhiteSpace(Text))
            {
                xml.WriteStartElement(Core.Properties.Xml.TextProperty);
                xml.WriteCData(Text);
                xml.WriteEndElement();
            }
            if (Image != null)
            {
                xml.WriteElementString(Core.Properties.Xml.ImageProperty, Image.Index.ToString());
            }
            if (Sketch != null)
            {
                xml.WriteStartElement(Core.Properties.Xml.SketchProperty);
                xml.WriteString(Sketch.WriteToBase64());
                xml.WriteEndElement();
            }
            if (Colour != invalidGrid)
            {
                xml.WriteElementString(Core.Properties.Xml.ColourProperty, Colour.ToString());
            }
            foreach (var subitem in Items)
            {
                subitem.Write(xml);
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Returns false for unknown names so that Read can reject them. int.Parse throws on an
        /// image index or colour that is not numeric.
        /// </summary>
        private bool ParseElement(string element, string value)
        {
            if (element == Core.Properties.Xml.TextProperty)
            {
                Text = value;
                return true;
            }
            if (element == Core.Properties.Xml.ImageProperty)
            {
                Image = new ImageResourceIndex(int.Parse(value));
                return true;
            }
            if (element == Core.Properties.Xml.SketchProperty)
            {
                Sketch = new SketchResource(value);
                return true;
            }
            if (element == Core.Properties.Xml.ColourProperty)
            {
                Colour = int.Parse(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads every element of the item, both child items and property elements, up to its
        /// closing tag.
        /// </summary>
        public void Read(XmlTextReader xml)
        {
            // Clears existing children so that reading into a used item replaces them rather than
            // appending. Text, Image, Sketch and Colour change only when their elements appear.
            if (Items != null)
            {
                Items.Clear();
            }
            // The loop really ends when GoToElement returns null; maxTags only bounds the counter.
            const int maxTags = int.MaxValue;
            for (var loop = 0; loop < maxTags; ++loop)
            {
                var nextTag = xml.GoToElement(null, XmlName);
                if (nextTag == null)
                {
                    break;
                }
                // A nested item element is read recursively into a new child, with
                // DebugReadNesting raised by one for the length of that read.
                if (nextTag == Core.Properties.Xml.ItemElement)
                {
                    var item = new Item();
                    Items.Add(item);
                    ContentData.DebugReadNesting += 1;
                    item.Read(xml);
                    ContentData.DebugReadNesting -= 1;
                    continue;
                }
                // Any other element is a property. A name that ParseElement does not know aborts
                // the whole read with an XmlException.
                var value = xml.ReadElementContentAsString();
                if (!ParseElement(nextTag, value))
                {
                    throw new XmlException("element <" + nextTag + "> not recognised");
                }
            }
        }
        #endregion // Xml
    }
}

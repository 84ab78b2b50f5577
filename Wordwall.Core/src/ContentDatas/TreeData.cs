/*
 * Holds items as a tree of any depth under the top-level Items list. Recursive walks find a node's
 * parent, its depth, the total node count, the largest sibling group and the deepest nesting.
 * Lookups compare by reference, so an equal but distinct Item is not found. AllItems flattens the
 * tree, and MakeCompatibleWith uses it to rewrite every node.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public class TreeData : ContentData
    {
        public override string XmlType => Properties.Xml.TreeDataType;

        public override Item AddItem(int groupIndex = 0)
        {
            return AddSingleItem();
        }

        public override string Achievement => TotalItemCount == 1 ? 
            Resources.ContentItem : 
            Resources.ContentItems.Replace("{0}", TotalItemCount.ToString());

        public override void Prune()
        {
            PruneBlanks(Items, true);
			// Pruning can remove everything, so one blank item is re-added and the tree is never
			// left empty.
			if (Items.Count == 0)
				Items.Add(new Item());
            UpdateIndices();
        }

        public Item AddSiblingItem(Item sibling)
        {
            // FindParent gives null for a top-level sibling and for an item not in the tree, and
            // AddChildItem turns null into a new top-level item, so both cases add at the root.
            Item parent = FindParent(sibling);
            return AddChildItem(parent);
        }

        public Item AddChildItem(Item parent)
        {
            if (parent == null) return AddSingleItem();
            Item child = new Item();
            // The child's index is its position at the end of the parent's list.
            child.Index = parent.Items.Count;
            parent.Items.Add(child);
            return child;
        }

        /// <summary>
        /// Returns null for top-level items and for items not in the tree alike, so a caller cannot
        /// tell the two apart.
        /// </summary>
        public Item FindParent(Item child)
        {
            foreach (Item item in Items)
            {
                if (ReferenceEquals(child, item)) return null;
                Item parent = FindParent(child, item);
                if (parent != null) return parent;
            }

            return null;
        }

        private Item FindParent(Item child, Item parent)
        {
            foreach (Item item in parent.Items)
            {
                if (ReferenceEquals(child, item)) return parent;
                Item parent2 = FindParent(child, item);
                if (parent2 != null) return parent2;
            }

            return null;
        }

        /// <summary>
        /// Adds one on entry, so the level grows by one for each step down.
        /// </summary>
        private int GetNestedLevel(Item find, Item item, int level)
        {
            // Example: for top-level A with child B and grandchild C, the public overload starts
            // at 0, so B is found at level 1 and C at level 2. A result of -1 means the item is
            // not under this node.
            level++;
            foreach (Item child in item.Items)
            {
                if (ReferenceEquals(child, find)) return level;
                int level2 = GetNestedLevel(find, child, level);
                if (level2 != -1) return level2;
            }

            return -1;
        }

        public int GetNestedLevel(Item find)
        {
	        foreach (Item item in Items)
	        {
		        // A top-level match is level 0, and -1 means the item is nowhere in the tree.
		        if (ReferenceEquals(find, item)) return 0;
		        int level = GetNestedLevel(find, item, 0);
		        if (level != -1) return level;
	        }

	        return -1;
        }

        private int GetNestedCount(Item item)
        {
            // Counts the item itself plus all its descendants: A with children B and C, where C
            // has one child, gives 4.
            int count = 1;
            foreach (Item child in item.Items)
            {
                count += GetNestedCount(child);
            }

            return count;
        }

        public int TotalItemCount
        {
            get
            {
                int count = 0;
	            foreach (Item item in Items)
		            count += GetNestedCount(item);
	            return count;
            }
        }

        public int MaxSiblings
        {
            get
            {
                // The top-level count is included, so two top items where one has five children
                // give 5, and an empty tree gives 0.
                int max = Items.Count;
	            foreach (Item item in Items)
	            {
					int count = GetMaxSiblings(item);
					if (count > max) max = count;
	            }

	            return max;
            }
        }

        private int GetMaxSiblings(Item item)
        {
            int max = item.Items.Count;
            foreach (Item child in item.Items)
            {
                int count = GetMaxSiblings(child);
                if (count > max) max = count;
            }

            return max;
        }

        private void CalculateMaxNested(Item item, int level)
        {
            foreach (Item child in item.Items)
            {
                CalculateMaxNested(child, level+1    );
            }

            if (level > maximumNesting)
            {
                maximumNesting = level;
            }
        }

        /// <summary>
        /// Scratch field used only by the MaximumNesting getter. The getter resets it to 0 and
        /// CalculateMaxNested raises it. Top-level items count as level 1, so a flat list gives 1
        /// and an empty tree gives 0.
        /// </summary>
        int maximumNesting;
        public int MaximumNesting
        {
            get
            {
                maximumNesting = 0;
                foreach (Item item in Items)
                {
                    CalculateMaxNested(item, 1);
                }

                return maximumNesting;
            }
        }

        private void AddToAllItems(List<Item> items, ref List<Item> allItems)
        {
            if (items != null)
            {
                // Each list is added whole before the children of its items, so a top-level list
                // A, B yields A, B, then A's subtree, then B's. A null child list ends that
                // branch.
                allItems.AddRange(items);
                foreach (Item item in items)
                {
                    AddToAllItems(item.Items, ref allItems);
                }
            }
        }

        public IEnumerable<Item> AllItems
        {
            get
            {
                List<Item> allItems = new List<Item>();
                AddToAllItems(Items, ref allItems);
                return allItems;
            }
        }
    }
}

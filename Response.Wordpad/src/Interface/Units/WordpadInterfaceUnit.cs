/*
 * Base for interface units. Subclasses allocate sprites, palettes, cursors and textboxes as
 * references numbered by their order within the unit, build their broadcast PaintStreams, and
 * register the broadcasts the main entry must call. Setting SpriteOffset, PaletteOffset and
 * PaintOffset turns those relative numbers into absolute ids. CollectMainEntryCalls passes the
 * registered calls to a MainWordpadInterfaceUnit. ApplyCursorReference makes every cursor but one
 * copy a single shared page cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Response.Wordpad.Interface.Units
{
    public abstract class WordpadInterfaceUnit
    {
        /// <summary>
        /// Kept in registration order; CollectMainEntryCalls copies them to the main unit in that
        /// same order.
        /// </summary>
        private List<PaintStream> MainEntryCalls = new List<PaintStream>();

        /// <summary>
        /// Each sprite's relative offset equals its index in this list at allocation, and cursors
        /// are included.
        /// </summary>
        private List<ResourceReference> UnresolvedSprites = new List<ResourceReference>();
        private List<ResourceReference> UnresolvedPalettes = new List<ResourceReference>();
        private List<ResourceReference> UnresolvedCursors = new List<ResourceReference>();
        private List<ResourceReference> TextboxFields = new List<ResourceReference>();

        /// <summary>
        /// CreateBroadcasts sets Broadcast to Broadcasts[0]. Subclasses that assign Broadcasts
        /// directly leave Broadcast null.
        /// </summary>
        protected PaintStream[] Broadcasts;
        protected PaintStream Broadcast;

        public bool IsRequired { get; set; }

        public virtual bool IsBroadcastPriority { get { return false; } }

        public virtual bool IsOptimizable { get { return true; } }

        /// <summary>
        /// The offset is the count before adding: the third sprite gets offset 2 and the label
        /// "spr2".
        /// </summary>
        protected ResourceReference Sprite(string debugLabel = null)
        {
            if (debugLabel == null)
                debugLabel = "spr" + UnresolvedSprites.Count;

            var spriteReference = new ResourceReference(UnresolvedSprites.Count, debugLabel);

            UnresolvedSprites.Add(spriteReference);

            return spriteReference;
        }

        public ResourceReference Cursor(string debugLabel = null)
        {
            if (debugLabel == null)
                debugLabel = "cursor" + UnresolvedCursors.Count;

            // Numbered by the sprite count because the cursor is also appended to the sprite list.
            // After two sprites, the first cursor gets offset 2 and the label "cursor0".
            var cursorReference = new ResourceReference(UnresolvedSprites.Count, debugLabel);

            UnresolvedCursors.Add(cursorReference);

            // pointer cursors may appear in sprite list, but can always be copied

            UnresolvedSprites.Add(cursorReference);

            return cursorReference;
        }

        protected ResourceReference Textbox(string debugLabel = null)
        {
            // A textbox is an ordinary sprite that is also listed for GetTextboxFields.
            var textboxReference = Sprite(debugLabel);

            TextboxFields.Add(textboxReference);

            return textboxReference;
        }

        public ResourceReference[] GetTextboxFields()
        {
            return TextboxFields.ToArray();
        }

        protected ResourceReference[] AddSprites(int count)
        {
            var result = new ResourceReference[count];

            for (int i = 0; i < count; i++)
                result[i] = Sprite();

            return result;
        }

        protected ResourceReference Palette(string debugLabel = null)
        {
            if (debugLabel == null)
                debugLabel = "pal" + UnresolvedPalettes.Count;

            var paletteReference = new ResourceReference(UnresolvedPalettes.Count, debugLabel);

            UnresolvedPalettes.Add(paletteReference);

            return paletteReference;
        }

        protected ResourceReference[] AddPalettes(int count)
        {
            var result = new ResourceReference[count];

            for (int i = 0; i < count; i++)
                result[i] = Palette();

            return result;
        }

        /// <summary>
        /// The ref parameter hands back the chosen page cursor, so a caller can pass it to further
        /// units and they will share it.
        /// </summary>
        public void ApplyCursorReference(ref ResourceReference pageCursorReference)
        {
            // pages which don't declare pointer cursor use first declared if present
            // homogenous to move declaration in declared pages to first order of declaration

            if (UnresolvedCursors.Count == 0)
                return;

            if (pageCursorReference == null)
                pageCursorReference = UnresolvedCursors[0];

            // all other cursor references now point to the page cursor reference

            foreach (var resource in UnresolvedCursors)
                if (resource != pageCursorReference)
                {
                    // These copies get their id from the page cursor, which must be resolved first
                    // or ApplyOffset and CopyOffset throw.
                    resource.CopySource = pageCursorReference;

                    // remove from sprite list - which has already been offset, so will be index-wrong

                    UnresolvedSprites.Remove(resource);
                }
        }

        public int PaletteCount { get { return UnresolvedPalettes.Count; } }

        public int SpriteCount {  get { return UnresolvedSprites.Count; } }

        /// <summary>
        /// Gives the number of ids that PaintOffset will hand out to this unit.
        /// </summary>
        public int ReferencedPaintCount
        {
            get
            {
                int result = 0;

                foreach (var broadcast in Broadcasts)
                    if (broadcast.IsReferencedByPaintId)
                        result++;

                return result;
            }
        }

        public int? SpriteOffset
        {
            get
            {
                return spriteOffset;
            }

            // Resolves every sprite, with 31 as the largest id. For example, offset 28 with four
            // sprites gives 28 to 31, and a fifth sprite would throw. Assigning null throws,
            // because .Value is read.
            set
            {
                spriteOffset = value;

                foreach (var resource in UnresolvedSprites)
                    resource.ApplyOffset(spriteOffset.Value, 31);
            }
        }

        private int? spriteOffset = null;

        public int? PaletteOffset
        {
            get
            {
                return paletteOffset;
            }

            // Same as sprites but with 15 as the largest id, so offset 12 fits at most four
            // palettes.
            set
            {
                paletteOffset = value;

                foreach (var resource in UnresolvedPalettes)
                    resource.ApplyOffset(paletteOffset.Value, 15);
            }
        }

        private int? paletteOffset = null;
        
        public int? PaintOffset
        {
            get
            {
                return paintOffset;
            }

            // Consecutive paint ids go only to broadcasts referenced by paint id, e.g. base 5 with
            // two such broadcasts gives 5 and 6. It throws once an id would pass PaintEnum.PaintUpperLimit.
            set
            {
                paintOffset = value;

                var id = (PaintStream.PaintEnum)paintOffset.Value;

                foreach (var broadcast in Broadcasts)

                    if (broadcast.IsReferencedByPaintId)
                    {
                        // The check comes before the assignment, so PaintUpperLimit itself is
                        // still a valid id.
                        if (id > PaintStream.PaintEnum.PaintUpperLimit)
                            throw new InvalidOperationException("paint id overflow");

                        broadcast.ResolvedPaintId = id++;
                    }
            }
        }

        private int? paintOffset = null;

        /// <summary>
        /// Allows 1 to 65535 broadcasts, each a new empty PaintStream.
        /// </summary>
        protected void CreateBroadcasts(int count)
        {
            if ((count < 1) || (count > 65535))
                throw new ArgumentOutOfRangeException();

            Broadcasts = new PaintStream[count];

            for (int i = 0; i < count; i++)
                Broadcasts[i] = new PaintStream();

            Broadcast = Broadcasts[0];
        }

        /// <summary>
        /// Returns the unit's own array, so changes a caller makes to it affect the unit.
        /// </summary>
        public PaintStream[] GetBroadcasts()
        {
            return Broadcasts;
        }

        protected void AddMainEntryCall(PaintStream paint)
        {
            // A list item can never be a main entry call.
            if (paint.IsListItem)
                throw new InvalidOperationException("cannot add a main entry call to a list item");

            MainEntryCalls.Add(paint);
        }

        /// <summary>
        /// Registers an existing broadcast by its index, rejecting indexes outside the array.
        /// </summary>
        protected void AddMainEntryCall(int index)
        {
            if ((index < 0) || (index >= Broadcasts.Length))
                throw new ArgumentOutOfRangeException();

            MainEntryCalls.Add(Broadcasts[index]);
        }

        /// <summary>
        /// Registers every broadcast in array order; it throws if any of them is a list item.
        /// </summary>
        protected void AddMainEntryCalls()
        {
            foreach (var paint in Broadcasts)
                AddMainEntryCall(paint);
        }

        public void CollectMainEntryCalls(MainWordpadInterfaceUnit mainEntry)
        {
            foreach (var paint in MainEntryCalls)
                mainEntry.AddCall(paint);
        }


        /// <summary>
        /// Keeps only the text after the last dot of the full type name, for example
        /// "[FieldWordpadInterfaceUnit]".
        /// </summary>
        public override string ToString()
        {
            var fullName = base.ToString();
            var index = fullName.LastIndexOf('.');
            return "[" + fullName.Substring(index + 1) + "]";
        }
    }
}

/*
 * Abstract base for one interface page: it holds a main entry unit plus page-dependent and
 * page-independent units, lays out their sprite, palette and paint ids, and builds and sends paint
 * streams for redraws and updates. The unit and reference lists start as null and are created by
 * Clean, so Clean runs before any unit is added. AddMainEntryUnit must come next, because AddUnit
 * refuses every other unit until MainEntry exists. AssignAndResolveIds fixes every id in a
 * required order. CreateCorePaint must run before SendPaintUpdate or SendPaintRedraw can send
 * anything.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Response.Wordpad.Interface.Pages
{
    /// <summary>
    /// Subclasses supply their own units through AddPageDependentUnits and may override the paint
    /// hooks and the input handlers, which do nothing by default.
    /// </summary>
    public abstract class WordpadPage
    {
        /// <summary>
        /// When set, SendPaintRedraw builds the redraw from this package instead of copying the
        /// core paint.
        /// </summary>
        public BroadcastReference PackageReference { get; set; }

        /// <summary>
        /// When false, every redraw adds a key unlock inside its inline block; only subclasses can
        /// change it.
        /// </summary>
        public bool KeyLock { get; protected set; }

        /// <summary>
        /// Flattened list rebuilt by AssignTextboxFields; a field's position here is the index
        /// GetTextboxFieldIndex reports.
        /// </summary>
        private List<ResourceReference> TextboxFields = new List<ResourceReference>();
        
        /// <summary>
        /// Stays null until CreateCorePaint runs; SendPaintUpdate throws and SendPaintRedraw
        /// returns quietly while it is null.
        /// </summary>
        private PaintStream corePaint;

        protected MainWordpadInterfaceUnit MainEntry;
        /// <summary>
        /// Holds the main entry and every unit added through AddIndependentUnit or
        /// AddDependentUnit.
        /// </summary>
        protected List<WordpadInterfaceUnit> allUnits;
        protected List<WordpadInterfaceUnit> pageIndependentUnits;
        /// <summary>
        /// Only these units receive sprite, palette and paint offsets, in list order, with the main
        /// entry always first.
        /// </summary>
        protected List<WordpadInterfaceUnit> pageDependentUnits;
        /// <summary>
        /// Order matters: AssignPaintIds numbers consecutive references of the same parent unit as
        /// one run.
        /// </summary>
        protected List<BroadcastReference> BroadcastReferences;
        protected ResourceReference CursorReference;

        public PaintStream CreateCorePaint()
        {
            // An empty reference list throws rather than producing an empty core paint.
            if (BroadcastReferences.Count == 0)
            {
                throw new InvalidOperationException("interface page has no broadcast references from which to build the core paint");
            }

            // Each call builds a fresh stream and replaces any earlier core paint.
            corePaint = new PaintStream("corePaint");
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                corePaint.AddBroadcastReference(reference);
            }

            return corePaint;
        }

        public void Clean()
        {
            // Resets units and references only; TextboxFields, corePaint, KeyLock and
            // PackageReference keep their values.
            MainEntry = null;
            allUnits = new List<WordpadInterfaceUnit>();
            pageIndependentUnits = new List<WordpadInterfaceUnit>();
            pageDependentUnits = new List<WordpadInterfaceUnit>();
            BroadcastReferences = new List<BroadcastReference>();
        }

        protected WordpadInterfaceUnit FindPageIndependentUnit(Type pageType)
        {
            // Matches the exact runtime type, so a subclass of pageType is not found and the call
            // throws.
            WordpadInterfaceUnit unit = pageIndependentUnits.Find(x => x.GetType() == pageType);

            if (unit == null)
            {
                throw new ArgumentException("page independent unit [" + pageType.ToString() + "] not found in [" + GetType().ToString() + "]");
            }

            return unit;
        }

        public void ClearBroadcastReferences()
        {
            BroadcastReferences.Clear();
        }

        public bool Contains(WordpadInterfaceUnit unit)
        {
            return allUnits.Contains(unit);
        }

        public abstract void AddPageDependentUnits();

        public void AddBroadcastReferences(BroadcastReference[] references)
        {
            BroadcastReferences.AddRange(references);
        }

        public List<WordpadInterfaceUnit> GetPageDependentInterfaceUnits()
        {
            // Returns the live list, so callers that change it change this page's layout.
            return pageDependentUnits;
        }

        protected void AddIndependentUnit(WordpadInterfaceUnit unit)
        {
            // AddUnit runs first so its null and main-entry checks throw before the unit reaches
            // either specific list.
            AddUnit(unit);
            pageIndependentUnits.Add(unit);
        }

        protected void AddDependentUnit(WordpadInterfaceUnit unit)
        {
            AddUnit(unit);
            pageDependentUnits.Add(unit);
        }

        private void AddUnit(WordpadInterfaceUnit unit)
        {
            if (unit == null)
            {
                throw new ArgumentNullException();
            }

            if (MainEntry == null)
            {
                throw new InvalidOperationException("main entry unit must be added before adding other units");
            }

            allUnits.Add(unit);
            // Each added unit is handed the main entry at the moment it joins the page.
            unit.CollectMainEntryCalls(MainEntry);
        }

        public void AddMainEntryUnit(bool isTapMapRequired)
        {
            // The main entry is always the first entry of pageDependentUnits, and no other unit
            // can be added before it, so a non-empty list means a main entry already exists.
            if (pageDependentUnits.Count != 0)
            {
                throw new InvalidOperationException("there can be only one main entry unit and it must be the first added");
            }

            // The unit is named "main." followed by this page's ToString result.
            MainEntry = new MainWordpadInterfaceUnit(isTapMapRequired, "main." + this.ToString());
            allUnits.Add(MainEntry);
            // Being first in this list gives the main entry the first sprite, palette and paint
            // offsets.
            pageDependentUnits.Add(MainEntry);
        }

        public void CompileMainEntryUnit()
        {
            if (MainEntry == null)
            {
                throw new InvalidOperationException("no main entry point created");
            }

            MainEntry.CompileCalls();
        }

        public int GetUnitsCount()
        {
            return allUnits.Count;
        }

        protected virtual Type[] ListRequiredInterfaceUnits()
        {
            // Null means the page requires no shared units.
            return null;
        }

        public bool IsInterfaceUnitRequired(WordpadInterfaceUnit unit)
        {
            // Compares exact runtime types, the same test AddRequiredPageIndependentUnits uses.
            Type[] requiredUnits = ListRequiredInterfaceUnits();
            if (requiredUnits == null)
            {
                return false;
            }

            foreach (Type type in requiredUnits)
            {
                if (unit.GetType() == type)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddRequiredPageIndependentUnits(WordpadInterfaceUnit[] globalUnits)
        {
            Type[] requiredUnits = ListRequiredInterfaceUnits();
            if (requiredUnits == null)
            {
                return;
            }

            foreach (Type type in requiredUnits)
            {
                // IsSubclassOf is false for WordpadInterfaceUnit itself, so listing the base type
                // also throws.
                if (!type.IsSubclassOf(typeof(WordpadInterfaceUnit)))
                {
                    throw new InvalidOperationException("list of required units contains type that is not derived from WordpadInterfaceunit");
                }
            }

            int foundCount = 0;
            foreach (WordpadInterfaceUnit unit in globalUnits)
            {
                // Each global unit whose exact type is in the required list is added. Example:
                // required {A, B}, globals {A, C} gives foundCount 1, not 2, so the call throws.
                if (Array.IndexOf(requiredUnits, unit.GetType()) >= 0)
                {
                    AddIndependentUnit(unit);
                    // Set only after AddIndependentUnit succeeds, since that call throws when no
                    // main entry exists.
                    unit.IsRequired = true;
                    foundCount++;
                }
            }

            if (requiredUnits.Length != foundCount)
            {
                // The message names both lists so a missing type can be spotted, for example
                // "A,B," against "A,C,".
                string message = "Not all units required by this page [" + ShortTypeName(GetType()) + "] are defined in its parent interface.";
                message += "\r\nUnits required by page:\r\n";
                foreach (Type type in requiredUnits)
                {
                    message += ShortTypeName(type) + ",";
                }

                message += "\r\nUnits defined in parent interface:\r\n";
                foreach (WordpadInterfaceUnit unit in globalUnits)
                {
                    message += ShortTypeName(unit.GetType()) + ",";
                }

                throw new InvalidOperationException(message);
            }
        }

        private static string ShortTypeName(Type type)
        {
            string name = type.ToString();
            // Keeps the text after the last dot; with no dot LastIndexOf gives -1, so the whole
            // name is kept. "X.Y.Foo" becomes "Foo".
            return name.Substring(name.LastIndexOf('.') + 1);
        }
        
        protected virtual void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Default redraw content is a single redraw instruction; overrides replace it.
            paintStream.AddRedraw();
        }

        protected virtual PaintStream AddPostRedrawCall(WordpadPlayer player)
        {
            return null;
        }

        protected virtual void AddToUpdatePaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface, object hint)
        {
            // Pages that do not override this cannot take SendPaintUpdate calls, which then throw.
            throw new NotSupportedException("page does not support paint updates");
        }

        protected virtual PaintStream[] GetExtraPaintStreams(WordpadPlayer player)
        {
            return null;
        }

        public void SendPaintUpdate(WordpadInterface parentInterface, WordpadPlayer player, object hint)
        {
            // The "as" cast yields null for any other node type, which the check below turns into
            // an ArgumentException.
            WordpadDeviceNode node = player.DeviceNode as WordpadDeviceNode;
            WordpadInterface parent = parentInterface;
            if (node == null)
            {
                throw new ArgumentException("device node not wordpad2-devicenode");
            }
            if (parent == null)
            {
                throw new ArgumentException("interface not wordpad2-interface");
            }

            // Unlike SendPaintRedraw, an update without a core paint is an error rather than a
            // silent skip.
            if (corePaint == null)
            {
                throw new InvalidOperationException("core paint not created yet");
            }

            // An update stream starts empty and does not copy the core paint.
            PaintStream paintStream = new PaintStream((string)null);
            AddToUpdatePaintStream(paintStream, player, parent, hint);
            // Ids are resolved after the subclass fills the stream and before it is sent.
            paintStream.ResolveResourceIds();
            paintStream.ResolveBroadcastIndices();
            // Updates go without a target paint id, in Sequence mode.
            parent.SendPaintPacket(paintStream, null, node.ID, WordpadInterface.SendPaintEnum.Sequence);
            // The node's paint ticker advances once for each packet sent.
            node.IncrementPaintTicker();
        }

        public virtual bool IsPackagingEnabled { get { return false; } }

        public virtual void SendPaintRedraw(WordpadInterface parentInterface, WordpadPlayer player)
        {
            WordpadDeviceNode node = player.DeviceNode as WordpadDeviceNode;
            WordpadInterface parent = parentInterface;
            if (node == null)
            {
                throw new ArgumentException("device node not wordpad2-devicenode");
            }
            if (parent == null)
            {
                throw new ArgumentException("interface not wordpad2-interface");
            }

            // Redraw is skipped quietly until the core paint exists and the main entry has a paint
            // offset from AssignPaintIds.
            if (corePaint == null || MainEntry.PaintOffset == null)
            {
                return;
            }

            PaintStream redrawPaint;
            if (PackageReference == null)
            {
                // Without a package the redraw starts as a copy of the core paint.
                redrawPaint = new PaintStream(this.corePaint, (string)null);
            }
            else
            {
                redrawPaint = new PaintStream((string)null);
                redrawPaint.AddPackage(PackageReference);
            }

            // The key unlock and the subclass content are wrapped together in one inline block.
            redrawPaint.BeginInLine(PaintStream.PaintEnum.Paint1);
            if (!KeyLock)
            {
                redrawPaint.AddKeyUnlock();
            }
            AddToRedrawPaintStream(redrawPaint, player, parent);
            redrawPaint.EndInLine();
            // The post-redraw call is added after the inline block is closed, not inside it.
            PaintStream postRedrawCall = AddPostRedrawCall(player);
            if (postRedrawCall != null)
            {
                redrawPaint.AddCall(postRedrawCall);
            }

            redrawPaint.ResolveResourceIds();
            redrawPaint.ResolveBroadcastIndices();
            // The redraw targets the main entry's paint id; a node's first paint opens a new
            // session, and later ones are stateless.
            parent.SendPaintPacket(redrawPaint, (PaintStream.PaintEnum)(byte)MainEntry.PaintOffset.Value, node.ID, node.IsFirstPaint ? WordpadInterface.SendPaintEnum.NewSession : WordpadInterface.SendPaintEnum.Stateless);
            node.IncrementPaintTicker();

            PaintStream[] extraStreams = GetExtraPaintStreams(player);
            if (extraStreams != null)
            {
                // Extra streams take the last slots ending at 23: three streams get 21, 22 and 23.
                PaintStream.PaintEnum nextPaint = (PaintStream.PaintEnum)(byte)(24 - extraStreams.Length);
                foreach (PaintStream extraStream in extraStreams)
                {
                    extraStream.ResolveResourceIds();
                    extraStream.ResolveBroadcastIndices();
                    // Post-increment sends the current id and then moves to the next slot.
                    parent.SendPaintPacket(extraStream, nextPaint++, node.ID, WordpadInterface.SendPaintEnum.Extra);
                    node.IncrementPaintTicker();
                }
            }
        }

        /// <summary>
        /// Default input handlers ignore the event; pages override the ones they use.
        /// </summary>
        public virtual void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        { }

        public virtual void ProcessAppReport(IWordpadGame game, WordpadDeviceNode node, int index)
        { }

        public virtual void ProcessTextSubmit(IWordpadGame game, WordpadDeviceNode node, WordpadString text, int sourceSpriteId)
        { }

        public virtual void ProcessListSelect(IWordpadGame game, WordpadDeviceNode node, int listIndex)
        { }

        public virtual void ProcessListChecks(IWordpadGame game, WordpadDeviceNode node, bool[] isChecked, int selectedIndex)
        { }

        public virtual void ProcessGridPosition(IWordpadGame game, WordpadDeviceNode node, int position, bool isVertical)
        { }

        public virtual void ProcessGridPage(IWordpadGame game, WordpadDeviceNode node, GridPageEnum direction)
        { }

        public void AssignAndResolveIds(int spriteOffset, int paletteOffset, int paintOffset)
        {
            // Order matters: paint offsets must be set before broadcast references read them, and
            // every id is assigned before the final resolve passes.
            AssignTextboxFields();
            ApplyCursorReference();
            AssignSpriteIds(spriteOffset);
            AssignPaletteIds(paletteOffset);
            AssignPaintIds(paintOffset);
            ResolvePaintIds();
            ResolveResourceIds();
        }

        public void AssignPaintIds(int paintOffset)
        {
            // Offsets are handed out in sequence. Example: offset 10 with units needing 2 and 3
            // paints gives 10 and 12, and the next free id is 15.
            int paint = paintOffset;
            foreach (WordpadInterfaceUnit unit in pageDependentUnits)
            {
                unit.PaintOffset = paint;
                paint += unit.ReferencedPaintCount;
            }

            WordpadInterfaceUnit previousUnit = null;
            int count = 0;
            int increment = 1;
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                // The loop above sets offsets only for page-dependent units, so a reference to any
                // other unit throws unless its offset was set elsewhere.
                if (reference.ParentUnit.PaintOffset == null)
                {
                    throw new InvalidOperationException("paint id not resolved");
                }

                // Consecutive references to one unit step forward by the amount the previous
                // reference returned. Example: unit offset 10, first reference gets 10 and returns
                // 2, the next gets 12.
                if (reference.ParentUnit == previousUnit)
                {
                    count += increment;
                }
                else
                {
                    // A different parent restarts at the unit's own offset, so references to one
                    // unit placed apart in the list also restart at 0.
                    count = 0;
                }

                reference.PaintId = (PaintStream.PaintEnum)(byte)((int)reference.ParentUnit.PaintOffset + count);
                // The returned value sets the step for the next reference, used only if it shares
                // this parent.
                increment = reference.AssignPaintIds();
                previousUnit = reference.ParentUnit;
            }
        }

        public void AssignSpriteIds(int spriteOffset)
        {
            int sprite = spriteOffset;
            // Same scheme as palettes and paints. Example: offset 0 with sprite counts 4 and 1
            // gives 0 and 4.
            foreach (WordpadInterfaceUnit unit in pageDependentUnits)
            {
                unit.SpriteOffset = sprite;
                sprite += unit.SpriteCount;
            }
        }

        public void ApplyCursorReference()
        {
            ResourceReference source = null;

            // One source reference is passed by ref through every unit in order, so each unit sees
            // what earlier units left in it.
            foreach (WordpadInterfaceUnit unit in allUnits)
            {
                unit.ApplyCursorReference(ref source);
            }
        }

        public void AssignPaletteIds(int paletteOffset)
        {
            int palette = paletteOffset;
            foreach (WordpadInterfaceUnit unit in pageDependentUnits)
            {
                unit.PaletteOffset = palette;
                palette += unit.PaletteCount;
            }
        }

        private void ResolvePaintIds()
        {
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                reference.ResolvePaintIds();
            }
        }

        private void ResolveResourceIds()
        {
            foreach (BroadcastReference reference in BroadcastReferences)
            {
                reference.ResolveResourceIds();
            }
        }

        public void AssignTextboxFields()
        {
            // Clearing first keeps repeated calls from duplicating fields.
            TextboxFields.Clear();

            foreach (WordpadInterfaceUnit unit in allUnits)
            {
                TextboxFields.AddRange(unit.GetTextboxFields());
            }
        }

        public int GetTextboxFieldIndex(int spriteId)
        {
            int index = 0;
            foreach (ResourceReference reference in TextboxFields)
            {
                // The first field whose absolute id matches wins; fields whose id is still null
                // never match.
                if (reference.AbsoluteId == spriteId && reference.AbsoluteId != null)
                {
                    return index;
                }
                index++;
            }

            // -1 means no textbox field has that sprite id.
            return -1;
        }

        public bool HasTextboxes
        {
            get
            {
                // Scans the units directly, so it works before AssignTextboxFields has run and
                // treats a null array as none.
                foreach (WordpadInterfaceUnit unit in allUnits)
                {
                    ResourceReference[] fields = unit.GetTextboxFields();
                    if (fields != null && fields.Length > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}

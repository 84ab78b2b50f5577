/*
 * Holds one boolean flag per theme feature and compares sets of flags by reflection, so a new
 * property marked with ThemeCapability joins every comparison without further code. The same type
 * describes both what a theme offers and what content requires: IsAllowed and GetMissing check a
 * requirement set against this instance, Merge ORs extra flags in, and All is a shared instance
 * with every marked flag true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.View
{
    public class ThemeCapabilities
    {
        [ThemeCapability] public bool WebgameBack { get; set; }
        [ThemeCapability] public bool WebgameFore { get;set; }
        [ThemeCapability] public bool WebgameLabel { get;set; }
        [ThemeCapability] public bool WebgameSketch { get;set; }

        [ThemeCapability] public bool PlaceControl { get;set; }
        [ThemeCapability] public bool PlaceSketch { get;set; }
        [ThemeCapability] public bool LabelControl { get;set; }
        [ThemeCapability] public bool ImageControl { get;set; }
        [ThemeCapability] public bool BarControl { get;set; }
        [ThemeCapability] public bool PieControl { get;set; }
        [ThemeCapability] public bool ScaleControl { get;set; }
        [ThemeCapability] public bool CheckControl { get;set; }

        [ThemeCapability] public bool UpDownConveyorControl { get;set; }
        [ThemeCapability] public bool LeftRightConveyorControl { get;set; }

        [ThemeCapability] public bool CircularTile { get;set; }

        [ThemeCapability] public bool SegmentTile { get;set; }

        [ThemeCapability] public bool LetterboxTile { get;set; }

        [ThemeCapability] public bool SquareTile { get;set; }

        [ThemeCapability] public bool PortraitTile { get;set; }

        [ThemeCapability] public bool ProportionalTile { get;set; }

        [ThemeCapability] public bool SmallTile { get;set; }

        [ThemeCapability] public bool BigTile { get;set; }

        [ThemeCapability] public bool SketchTile { get;set; }

        [ThemeCapability] public bool PinTile { get;set; }

        [ThemeCapability] public bool TileGlyph { get;set; }

        [ThemeCapability] public bool TileHasNoMargins { get; set; }

        [ThemeCapability] public bool TileTopText { get; set; }
        [ThemeCapability] public bool TileDraggable { get; set; }
        [ThemeCapability] public bool TileBottomText { get; set; }
        [ThemeCapability] public bool TileTopImage { get; set; }
        [ThemeCapability] public bool Paletted { get; set; }

        [ThemeCapability] public bool TileIdenticalBacks { get; set; }
        [ThemeCapability] public bool HasNeutralColour { get; set; }
        [ThemeCapability] public bool TileStackable { get; set; }
        [ThemeCapability] public bool TileBigBottom { get; set; }
        [ThemeCapability] public bool SegmentEliminate { get; set; }
        [ThemeCapability] public bool CanRenderSymbols { get; set; }
        [ThemeCapability] public bool TileFastAppear { get; set; }
        [ThemeCapability] public bool TileFastEliminate { get; set; }
        [ThemeCapability] public bool Moles { get;set; }

        /// <summary>
        /// Static field initializers run before the static constructor body, so this instance
        /// exists when the loop below sets its flags.
        /// </summary>
        private static readonly ThemeCapabilities AllTrue = new ThemeCapabilities();
        /// <summary>
        /// A deferred LINQ query rather than a list, so the reflection filter runs again each time
        /// it is enumerated.
        /// </summary>
        private static readonly IEnumerable<PropertyInfo> CapabilityProperties;

        static ThemeCapabilities()
        {
            CapabilityProperties = typeof(ThemeCapabilities).GetProperties().Where(p => Attribute.GetCustomAttribute(p, typeof(ThemeCapabilityAttribute)) != null);
            foreach (var prop in CapabilityProperties)
            {
                var attribute = Attribute.GetCustomAttribute(prop, typeof(ThemeCapabilityAttribute)) as ThemeCapabilityAttribute;
                if (attribute != null)
                {
                    prop.SetValue(AllTrue, true, null);
                }
            }
        }

        /// <summary>
        /// Not marked as a capability, so the reflection-based checks ignore it; it only mirrors
        /// LeftRightConveyorControl.
        /// </summary>
        public bool Static { get { return LeftRightConveyorControl;}}

        /// <summary>
        /// Returns the one shared instance, so a change made through its public setters or Merge is
        /// seen by every later caller.
        /// </summary>
        public static ThemeCapabilities All { get { return AllTrue; }}

        /// <summary>
        /// Reports only flags the requirements ask for, each followed by a comma: requiring
        /// TileGlyph and Moles from a theme with only TileGlyph gives "OK:TileGlyph," and
        /// "MISSING:Moles," on two lines.
        /// </summary>
        public string GetMissing(ThemeCapabilities requirements)
        {
            var ok=new StringBuilder();
            var fail=new StringBuilder();
            ok.Append("OK:");
            fail.Append("MISSING:");
            foreach (PropertyInfo fi in CapabilityProperties)
            {
                if ((bool)fi.GetValue(requirements, null))
                {
                    if (CheckThemeHasCapability((bool)fi.GetValue(requirements, null), (bool)fi.GetValue(this, null)))
                    {
                        ok.Append(fi.Name + ",");
                    }
                    else
                    {
                        fail.Append(fi.Name + ",");
                    }
                }
            }
            return ok+"\n"+fail;
        }

        /// <summary>
        /// ORs each flag into this instance, so flags are only ever added: true stays true, and
        /// false becomes true if extraCaps has it.
        /// </summary>
        public void Merge(ThemeCapabilities extraCaps)
        {
            foreach(PropertyInfo fi in CapabilityProperties) {
                bool value=(bool)fi.GetValue(extraCaps, null);
                bool existing=(bool)fi.GetValue(this, null);
                fi.SetValue(this, MergeRequirements(value, existing), null);
            }
        }

        /// <summary>
        /// Fails on the first flag required but absent here; extra flags this theme has never
        /// matter, so an all-false requirement set always passes.
        /// </summary>
        public bool IsAllowed(ThemeCapabilities requirements)
        {
            foreach (PropertyInfo fi in CapabilityProperties)
            {
                if (!CheckThemeHasCapability((bool)fi.GetValue(requirements, null), (bool)fi.GetValue(this, null)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the required-but-missing case fails; anything not required passes whatever the
        /// theme supports.
        /// </summary>
        private bool CheckThemeHasCapability(bool requirement, bool capability)
        {
            if(requirement && !capability) {
                return false;
            }
            return true;
        }

        private bool MergeRequirements(bool firstRequirement, bool secondRequirement)
        {
            return firstRequirement | secondRequirement;
        }
    }
}

/*
 * Turns a view model's ObjectData items into styled WPF ObjectControls and adds them to an
 * ObjectLayer, both at setup and while a game runs. CreateObjectsFromViewModel must run first. It
 * stores the view model and layer in static fields, builds the style dictionary that every
 * ApplyStyle call reads, sets the colour theme, and resets the counters that
 * PostCreateModification advances. Control types are found by reflection from the data type's
 * name, walking up base types until a control with a fitting constructor exists. Spoked tiles get
 * one SpokeData and spoke control per partner pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Templates;

using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Play.Panels.Object;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.View.Play.Builders
{
    /// <summary>
    /// Used to build a layout of tiles, texts, images or other objects that map ObjectData objects.
    /// </summary>
    static class ObjectBuilder
    {
        /// <summary>
        /// Sequential Index handed to each tile by PostCreateModification; it is reset only at
        /// setup, so tiles added during play keep numbering after the initial ones.
        /// </summary>
        private static int tileIndex = 0;
        /// <summary>
        /// Next free palette slot; it advances only when a tile had no PaletteIndex of its own.
        /// </summary>
        private static int paletteIndex = 0;

        public static void CreateObjectsFromViewModel(ViewModel viewModel, Theme theme, ObjectLayer layer, Template template, bool isWebgame = false)
        {
            // Kept in static fields so UpdateSpokes and the in-game creation methods can reach
            // them later without parameters.
            ObjectBuilder.viewModel = viewModel;
            objectLayer = layer;

            // Must precede any CreateObject call, since CreateObject applies styles from the
            // dictionary this fills.
            LoadStyles(theme, template);

            // A theme with no palettes falls back to the application's default theme for colours,
            // paired with that theme's own hash instead of the template's.
            if (theme.NumberOfPalettes > 0)
            {
                ColourHelper.SetTheme(layer, theme, template.GetHashCode());
            }
            else
            {
                ColourHelper.SetTheme(layer, WordwallApp.DefaultTheme, WordwallApp.DefaultTheme.GetHashCode());
            }

            List<ObjectData> objectData = viewModel.GetAllObjects();

            foreach (ObjectData data in objectData)
            {
                layer.AddObject(CreateObject(data));
            }

            // Runs after all additions, so every control in the panel gets the flag, including any
            // that were already there.
            foreach (ObjectControl obj in layer.ObjectPanel.Objects)
            {
                obj.IsWebgame = isWebgame;
            }
            
            // For example, three new tiles with no preset palette get Index 0, 1, 2 and
            // PaletteIndex 0, 1, 2.
            tileIndex = 0;
            paletteIndex = 0;
            foreach (TileControl tile in layer.ObjectPanel.Tiles)
            {
                PostCreateModification(tile);
            }

            // Comes after PostCreateModification because UpdateSpokes reads each tile control's
            // PaletteIndex.
            if (viewModel.Tiles.Exists(t => t is ISpokedTileData))
            {
                UpdateSpokes(false);
            }
        }
        
        /// <summary>
        /// Pairs each spoked tile that has no spoke yet with its partner in viewModel.Tiles,
        /// skipping tiles whose partner is absent from the list or whose control is not yet built;
        /// isGameRunning decides whether the new spoke animates on screen.
        /// </summary>
        private static void UpdateSpokes(bool isGameRunning)
        {
            foreach (TileData tile in viewModel.Tiles)
            {
                if ((tile is ISpokedTileData) && ((ISpokedTileData)tile).SpokeData == null)
                {
                    // Matches only the same partner instance, and only if it is itself spoked.
                    TileData partner = viewModel.Tiles.Find(t => t is ISpokedTileData && t == ((ISpokedTileData)tile).SpokePartner);
                    if (partner != null)
                    {
                        if (((TileData)tile).Control != null)
                        {
                            // Create Spoke data
                            string spokeType = "MILATOR.Wordwall.Core.ObjectDatas.Spoke." + tile.GetType().Name.Replace("TileData", "SpokeData");
                            // The spoke type name comes from the tile's type name with "TileData"
                            // swapped for "SpokeData", resolved in the Wordwall.Core assembly.
                            Type type = Type.GetType(spokeType + ", Wordwall.Core");
                            // The constructor receives the tile control's palette index, the tile
                            // and its partner, in that order.
                            SpokeData spoke = (SpokeData)Activator.CreateInstance(type, ((TileControl)((TileData)tile).Control).PaletteIndex, (TileData)tile, partner);

                            // Setting SpokeData on both tiles marks the pair done, so the
                            // partner's own turn in the loop skips it.
                            viewModel.Spokes.Add(spoke);
                            ((ISpokedTileData)tile).SpokeData = spoke;
                            ((ISpokedTileData)partner).SpokeData = spoke;

                            // Create Spoke control
                            ObjectControl control = CreateObject(spoke);
                            ApplyStyle(control);
                            control.JumpToTarget = true;
                            // Added straight to the panel rather than through the layer's
                            // AddObject.
                            objectLayer.ObjectPanel.AddObject(control);

                            if (isGameRunning)
                            {
                                // Mid-game, the appear event is raised so the spoke animates in
                                // like other late objects.
                                control.SafeRaiseEvent(PositionControl.AppearOnScreenEvent);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds a throwaway control for a test tile, measures it with unbounded space and returns
        /// its desired size; the control is never added to a layer, and styles must already be
        /// loaded.
        /// </summary>
        public static Size GetTileSize(TileShapeEnum shape)
        {
            ObjectControl control = CreateObject(new TestTileData(shape));
            control.Measure(new Size(Double.MaxValue, Double.MaxValue));
            control.UpdateLayout();
            Size desired = control.DesiredSize;
            
            return new Size(desired.Width, control.DesiredSize.Height);
        }


        /// <summary>
        /// Create objects, run them through PostCreateModification, and add them to the objectLayer.
        /// </summary>
        /// <param name="objs">ObjectData objects to create into ObjectControls</param>
        /// <returns>List of ObjectControl</returns>
        public static List<ObjectControl> CreateObjectsDuringGame(IEnumerable<ObjectData> objs)
        {
            // Returns null rather than an empty list when no layer exists yet, that is, before
            // setup.
            if (objectLayer == null || objectLayer.ObjectPanel == null) { return null; }

            List<ObjectControl> results = new List<ObjectControl>();
            bool tileSpokesAdded = false;

            foreach (var obj in objs)
            {
                ObjectControl control = CreateObject(obj);

                // Index and palette are assigned before the control joins the layer.
                if (control is TileControl) { PostCreateModification((TileControl)control); }

                objectLayer.AddObject(control);
                results.Add(control);
                if (obj is ISpokedTileData) { tileSpokesAdded = true;}
            }

            // Spokes are resolved once after the whole batch, so partners created together can
            // find each other.
            if (tileSpokesAdded)
            {
                UpdateSpokes(true);
            }

            return results;
        }

        /// <summary>
        /// Adds to the given view's layer, yet still shares the static counters, and UpdateSpokes
        /// uses the stored view model and layer.
        /// </summary>
        public static ObjectControl CreateObjectDuringGame(WordwallView view, ObjectData obj)
        {
            var objLayer = view.ObjectLayer;
            var objPanel = view.ObjectPanel;

            if (objLayer == null || objPanel == null) { return null; }

            ObjectControl objControl = CreateObject(obj);
            if (objControl is TileControl) { PostCreateModification((TileControl)objControl); }

            objLayer.AddObject(objControl);

            if (obj is ISpokedTileData)
            {
                UpdateSpokes(true);
            }
            return objControl;

        }

        /// <summary>
        /// The disappear event is raised before removal from the stored layer; data without an
        /// ObjectControl is ignored.
        /// </summary>
        public static void DestroyObjectDuringGame(ObjectData obj)
        {
            if (obj.Control is ObjectControl)
            {
                ObjectControl objControl = obj.Control as ObjectControl;
                objControl.SafeRaiseEvent(PositionControl.DisappearOffScreenEvent);
                 
                if (objectLayer != null) { objectLayer.RemoveObject(objControl); }
            }
        }

        /// <summary>
        /// Apply specific changes to the TileControl that take place after initial creation. Used 
        /// during starting of game, but also when games need to add additional tiles during game logics.
        /// </summary>
        /// <param name="tile">Tile to modify</param>
        private static void PostCreateModification(TileControl tile)
        {
            tile.Index = tileIndex;
            tileIndex++;

            // A preset palette index is kept and does not use up a slot.
            if (tile.PaletteIndex == null)
            {
                tile.PaletteIndex = paletteIndex;
                paletteIndex++;
            }

            if (tile.ObjectData.AsTile.PrimaryImage is FeedImage)
            {
                FeedImage img = (FeedImage)tile.ObjectData.AsTile.PrimaryImage;
                // For pack images containing demoSketch on a theme with inverted sketches, ".png"
                // becomes "i.png", for example "x.png" becomes "xi.png"; the data's Url is changed
                // in place.
                if ((img.Url.StartsWith("pack:")) && (img.Url.Contains("demoSketch")) && (tile.AppliedTheme).IsSketchInverted == true)
                {
                    img.Url = img.Url.Replace(".png", "i.png");

                }
            }
            // Runs for every tile, after any URL change above.
            ImageBuilder.InstantiateFeedImage(tile.ObjectData.AsTile);
        }
        
        /// <summary>
        /// Holds an entry for every ObjectStyleEnum value; an entry is null when no resource
        /// matched.
        /// </summary>
        private static Dictionary<ObjectStyleEnum,Style> styleDictionary = null;
        private static Theme styleDictionaryTheme = null;
        
        /// <summary>
        /// Load the Styles from the application resource dictionaries.
        /// </summary>
        /// <param name="theme">Theme object being loaded</param>
        /// <param name="template">Template being loaded</param>
        /// <remarks>
        /// The styles are grouped into a dictionary for quick lookup when controls are created.
        /// </remarks>
        private static void LoadStyles(Theme theme, Template template)
        {
            // Rebuilt on each load, so styles from an earlier theme never linger.
            styleDictionary = new Dictionary<ObjectStyleEnum, Style>();
            styleDictionaryTheme = theme;

            // Lookup runs from most to least specific: theme, style, template and game, then
            // theme, style and template, then theme and style, then the default theme and style.
            foreach (ObjectStyleEnum style in Enum.GetValues(typeof(ObjectStyleEnum)))
            {
                Style specificStyle = null;

                // Try loading Themed, Specific Game styles, if game selected
                if (template.SelectedGame != null)
                {
                    specificStyle = System.Windows.Application.Current.TryFindResource(theme.InternalName + style + "_" + template.InternalName + "_" + template.SelectedGame.InternalName) as Style;
                }

                // Next, try loading Themed, Specific Template styles
                if (specificStyle == null)
                {
                    specificStyle = System.Windows.Application.Current.TryFindResource(theme.InternalName + style + "_" + template.InternalName) as Style;
                }

                // Next, try loading Themed styles
                if (specificStyle == null)
                {
                    specificStyle = System.Windows.Application.Current.TryFindResource(theme.InternalName + style) as Style;
                }

                // Next, try loading Default themed styles (in case the chosen theme doens't have a specific style)
                if (specificStyle == null)
                {
                    specificStyle = System.Windows.Application.Current.TryFindResource(WordwallApp.DefaultTheme.InternalName + style) as Style;
                }

                // May store null, which later leaves a control with no style.
                styleDictionary[style] = specificStyle;
            }
        }
    
        public static void ApplyStyle(ObjectControl control)
        {
            // Requires LoadStyles to have run, since the dictionary is null until then.
            control.Style = styleDictionary[control.ObjectData.Style];
            control.AppliedTheme = styleDictionaryTheme;
        }

        public static void ApplyStyle(AdornerControl adorner)
        {
            adorner.Style = styleDictionary[ObjectStyleEnum.Adorner];
        }

        public static void ApplyStyle(ChipControl chip)
        {
            chip.Style = styleDictionary[ObjectStyleEnum.Chip];
        }
        
        /// <summary>
        /// Tries the data's runtime type first, then each base type in turn; the first level that
        /// maps to a constructible control wins, and a NotImplementedException is thrown if none
        /// does.
        /// </summary>
        private static ObjectControl CreateObject(ObjectData data)
        {
            Type dataType = data.GetType();
            ObjectControl result;

            // Loop down through the hierarachy until finding the closest ObjectControl to construct
            while (dataType != null)
            {
                result = CreateObject(data, dataType);
                if (result != null) { return result; }

                // Move down one level, in case the ObjectData is a subclass
                dataType = dataType.BaseType;
            }

            throw new NotImplementedException("an ObjectControl that is constructed from a " + data.GetType().Name + " was not found in [MILATOR.Wordwall.View.Play.Controls, Wordwall.View.Play.ThemeDependencies]");
        }

        private static ObjectControl CreateObject(ObjectData data, Type dataType)
        {
            // Replace swaps every "Data" in the name for "Control", so TileData maps to
            // TileControl, resolved in the Wordwall.View.Play.ThemeDependencies assembly.
            string controlType = "MILATOR.Wordwall.View.Play.Controls." + dataType.Name.Replace("Data", "Control");
            Type type = Type.GetType(controlType + ", Wordwall.View.Play.ThemeDependencies");

            // A null result tells the caller to try the next base type.
            if (type == null) { return null; }

            ConstructorInfo[] constructs = type.GetConstructors();
            for (int i = 0; i < constructs.Count(); i++)
            {
                ConstructorInfo construct = constructs[i];
                if (construct != null)
                {
                    var pars = construct.GetParameters();
                    // Check if the control is constructed from an ObjectData
                    if (pars.Length == 1 && pars[0].ParameterType.IsAssignableFrom(dataType))
                    {
                        ObjectControl control = (ObjectControl)Activator.CreateInstance(type, data);
                        ApplyStyle(control);
                        control.JumpToTarget = true;
                        return control;
                    }
                }
            }

            // No ObjectControl of the given type exists
            return null;
        }

        /// <summary>
        /// Both are set by CreateObjectsFromViewModel and stay null until then.
        /// </summary>
        private static ViewModel viewModel = null;
        private static ObjectLayer objectLayer = null;
    }
}

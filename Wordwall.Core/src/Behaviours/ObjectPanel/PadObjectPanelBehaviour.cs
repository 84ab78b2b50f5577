/*
 * Each Build adds a single sketch place whose eraser mode, width and colour are read from the
 * shared SketchSettings at that moment, whatever pageIndex is. No tiles are added, and Configure
 * does nothing.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Sketch;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// A drawing pad: each page is one sheet of paper filling the panel, drawn on with the shared
    /// sketch settings.
    /// </summary>
    internal class PadObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly SketchSettings sketchSettings;

        public PadObjectPanelBehaviour(SketchSettings sketchSettings)
        {
            this.sketchSettings = sketchSettings;
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The place takes the settings as they stand when the page is built.
            var paper = new SketchPlaceData
            {
                IsEraserMode = sketchSettings.IsEraserMode,
                WidthIndex = sketchSettings.WidthIndex,
                ColourIndex = sketchSettings.ColourIndex,
            };
            // This is the only object the page gets.
            Game.ViewModel.Places.Add(paper);
        }

        public void Configure(IObjectPanel panel)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof(IPadObjectPanel); }
        }

        public bool IsTilesVisibleAtStart
        {
            get { return true; }
        }
    }
}

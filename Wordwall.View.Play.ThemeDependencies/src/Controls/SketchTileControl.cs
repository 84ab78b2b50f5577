/*
 * Hosts a sketch canvas inside a tile built from either SketchTileData or SketchFeedTileData. The
 * canvas comes from the template's Front face and exists only once that face has loaded. Until
 * then, width, colour and eraser settings are kept in preset fields. OnFaceLoaded copies these
 * across and gives the canvas the theme name, sketch data and the parent panel's game before
 * instantiating it. Update and InstantiateSketch do nothing before that point.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.View.Play.Controls
{
	public class SketchTileControl : TileControl
    {
        SketchCanvas canvas;

        int presetWidthIndex;
        int presetColourIndex;
        bool presetIsEraserMode;

        public SketchTileControl(SketchTileData data)
            : base(data)
        {
        }

        public SketchTileControl(SketchFeedTileData data)
            : base(data)
        {
        }

        /// <summary>
        /// Before the canvas exists, reads give -1 while writes are stored as the preset, e.g.
        /// setting 3 early makes the canvas start at 3; ColourIndex and IsEraserMode work the same
        /// way.
        /// </summary>
        public int WidthIndex
        {
            get { return canvas == null ? -1 : canvas.WidthIndex; }
            set
            {
                if (canvas == null)
                {
                    presetWidthIndex = value;
                }
                else
                {
                    canvas.WidthIndex = value;

                }
            }
        }

        public int ColourIndex
        {
            get { return canvas == null ? -1 : canvas.ColourIndex; }
            set
            {
                if (canvas == null)
                {
                    presetColourIndex = value;
                }
                else
                {
                    canvas.ColourIndex = value;
                }
            }
        }

        /// <summary>
        /// Reports inverted when the first palette colour's green channel is above 127, e.g. G 200
        /// gives true and G 40 gives false.
        /// </summary>
        public bool IsInverted
        {
            get { return canvas.Palette[0].G > 127; }
        }

        public bool IsEraserMode
        {
            get { return canvas == null ? false : canvas.IsEraserMode; }
            set
            {
                if (canvas == null)
                {
                    presetIsEraserMode = value;
                }
                else
                {
                    canvas.IsEraserMode = value;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            frontFace = GetTemplateChild("Front") as TileFace;

            // If the face is already loaded, its Loaded event has passed, so setup runs straight
            // away instead of waiting.
            if (frontFace.IsLoaded)
            {
                OnFaceLoaded();
            }
            else
            {
                frontFace.Loaded += ((s, e) => { OnFaceLoaded(); });
            }
        }

        private void OnFaceLoaded()
        {
            canvas = frontFace.Canvas;
            // The presets are applied before Instantiate so the canvas starts with them.
            canvas.WidthIndex = presetWidthIndex;
            canvas.ColourIndex = presetColourIndex;
            canvas.IsEraserMode = presetIsEraserMode;
            canvas.AppliedTheme = AppliedTheme.InternalName;
            canvas.SketchData = ObjectData as MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces.ISketchObjectData;

            // The parent must implement IObjectPanel for the game to be found.
            canvas.Game = (Parent as IObjectPanel).Game;
            canvas.Instantiate();
        }

        public void Update(MILATOR.Wordwall.Core.ObjectDatas.Object.Entities.StrokeLine line)
        {
            if (canvas != null)
            {
                // A null line redraws everything; otherwise only the given stroke is passed on.
                if (line == null)
                {
                    canvas.Redraw();
                }
                else
                {
                    canvas.Update(line);
                }
            }
        }

        public void InstantiateSketch()
        {
            if (canvas != null)
            {
                canvas.Instantiate();
            }
        }
    }
}

/*
 * Extends PlaceControl with a SketchCanvas taken from the template. Width index, colour index and
 * eraser mode set before the template is applied are held in preset fields and pushed to the
 * canvas in OnApplyTemplate. After that, the properties and the Update and InstantiateSketch calls
 * go straight to the canvas.
 */
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations;

namespace MILATOR.Wordwall.View.Play.Controls
{
	public class SketchPlaceControl : PlaceControl
	{
		private SketchCanvas canvas;

		private int presetWidthIndex;

		private int presetColourIndex;

		private bool presetIsEraserMode;

		public int WidthIndex
		{
			get
			{
				// Before the canvas exists the getters report -1 or false, even when a preset
				// value has already been stored.
				int result;
				if (this.canvas != null)
				{
					result = this.canvas.WidthIndex;
				}
				else
				{
					result = -1;
				}
				return result;
			}
			set
			{
				if (this.canvas != null)
				{
					this.canvas.WidthIndex = value;
				}
				else
				{
					this.presetWidthIndex = value;
				}
			}
		}

		public int ColourIndex
		{
			get
			{
				int result;
				if (this.canvas != null)
				{
					result = this.canvas.ColourIndex;
				}
				else
				{
					result = -1;
				}
				return result;
			}
			set
			{
				if (this.canvas != null)
				{
					this.canvas.ColourIndex = value;
				}
				else
				{
					this.presetColourIndex = value;
				}
			}
		}

		public bool IsEraserMode
		{
			get
			{
				return this.canvas != null && this.canvas.IsEraserMode;
			}
			set
			{
				if (this.canvas != null)
				{
					this.canvas.IsEraserMode = value;
				}
				else
				{
					this.presetIsEraserMode = value;
				}
			}
		}

		public SketchPlaceControl(SketchPlaceData place) : base(place)
		{
			// This runs after the base constructor, so it replaces the line style copied from the
			// data.
			base.LineStyle = LineStyleEnum.Sketch;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The template must contain a SketchCanvas named Canvas and Parent must be an
			// IObjectPanel; otherwise the lines below throw.
			this.canvas = (this.GetTemplateChild("Canvas") as SketchCanvas);
			this.canvas.WidthIndex = this.presetWidthIndex;
			this.canvas.ColourIndex = this.presetColourIndex;
			this.canvas.IsEraserMode = this.presetIsEraserMode;
			this.canvas.AppliedTheme = this.AppliedTheme.InternalName;
			this.canvas.SketchData = (base.ObjectData as ISketchObjectData);
			this.canvas.Game = ((MILATOR.Wordwall.Core.ObjectPanel.IObjectPanel)base.Parent).Game;
		}

		public void Update(StrokeLine line)
		{
			if (this.canvas != null)
			{
				// A null line asks for a full redraw, and any other line is applied on its own;
				// before the template is applied, the call does nothing.
				if (line == null)
				{
					this.canvas.Redraw();
				}
				else
				{
					this.canvas.Update(line);
				}
			}
		}

		public void InstantiateSketch()
		{
			if (this.canvas != null)
			{
				this.canvas.Instantiate();
			}
		}
	}
}

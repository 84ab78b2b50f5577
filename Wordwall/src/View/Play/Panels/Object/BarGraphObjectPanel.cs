/*
 * Lays out a bar graph. InitializeLayout counts the bars and checks which optional titles exist
 * among the labels. From those it derives bar width, panel size and plot height, then sizes every
 * label, bar and scale control. The TargetControl overloads place each control from the same
 * fields, so they rely on InitializeLayout having run first. Bars, category labels and poll
 * letters share one column formula keyed by their Category index, and only bars get a swipe
 * adorner.
 */
using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Scale;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
	public class BarGraphObjectPanel : ObjectPanel, IBarGraphObjectPanel
	{
		private const double BarSpacing = 20.0;
		private const double HorizontalScaleThickness = 10.0;
		private const double MainLabelHeight = 80.0;
		private const double AxisLabelHeight = 50.0;
		private double barWidth;
		private double verticalScaleHeight;
		/// <summary>
		/// Starts at the axis label height and only grows when a vertical scale asks for more room;
		/// InitializeLayout does not reset it, so a larger width from an earlier layout is kept.
		/// </summary>
		private double verticalScaleThickness = AxisLabelHeight;
		private double verticalLabelWidth;
		private double horizontalLabelHeight;
		private double topLabelHeight;
		private bool hasCategoryTitle;
		private bool hasFrequencyTitle;
		private bool hasMainTitle;
		private bool hasPollLabels;

		protected BarData GetData(BarControl obj)
		{
			return (BarData)obj.ObjectData;
		}

		protected BarGraphLabelData GetData(LabelControl obj)
		{
			return (BarGraphLabelData)obj.ObjectData;
		}

		protected ScaleData GetData(ScaleControl obj)
		{
			return (ScaleData)obj.ObjectData;
		}

		protected override void InitializeLayout()
		{
			// Integer division spreads 800 units over the bars with a floor of 100: 3 bars give
			// 266 each, and 10 bars give 80, raised to 100. The inner Max avoids dividing by zero
			// when there are no bars.
			barWidth = Math.Max(100, 800 / Math.Max(1, bars.Count));
			hasMainTitle = false;
			hasCategoryTitle = false;
			hasFrequencyTitle = false;
			hasPollLabels = false;
			foreach (LabelControl label in labels)
			{
				BarGraphLabelTypeEnum labelType = GetData(label).LabelType;
				switch (labelType)
				{
				case BarGraphLabelTypeEnum.MainTitle:
					hasMainTitle = true;
					break;
				case BarGraphLabelTypeEnum.CategoryTitle:
					hasCategoryTitle = true;
					break;
				case BarGraphLabelTypeEnum.FrequencyTitle:
					hasFrequencyTitle = true;
					break;
				case BarGraphLabelTypeEnum.PollLetter:
					hasPollLabels = true;
					break;
				}
			}
			// An optional title band only takes space when such a label exists; otherwise its size
			// is zero.
			verticalLabelWidth = (hasFrequencyTitle ? 50.0 : 0.0);
			topLabelHeight = (hasMainTitle ? MainLabelHeight : 0.0);
			horizontalLabelHeight = (hasCategoryTitle ? 50.0 : 0.0);
			// Each bar has a gap on both sides, so n bars need n+1 gaps: 4 bars of 200 give 800 +
			// 5*20 = 900.
			double barGraphWidth = barWidth * bars.Count + BarSpacing * (bars.Count + 1);
			double panelWidth = verticalScaleThickness + barGraphWidth + verticalLabelWidth;
			double panelHeight = panelWidth / ScreenAspectRatio;
			// Height follows the screen aspect ratio, and the plot keeps what remains after the
			// main title, the category title and the 50-unit row of category labels.
			verticalScaleHeight = panelHeight - topLabelHeight - horizontalLabelHeight - 50.0;
			if (hasPollLabels)
			{
				// Poll letters take a second 50-unit row under the category labels.
				verticalScaleHeight -= 50.0;
			}
			foreach (ScaleControl scale in scales)
			{
				if (scale.IsVertical)
				{
					// A vertical scale whose labels need more than the current thickness widens
					// the panel, which changes height and plot height too, so all three are
					// recomputed with the same formulas.
					double desiredScaleWidth = scale.GetDesiredLabelWidth(verticalScaleThickness, verticalScaleHeight);
					if (desiredScaleWidth > verticalScaleThickness)
					{
						verticalScaleThickness = desiredScaleWidth;
						panelWidth = verticalScaleThickness + barGraphWidth + verticalLabelWidth;
						panelHeight = panelWidth / ScreenAspectRatio;
						verticalScaleHeight = panelHeight - topLabelHeight - horizontalLabelHeight - 50.0 - (hasPollLabels ? 50.0 : 0.0);
					}
				}
			}
			panelSize = new Size(panelWidth, panelHeight);
			foreach (LabelControl labelControl in labels)
			{
				labelControl.Alignment = TextAlignment.Center;
				BarGraphLabelData labelData = GetData(labelControl);
				switch (labelData.LabelType)
				{
				case BarGraphLabelTypeEnum.MainTitle:
					labelControl.Width = panelWidth;
					labelControl.Height = topLabelHeight;
					break;
				case BarGraphLabelTypeEnum.CategoryTitle:
					labelControl.Width = barGraphWidth;
					labelControl.Height = horizontalLabelHeight;
					break;
				case BarGraphLabelTypeEnum.FrequencyTitle:
					// The frequency title is marked vertical and runs along the plot, so it takes
					// the plot height as its width and the band width as its height.
					labelControl.Width = verticalScaleHeight;
					labelControl.Height = verticalLabelWidth;
					labelControl.IsVertical = true;
					break;
				case BarGraphLabelTypeEnum.Category:
				case BarGraphLabelTypeEnum.PollLetter:
					labelControl.Width = barWidth;
					labelControl.Height = 50.0;
					break;
				}
			}
			foreach (BarControl bar in bars)
			{
				bar.Width = barWidth;
				// Every bar is given the full plot height.
				bar.Height = verticalScaleHeight;
			}
			foreach (ScaleControl scaleControl in scales)
			{
				if (scaleControl.IsVertical)
				{
					scaleControl.Width = verticalScaleThickness;
					scaleControl.Height = verticalScaleHeight;
				}
				else
				{
					scaleControl.Width = barGraphWidth;
					scaleControl.Height = HorizontalScaleThickness;
				}
			}
		}

		protected override void TargetControl(LabelControl label)
		{
			switch (GetData(label).LabelType)
			{
			case BarGraphLabelTypeEnum.MainTitle:
				label.TargetPosition = new Point(chipPanelOffset, 0.0);
				break;
			case BarGraphLabelTypeEnum.CategoryTitle:
				// Placed below the plot, past the category label row and the poll letter row when
				// present, starting where the bar area starts.
				label.TargetPosition = new Point(chipPanelOffset + verticalLabelWidth + verticalScaleThickness, topLabelHeight + verticalScaleHeight + 50.0 + (hasPollLabels ? 50.0 : 0.0));
				break;
			case BarGraphLabelTypeEnum.FrequencyTitle:
				// Sits in the left band, at the plot's bottom edge plus the label rows; the poll
				// row term reuses horizontalLabelHeight.
				label.TargetPosition = new Point(chipPanelOffset, topLabelHeight + verticalScaleHeight + horizontalLabelHeight + (hasPollLabels ? horizontalLabelHeight : 0.0));
				break;
			case BarGraphLabelTypeEnum.Category:
				// Column x is the plot start plus Category*(barWidth+BarSpacing) plus the leading
				// gap: with 200-wide bars, category 2 starts 2*220+20 = 460 past the scale. The y
				// is the plot's bottom edge.
				label.TargetPosition = new Point(chipPanelOffset + verticalScaleThickness + verticalLabelWidth + GetData(label).Category * (barWidth + BarSpacing) + BarSpacing, verticalScaleHeight + topLabelHeight);
				break;
			case BarGraphLabelTypeEnum.PollLetter:
				// Same column as the category label, one 50-unit row lower.
				label.TargetPosition = new Point(chipPanelOffset + verticalScaleThickness + verticalLabelWidth + GetData(label).Category * (barWidth + BarSpacing) + BarSpacing, verticalScaleHeight + topLabelHeight + 50.0);
				break;
			}
		}

		protected override void TargetControl(ScaleControl scale)
		{
			if (scale.IsVertical)
			{
				// The vertical scale sits right of the frequency band from the plot top; the
				// horizontal one lies along the plot bottom, right of the vertical scale.
				scale.TargetPosition = new Point(chipPanelOffset + verticalLabelWidth, topLabelHeight);
			}
			else
			{
				scale.TargetPosition = new Point(chipPanelOffset + verticalLabelWidth + verticalScaleThickness, topLabelHeight + verticalScaleHeight);
			}
		}

		protected override void TargetControl(BarControl bar)
		{
			// Uses the same column formula as the category labels, so each bar lines up over its
			// label; its top is the plot's top edge.
			bar.TargetPosition = new Point(chipPanelOffset + verticalScaleThickness + GetData(bar).Category * (barWidth + BarSpacing) + BarSpacing + verticalLabelWidth, topLabelHeight);
		}

		public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
		{
			// Tiles flip in a horizontal sweep and objects appear in a horizontal scan.
			SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
		}

		public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
		{
			SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontal, animationMode, includeTiles, includeNonTiles, soundMode);
		}

		public override AdornerControl[] GetAdornerControls(ObjectData obj)
		{
			// Only bars get an adorner, an up-down vertical swipe on the bar's own control; any
			// other object yields null.
			if (obj is BarData)
			{
				return new AdornerControl[1] { new AdornerControl(AdornerOrientationEnum.UpDown, (ObjectControl)obj.Control, AdornerTypeEnum.VerticalSwipe) };
			}
			return null;
		}
	}
}

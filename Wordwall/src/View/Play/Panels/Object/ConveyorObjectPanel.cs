/*
 * Lays out a conveyor belt, taken from the first conveyor control, with drop places either in rows
 * above and below it (UpDown) or in columns left and right of it (otherwise). InitializeLayout
 * sizes panel, belt and places, derives tile spacing and the belt's loop length, then targets
 * every tile once and hides it. Later each TargetControl call for the conveyor updates its offset.
 * Tile targets are computed from that offset and wrapped around the loop once wrapping has
 * started; a tile sitting in a place follows that place instead.
 */
using System;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
	public class ConveyorObjectPanel : ObjectPanel, IConveyorObjectPanel
	{
		private const double placeConveyorMargin = 80.0;

		private double totalPlaceSize;

		private double tileVertical;

		private double tileHorizontal;

		private double tileSpacing;

		private double beltLength;

		private double conveyorXOffset;

		private double conveyorYOffset;

		private double screenOffset;

		private bool hasWrappingStarted;

		private ConveyorControl theConveyor;

		/// <summary>
		/// Set before layout; read by InitializeLayout and by the place and tile targeting to pick
		/// the belt's axis.
		/// </summary>
		public AxisEnum Direction { private get; set; }

		public double TileSpacingRatio { private get; set; }

		public bool IsWrapped { private get; set; }

		private ConveyorData GetData(ConveyorControl obj)
		{
			return (ConveyorData)obj.ObjectData;
		}

		private ConveyorTileData GetData(TileControl obj)
		{
			return (ConveyorTileData)obj.ObjectData;
		}

		private ConveyorPlaceData GetData(PlaceControl obj)
		{
			return (ConveyorPlaceData)obj.ObjectData;
		}

		protected override void InitializeLayout()
		{
			// Without a conveyor nothing is laid out and theConveyor stays unset.
			if (conveyors.Count == 0)
			{
				return;
			}
			theConveyor = conveyors[0];
			if (places.Count == 0)
			{
				// With no places the belt fills a 1024-high panel at the screen aspect ratio.
				theConveyor.Width = (panelSize.Width = 1024.0 * ScreenAspectRatio);
				theConveyor.Height = (panelSize.Height = 1024.0);
				conveyorXOffset = (conveyorYOffset = 0.0);
			}
			else if (Direction == AxisEnum.UpDown)
			{
				// Places go in two rows, one above and one below the belt; see TrySplitLayout.
				TrySplitLayouts(2, stopAfterWorseningFit: false);
			}
			else
			{
				// Places are shared between a left and a right column, so each column is half the
				// places tall; the belt sits between them with a margin on each side.
				totalPlaceSize = tileSize.Height * places.Count / 2.0;
				panelSize.Width = 1024.0 * ScreenAspectRatio;
				panelSize.Height = Math.Max(totalPlaceSize, 1024.0);
				theConveyor.Width = panelSize.Width - 2.0 * (tileSize.Width + placeConveyorMargin);
				theConveyor.Height = panelSize.Height;
				conveyorXOffset = tileSize.Width + placeConveyorMargin;
				conveyorYOffset = 0.0;
			}
			if (Direction == AxisEnum.UpDown)
			{
				tileSpacing = tileSize.Width * TileSpacingRatio;
				screenOffset = (theConveyor.Width - tileSize.Width) / 2.0;
			}
			else
			{
				tileSpacing = tileSize.Height * TileSpacingRatio;
				screenOffset = (theConveyor.Height - tileSize.Height) / 2.0;
			}
			foreach (PlaceControl place in places)
			{
				place.Width = tileSize.Width;
				place.Height = tileSize.Height;
			}
			tileHorizontal = (theConveyor.Width - tileSize.Width) / 2.0 + conveyorXOffset;
			tileVertical = (theConveyor.Height - tileSize.Height) / 2.0 + conveyorYOffset;
			// The loop is at least twice the panel's larger side, or longer if the tiles at their
			// spacing need more.
			beltLength = Math.Max(Math.Max(panelSize.Width, panelSize.Height) * 2.0, tileSpacing * tiles.Count);
			// Each tile is snapped to its first target and hidden, so it starts at its belt
			// position without moving there.
			foreach (TileControl tile in tiles)
			{
				TargetControl(tile);
				tile.CurrentPosition = tile.TargetPosition;
				tile.Visibility = Visibility.Hidden;
			}
			foreach (StaticControl staticGraphic in statics)
			{
				// Static graphics are stretched along the belt's length.
				if (Direction == AxisEnum.UpDown)
				{
					staticGraphic.Height = theConveyor.Height;
				}
				else
				{
					staticGraphic.Width = theConveyor.Width;
				}
			}
		}

		protected override bool TrySplitLayout(int split)
		{
			// For split 2 the places are shared between two rows, the belt loses two rows of tile
			// height plus margin, and it starts one row down, leaving a row above and a row below.
			// Every split is accepted.
			totalPlaceSize = tileSize.Width * places.Count / split;
			panelSize.Width = Math.Max(totalPlaceSize, 1024.0 * ScreenAspectRatio);
			panelSize.Height = 1024.0;
			theConveyor.Width = panelSize.Width;
			theConveyor.Height = panelSize.Height - split * (tileSize.Height + placeConveyorMargin);
			conveyorXOffset = 0.0;
			conveyorYOffset = (split - 1) * (tileSize.Height + placeConveyorMargin);
			return true;
		}

		protected override void TargetControl(StaticControl obj)
		{
			// Exit graphics straddle the panel edge at the belt's offset, with half their desired
			// size outside.
			switch (obj.Graphic)
			{
			case StaticEnum.ConveyorExitTop:
				obj.TargetPosition = new Point(conveyorXOffset, 0.0 - obj.DesiredSize.Height / 2.0);
				break;
			case StaticEnum.ConveyorExitBottom:
				obj.TargetPosition = new Point(conveyorXOffset, panelSize.Height - obj.DesiredSize.Height / 2.0);
				break;
			case StaticEnum.ConveyorExitLeft:
				obj.TargetPosition = new Point(0.0 - obj.DesiredSize.Width / 2.0, conveyorYOffset);
				break;
			case StaticEnum.ConveyorExitRight:
				obj.TargetPosition = new Point(panelSize.Width - obj.DesiredSize.Width / 2.0, conveyorYOffset);
				break;
			}
		}

		protected override void TargetControl(PlaceControl obj)
		{
			if (Direction == AxisEnum.LeftRight)
			{
				// Left-side places sit at x 0 and right-side ones flush with the right edge; both
				// are stacked by Position within a vertically centred block.
				if (GetData(obj).Side == ConveyorSideEnum.Left)
				{
					obj.TargetPosition = new Point(0.0, (panelSize.Height - totalPlaceSize) / 2.0 + GetData(obj).Position * tileSize.Height);
				}
				else
				{
					obj.TargetPosition = new Point(panelSize.Width - tileSize.Width, (panelSize.Height - totalPlaceSize) / 2.0 + GetData(obj).Position * tileSize.Height);
				}
				return;
			}
			int splitX = GetSplitX(GetData(obj).Position);
			int splitY = GetSplitY(GetData(obj).Position);
			// GetSplitX picks the row (1 gives y 0 above the belt, 0 gives just below the belt and
			// margin), and GetSplitY picks the column in a horizontally centred block.
			obj.TargetPosition = new Point((panelSize.Width - totalPlaceSize) / 2.0 + splitY * tileSize.Width, (1 - splitX) * (conveyorYOffset + theConveyor.Height + placeConveyorMargin));
		}

		/// <summary>
		/// Once wrapping has started, folds a position into the loop range from minus half to plus
		/// half of beltLength: with beltLength 2000, 1500 becomes -500 and -1200 becomes 800.
		/// Before that, positions pass through unchanged.
		/// </summary>
		private double ModPosition(double position)
		{
			if (!hasWrappingStarted)
			{
				return position;
			}
			double target;
			for (target = position; target > beltLength / 2.0; target -= beltLength)
			{
			}
			while (target < (0.0 - beltLength) / 2.0)
			{
				target += beltLength;
			}
			return target;
		}

		protected override void TargetControl(TileControl tile)
		{
			PlaceData placeData = GetData(tile).Place;
			if (Direction == AxisEnum.LeftRight)
			{
				// Distance along the belt is the tile's Position minus the conveyor's TileOffset,
				// times the spacing, shifted so that offset zero is centred.
				double target = ModPosition((GetData(tile).Position - theConveyor.TileOffset) * tileSpacing + screenOffset);
				if (placeData == null)
				{
					// A wrap moves the target by more than a panel length; a tile already on the
					// belt line is then flagged to jump to it.
					if (Math.Abs(target - tile.TargetPosition.Y) > panelSize.Height && Math.Abs(tileHorizontal - tile.CurrentPosition.X) < 10.0)
					{
						tile.JumpToTarget = true;
					}
					tile.TargetPosition = new Point(tileHorizontal, target);
					// Visible only while some part of the tile overlaps the panel.
					tile.Visibility = ((target + tileSize.Height > 0.0 && target < panelSize.Height) ? Visibility.Visible : Visibility.Hidden);
				}
				// Signed distance of the tile from the centred position: zero at the centre,
				// positive before it.
				GetData(tile).RelativePosition = (panelSize.Height - tileSize.Height) / 2.0 - target;
			}
			else
			{
				double horizontalTarget = ModPosition((GetData(tile).Position - theConveyor.TileOffset) * tileSpacing + screenOffset);
				if (placeData == null)
				{
					if (Math.Abs(horizontalTarget - tile.TargetPosition.X) > panelSize.Width && Math.Abs(tileVertical - tile.CurrentPosition.Y) < 10.0)
					{
						tile.JumpToTarget = true;
					}
					tile.TargetPosition = new Point(horizontalTarget, tileVertical);
					tile.Visibility = ((horizontalTarget + tileSize.Width > 0.0 && horizontalTarget < panelSize.Width) ? Visibility.Visible : Visibility.Hidden);
				}
				GetData(tile).RelativePosition = (panelSize.Width - tileSize.Width) / 2.0 - horizontalTarget;
			}
			// A tile in a place takes that place's target and stays visible, overriding the belt
			// position.
			if (placeData != null)
			{
				PlaceControl placeControl = placeData.Control as PlaceControl;
				if (placeData != null)
				{
					tile.TargetPosition = placeControl.TargetPosition;
					tile.Visibility = Visibility.Visible;
				}
			}
		}

		protected override void TargetControl(ConveyorControl conveyor)
		{
			conveyor.Visibility = Visibility.Visible;
			// TileOffset is wrapped using the flag from the previous call, since
			// hasWrappingStarted is updated only after it.
			conveyor.TileOffset = ModPosition(GetData(conveyor).Offset);
			// The belt graphic scrolls opposite to the offset, scaled by the tile spacing.
			conveyor.BeltOffset = 0.0 - GetData(conveyor).Offset * tileSpacing;
			conveyor.TargetPosition = new Point(conveyorXOffset, conveyorYOffset);
			if (IsWrapped)
			{
				// With IsWrapped, wrapping is on while the offset is positive and turns off again
				// if it returns to zero or below; without it the flag keeps its value.
				hasWrappingStarted = GetData(conveyor).Offset > 0.0;
			}
		}

		public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
		{
			// All tiles flip at once and all objects appear at once, rather than in a sweep.
			SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.Together, soundMode);
		}

		public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
		{
			SequenceObjectsAppear(SequenceDirectionEnum.Together, animationMode, includeTiles, includeNonTiles, soundMode);
		}
	}
}

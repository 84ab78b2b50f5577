/*
 * Handles dragging pins in a labelling game where each pin tile has a partner tile. Dragging a
 * non-pin label picks up its partner pin. A drop on a storage place sends the pin back to its
 * partner's location and clears its answer. A drop on the main area stores the pin position as a
 * fraction of the area. In snap mode, every main-area pin is then re-matched to the nearest answer
 * place within a fixed distance and marked. A StandardBoxesEngine then spreads out overlapping
 * pins; all tiles are saved when that layout succeeds and restored when it fails.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Physics;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using Res = MILATOR.Wordwall.Localization.Resources;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    internal class LabelDragInputBehaviour : SilentBehaviour, IDragInputBehaviour
    {
        public string Instruction
        {
            get
            {
                if (snapToAnswer == AnswerSnapEnum.SnapToAnswer)
                {
                    return Res.ControlDragPinAnswer;
                }
                else
                {
                    return Res.ControlDragPinLocation;
                }
            }
        }

        /// <summary>
        /// Spacing kept between pins, in the drop target's own units; it is divided by the target's
        /// width and height to give a fraction of the area.
        /// </summary>
        const double pinOverlapSize = 20;

        /// <summary>
        /// Created on the first main-area drop and reused for later drops.
        /// </summary>
        private StandardBoxesEngine pinEngine;
        private readonly AnswerSnapEnum snapToAnswer;

        public LabelDragInputBehaviour(AnswerSnapEnum snapToAnswer)
        {
            this.snapToAnswer = snapToAnswer;
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Drag; }
        }

        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position)
        {
        }

        public TileData OnObjectCommandTileDragStart(TileData tile)
        {
            // Assumes every tile is a LabelTileData. A non-pin label is swapped for its partner,
            // so the returned pin is what the view drags.
            LabelTileData label = (LabelTileData)tile;
            if (label.Type != LabelTileEnum.Pin)
            {
                tile = label.Partner;
            }
            Game.IsToolRunning = true;
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventTileDragStarting(tile);
            return tile;
        }

        public void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
        }

        public void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;
            if (targets == null)
            {
                return;
            }

            // Answer places are skipped, so a pin only lands on storage or the main area; answers
            // are reached only through snapping.
            var dragTarget = targets.Find(t => t.Object is LabelPlaceData && ((LabelPlaceData)t.Object).Type != LabelPlaceEnum.Answer);
            if (dragTarget == null)
            {
                return;
            }

            LabelPlaceData placeTarget = (LabelPlaceData)dragTarget.Object;

            LabelTileData pin = (LabelTileData)tile;
            if (pin.Type != LabelTileEnum.Pin)
            {
                return;
            }

            pin.Location = placeTarget;

            // Read before any answer is cleared, so a pin that loses its answer can be re-marked
            // afterwards.
            bool hasAnswer = pin.Answer != null;

            if (placeTarget.Type == LabelPlaceEnum.Storage)
            {
                pin.Answer = null;
                pin.Partner.Answer = null;
                // The pin is sent to its partner's location rather than staying on the storage
                // place it was dropped on.
                pin.Location = pin.Partner.Location;
                if (hasAnswer)
                {
                    pin.Mark();
                    pin.Partner.Mark();
                    Game.InvokeObjectEventUpdate(pin.Partner);
                }
            }

            if (placeTarget.Type == LabelPlaceEnum.MainArea)
            {
                // Stores the drop point as a fraction of the target: a drop at 150 on a 600-wide
                // target gives X = 0.25.
                pin.X = dragTarget.X / dragTarget.Width;
                pin.Y = dragTarget.Y / dragTarget.Height;

                List<TileData> fixedPins = null;

                if (snapToAnswer == AnswerSnapEnum.SnapToAnswer)
                {
                    // The dropped pin is included, because its Location was set to the target
                    // above.
                    List<TileData> allPins = Game.ViewModel.Tiles.FindAll(t => ((LabelTileData)t).Type == LabelTileEnum.Pin && ((LabelTileData)t).Location.Type == LabelPlaceEnum.MainArea);

                    fixedPins = new List<TileData>();

                    List<PlaceData> answers = Game.ViewModel.Places.FindAll(t => ((LabelPlaceData)t).Type == LabelPlaceEnum.Answer);

                    // Measured in the fractional coordinates and compared as a square (0.0025). A
                    // pin at (0.50,0.50) and an answer at (0.53,0.54) give 0.0009+0.0016 = 0.0025,
                    // which is not below it, so that pin does not snap.
                    const double maxSnapDistance = 0.05;

                    // unglue all pins
                    foreach (LabelTileData apin in allPins)
                    {
                        apin.Answer = null;
                        apin.Partner.Answer = null;
                    }

                    // Matching is greedy in answer order, and each answer takes at most one pin.
                    // Removing a matched pin from allPins stops it snapping to a second answer.
                    foreach (LabelPlaceData answer in answers)
                    {
                        LabelTileData closestPin = null;
                        double closestDistance = maxSnapDistance * maxSnapDistance;
                        foreach (LabelTileData cpin in allPins)
                        {
                            double distance = GetDistanceSquared(answer, cpin);
                            if (distance < closestDistance)
                            {
                                closestDistance = distance;
                                closestPin = cpin;
                            }
                        }
                        
                        if (closestPin != null)
                        {
                            closestPin.X = answer.X;
                            closestPin.Y = answer.Y;
                            allPins.Remove(closestPin);
                            fixedPins.Add(closestPin);

                            closestPin.Answer = closestPin.Partner.Answer = answer;
                            closestPin.Mark();
                            closestPin.Partner.Mark();

                            Game.InvokeObjectEventUpdate(closestPin.Partner);
                        }
                    }
                }

                // A null answer means the dropped pin snapped nowhere. If it had an answer before
                // the drop, marking it and its partner again reflects that loss.
                if (pin.Answer == null)
                {
                    // didn't snap;
                    // un-mark
                    if (hasAnswer)
                    {
                        pin.Mark();
                        pin.Partner.Mark();
                        Game.InvokeObjectEventUpdate(pin.Partner);
                    }
                }

                if (pinEngine == null)
                {
                    pinEngine = new StandardBoxesEngine(Game.ViewModel, 0);
                }

                // Stays null in non-snap mode, so no pin is held still. In snap mode, snapped pins
                // keep their answer positions while the engine moves the others.
                Func<TileData, bool> isFixed = null;
                if (fixedPins != null)
                {
                    isFixed = t => fixedPins.Contains(t);
                }
                // Lays out only the pins on this area. For example, a 400-wide target gives a
                // spacing of 20/400 = 0.05. On success, box positions are copied back and every
                // tile is saved; on failure, every tile calls Restore instead.
                if (pinEngine.ComputeLayout(t => ((LabelTileData)t).Location == placeTarget && ((LabelTileData)t).Type == LabelTileEnum.Pin, isFixed, pinOverlapSize / dragTarget.Width, pinOverlapSize / dragTarget.Height, 1, 1))
                {
                    foreach (Box box in pinEngine.Boxes)
                    {
                        LabelTileData boxPin = (LabelTileData)box.BoundObject;
                        boxPin.X = box.X;
                        boxPin.Y = box.Y;
                    }

                    foreach (LabelTileData t in Game.ViewModel.Tiles)
                    {
                        t.Save();
                    }
                }
                else
                {
                    foreach (LabelTileData t in Game.ViewModel.Tiles)
                    {
                        t.Restore();
                    }
                }
            }

            if (snapToAnswer == AnswerSnapEnum.DontSnapToAnswer)
            {
                // In non-snap mode, any drop collapses the partner's primary glyph. The view is
                // updated only when the glyph actually changes.
                if (pin.Partner.PrimaryGlyph != Core.ObjectDatas.Tile.GlyphEnum.Collapsed)
                {
                    pin.Partner.PrimaryGlyph = Core.ObjectDatas.Tile.GlyphEnum.Collapsed;
                    Game.InvokeObjectEventUpdate(pin.Partner);
                }
            }

            Game.InvokeObjectEventUpdate(tile);
            Game.InvokeObjectEventBringToFront(tile);
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
            Game.SetKeyboardFocus(null);
            Game.ZoomOut();
        }

        double Pow2(double x)
        {
            return x * x;
        }

        /// <summary>
        /// Squared distance avoids a square root; the snap threshold is squared to match.
        /// </summary>
        private double GetDistanceSquared(LabelPlaceData answer, LabelTileData pin)
        {
            return Pow2(answer.X - pin.X) + Pow2(answer.Y - pin.Y);
        }

        public override Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Core.View.ThemeCapabilities { TileDraggable = true };
        }
    }
}

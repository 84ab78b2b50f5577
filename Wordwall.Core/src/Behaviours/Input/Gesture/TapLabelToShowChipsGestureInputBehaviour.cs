/*
 * Handles tap gestures in a labelling game. Tapping the image zooms into the tapped point, and
 * tapping a label, its pin or its drop-down place reveals that label. Tapping anything else, or
 * tapping the revealed label again, zooms back out. Revealing obscures every other tile and spoke,
 * moves each player's chip to where that player answered, and stores the label in the shared
 * selection tracker, which is how the next tap knows to zoom out. The constructor used decides the
 * mode: matched results with a poll tracker, where revealing also stops the poll, or pin-point
 * label results, where hidden pins go back onto their partners; zooming out moves a chip right
 * only when that player's answer count equals the number of label tiles.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    class TapLabelToShowChipsGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        //shared objects
        private readonly LabelResults labelResults;        
        /// <summary>
        /// Set only by the matched-results constructor, together with inProgress. The other
        /// constructor leaves both null and sets labelResults instead, and every branch below tests
        /// which of the two is non-null.
        /// </summary>
        private readonly MatchedResults matchedResults;
        /// <summary>
        /// Holds the currently revealed label tile, or null when zoomed out. A tap on the object it
        /// holds fails the reveal test and takes the zoom-out branch.
        /// </summary>
        private readonly ObjectTracker selectedObject;

        private readonly InProgressTracker inProgress;

        //constructors
        public TapLabelToShowChipsGestureInputBehaviour(MatchedResults results, ObjectTracker selectedObject, InProgressTracker inProgress)
        {
            this.matchedResults = results;
            this.selectedObject = selectedObject;
            this.inProgress = inProgress;
        }

        public TapLabelToShowChipsGestureInputBehaviour(LabelResults results, ObjectTracker selectedObject)
        {
            this.labelResults = results;
            this.selectedObject = selectedObject;
        }

        //read only properties
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        //interface methods
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap)
            {
                //zoom into image
                if (obj is LabelImageData && gesture.CenterX != null && gesture.CenterY != null)
                {
                    // The null checks above ensure both nullable centre coordinates have values
                    // for these casts. Returning here skips both the reveal and the zoom-out
                    // steps.
                    Game.ZoomToArea(obj, (double)gesture.CenterX, (double)gesture.CenterY);
                    return;
                }

                //tap answer in drop down
                else if (obj is LabelPlaceData)
                {
                    LabelPlaceData place = (LabelPlaceData)obj;
                    // Maps a drop-down place to the Label tile whose CorrectAnswer is that place.
                    // If no tile matches, obj stays a place and falls through to the zoom-out
                    // branch. The foreach casts every tile to LabelTileData, so the tile list must
                    // hold only label tiles.
                    foreach (LabelTileData tile in Game.ViewModel.Tiles)
                    {
                        if (tile.Type == LabelTileEnum.Label && tile.CorrectAnswer == place)
                        {
                            obj = tile;
                            break;
                        }
                    }
                }

                //reveal an answer / chips
                if (obj is LabelTileData && obj != selectedObject.Object)
                {
                    LabelTileData tile = (LabelTileData)obj;
                    // A tapped pin reveals its partner label, so the rest of the reveal works on
                    // the label tile whether the label or its pin was tapped.
                    if (tile.Type == LabelTileEnum.Pin)
                    {
                        tile = tile.Partner;
                    }

                    //set results...
                    if (matchedResults != null)
                    {
                        // In matched mode the tapped label's results are refreshed and the tile
                        // redrawn before any chip moves.
                        ResponseHelper.UpdateTileResults(matchedResults, tile);
                        Game.InvokeObjectEventUpdate(tile);
                    }

                    //chips...
                    foreach (Player player in Game.Register.Players)
                    {
                        if (labelResults != null)
                        {
                            // Label mode: the chip goes to the player's pin coordinates on the
                            // first image. If that player placed no pin for this label, the chip
                            // goes to the left side instead.
                            PinPoint pin = labelResults.GetAnswer(player, tile);
                            if (pin != null)
                            {
                                Game.InvokeChipEventMove(player, Game.ViewModel.Images[0], pin.X, pin.Y);
                            }
                            else
                            {
                                Game.InvokeChipEventMoveLeft(player);
                            }
                        }

                        if (matchedResults != null)
                        {
                            int? answer = matchedResults.GetAnswer(player, tile);
                            if (answer != null)
                            {
                                // Matched mode: the stored answer is matched against the Index of
                                // ChipArea places. For example, answer 2 sends the chip to the
                                // ChipArea place with Index 2. Find casts every place to
                                // LabelPlaceData, and it returns null when no ChipArea has that
                                // index.
                                LabelPlaceData status = (LabelPlaceData)Game.ViewModel.Places.Find(p => ((LabelPlaceData)p).Type == LabelPlaceEnum.ChipArea && ((LabelPlaceData)p).Index == answer);
                                Game.InvokeChipEventMove(player, status);
                            }
                            else
                            {
                                Game.InvokeChipEventMoveLeft(player);
                            }                            
                        } 
                    }
                    
                    //place labels and text
                    LabelPlaceData mainPlace = (LabelPlaceData)Game.ViewModel.Places.Find(p => ((LabelPlaceData)p).Type == LabelPlaceEnum.MainArea);
                    // Only the revealed label and its pin stay visible. A tile is unobscured when
                    // it is the label itself or its Partner is the label; for example, label L and
                    // pin P with P.Partner == L both stay visible.
                    foreach (LabelTileData t in Game.ViewModel.Tiles)
                    {
                        t.IsObscured = t != tile && t.Partner != tile;
                        Game.InvokeObjectEventUpdate(t);
                        
                        if (t.Type == LabelTileEnum.Pin)
                        {
                            if (t.IsObscured)
                            {
                                if (matchedResults == null)
                                {
                                    // In label mode an obscured pin is moved back to its partner
                                    // label's location. In matched mode obscured pins stay where
                                    // they are.
                                    t.Location = t.Partner.Location;
                                }
                            }
                            else
                            {
                                // The revealed pin is placed at its correct answer's coordinates,
                                // inside the MainArea place found before the loop.
                                t.X = t.CorrectAnswer.X;
                                t.Y = t.CorrectAnswer.Y;
                                t.Location = mainPlace;
                            }
                        }
                    }

                    //arrange text space for pins
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);

                    //spokes...
                    foreach (SpokeData spoke in Game.ViewModel.Spokes)
                    {
                        // A spoke stays visible only if its start or its end is the revealed
                        // label.
                        spoke.IsObscured = spoke.StartObject != tile && spoke.EndObject != tile;
                        Game.InvokeObjectEventUpdate(spoke);
                    }                   

                    // Stored after the display changes. The next tap on this same label fails the
                    // obj != selectedObject.Object test and zooms out.
                    selectedObject.Object = tile;

                    //stop the poll
                    if (inProgress != null)
                    {
                        // Only the matched-results constructor supplies inProgress, so only that
                        // mode stops the poll here. The first reveal ends it, shows a permanent
                        // message and reports the game as stopped.
                        inProgress.IsInProgress = false;
                        Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                        Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped, null);
                    }
                }

                //zoom out
                else
                {
                    // Clearing the selection first means the next tap on any label reveals it
                    // again.
                    selectedObject.Object = null;
                    Game.ZoomOut();
                    foreach (LabelTileData t in Game.ViewModel.Tiles)
                    {
                        t.IsObscured = false;
                        Game.InvokeObjectEventUpdate(t);

                        if (t.Type == LabelTileEnum.Pin)
                        {
                            // Same rule as in the reveal: only label mode moves pins back onto
                            // their partner labels.
                            if (matchedResults == null)
                            {
                                t.Location = t.Partner.Location;
                            }
                        }
                    }

                    foreach (SpokeData spoke in Game.ViewModel.Spokes)
                    {
                        spoke.IsObscured = false;
                        Game.InvokeObjectEventUpdate(spoke);
                    }

                    Game.InvokePanelEventArrange(AnimationEnum.Animated);                    

                    //results
                    int total = Game.ViewModel.Tiles.FindAll(t => ((LabelTileData)t).Type == LabelTileEnum.Label).Count;
                    // total, computed just above, counts Label tiles only, not pins. With 5
                    // labels, a player whose sum is 5 moves right and one whose sum is 4 moves
                    // left.
                    foreach (Player player in Game.Register.Players)
                    {
                        int sum = 0;

                        if (labelResults != null)
                        {
                            sum = labelResults.GetSum(player);
                        }

                        if (matchedResults != null)
                        {
                            // Each constructor sets only one of the two results objects, so only
                            // one of these sums applies to a player.
                            sum = matchedResults.GetSum(player);
                        }

                        if (sum == total)
                        {
                            Game.InvokeChipEventMoveRight(player);
                        }
                        else
                        {
                            Game.InvokeChipEventMoveLeft(player);
                        }
                    }
                }
            }
        }

        public string Instruction
        {
            get
            {
                // Returns a pipe-separated pair of instructions. Matched mode is checked first,
                // and an empty string is returned when neither results object was supplied.
                if (matchedResults != null)
                {
                    return Resources.ControlTapLabelToRevealAnswers + "|" + Resources.ControlTapAreaToZoom;
                }
                if (labelResults != null)
                {
                    return Resources.ControlTapLabelToShowChips + "|" + Resources.ControlTapAreaToZoom;
                }

                return string.Empty;
            }
        }
    }
}

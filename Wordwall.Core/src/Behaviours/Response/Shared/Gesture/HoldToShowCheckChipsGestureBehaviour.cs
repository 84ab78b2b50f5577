/*
 * Lets the presenter hold on a check item to show only that item's results, then tap or hold again
 * to return to the full view. A hold on a check label or place is mapped to the check with the
 * same Position. That check is stored in the shared tracker, the chips are redistributed through
 * ResponseHelper with the tracker, and everything except the check and its label is obscured. A
 * hold on the already tracked object, or any tap, clears the tracker, redistributes the chips
 * again and unobscures everything.
 */
using System;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Check;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    class HoldToShowCheckChipsGestureBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        //shared objects
        private readonly ObjectTracker tracker;
        private readonly CheckResults results;

        //constructors
        public HoldToShowCheckChipsGestureBehaviour(CheckResults results, ObjectTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        //interface methods
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            //hold to show specific results
            if (gesture.Type == GestureEnum.Hold && obj != tracker.Object)
            {
                if (obj is CheckLabelData)
                {
                    CheckLabelData label = (CheckLabelData)obj;
                    // Labels and places are resolved to their check by Position. Find returns null
                    // when no check matches, which skips the selection block and falls through to
                    // the release step.
                    obj = Game.ViewModel.Checks.Find(c => ((CheckCheckData)c).Position == label.Position);
                }

                if (obj is CheckPlaceData)
                {
                    CheckPlaceData place = (CheckPlaceData)obj;
                    obj = Game.ViewModel.Checks.Find(c => ((CheckCheckData)c).Position == place.Position);
                }
                if (obj is CheckCheckData)
                {
                    // The tracker is set before the chip move so the helper is handed the new
                    // selection. The return stops the release block below from clearing it
                    // straight away.
                    tracker.Object = obj;
                    ResponseHelper.MoveChipsLeftOrRight(Game, results, tracker);
                    Game.ObscureAllExcept((CheckCheckData)obj);
                    LabelData label = Game.ViewModel.Labels.Find(c => ((CheckLabelData)c).Position == ((CheckCheckData)obj).Position);
                    Game.ObscureAllExcept(label);
                    return;
                }
            }

            //release to unshow results
            if (gesture.Type == GestureEnum.Tap || gesture.Type == GestureEnum.Hold)
            {
                // Reached by a tap, by a hold on the tracked object itself, or by a hold that
                // resolved to no check. Nothing happens when nothing is tracked.
                if (tracker.Object != null)
                {
                    tracker.Object = null;
                    ResponseHelper.MoveChipsLeftOrRight(Game, results, tracker);
                    Game.UnobscureAll();
                }
            }
        }

        //read only properties
        public string Instruction
        {
            get { return "hold to show specific results"; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }
    }
}

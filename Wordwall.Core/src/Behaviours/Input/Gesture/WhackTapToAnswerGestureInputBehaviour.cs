/*
 * Handles taps on true-or-false whack tiles. A visible tile that has not yet been whacked is
 * whacked, and the result is scored through the shared WhackGameTracker with a sound and a
 * progress message. The tracker also gates input: nothing happens while it reports
 * IsCurrentlyDisabled.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class WhackTapToAnswerGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly WhackGameTracker gameTracker;

        public WhackTapToAnswerGestureInputBehaviour(WhackGameTracker gameTracker)
        {
            this.gameTracker = gameTracker;
        }
        
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Null objects and highlight gestures are dropped before the cast, which expects every
            // other tapped object to be a BooleanWhackTileData.
            if (gameTracker.IsCurrentlyDisabled || obj == null || gesture.Type == GestureEnum.HighlightOn || gesture.Type == GestureEnum.HighlightOff)
                return;
            BooleanWhackTileData tile = (BooleanWhackTileData)obj;
            if (tile.IsVisible && !tile.IsWhacked)
            {
                // Whack returns whether the tap was the right answer. The message then shows the
                // tile's text with tags stripped and its TrueOrFalse value in lower case.
                bool ok = tile.Whack();
                Game.InvokeObjectEventUpdate(tile);
                string text = tile.PrimaryText.StripTags();
                string answer = tile.TrueOrFalse.ToLower();
                if (ok)
                {
                    Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);
                    gameTracker.CorrectAnswerGiven();
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameBooleanWhackCorrect,text,answer), DisplayProgressEnum.HighPriorityTemporary);
                }
                else 
                {
                    Game.InvokeObjectEventSound(SoundEnum.ChipFail, null);
                    gameTracker.IncorrectAnswerGiven();
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameBooleanWhackIncorrect,text,answer), DisplayProgressEnum.HighPriorityTemporary);
                }
                // The tile is buzzed and updated again after scoring, whichever way the answer
                // went.
                Game.InvokeObjectEventTileBuzz(tile);
                Game.InvokeObjectEventUpdate(tile);
            }
        }

        public string Instruction
        {
            get
            {
                return "Tap to answer";
            }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Normal; }
        }
    }
}

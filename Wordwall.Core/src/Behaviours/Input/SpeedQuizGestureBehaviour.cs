/*
 * Handles the answer tap or flick in a timed quiz. A tap or flick on a quiz tile stops the game
 * timer and sets IsToolRunning. It plays a correct or wrong sound, flips the tile, and adds to the
 * score when the answer is correct. A delayed callback then moves to the next page, reports
 * success after the last page, or reports failure for a wrong answer. IsToolRunning stays set from
 * the answer until that callback clears it.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    using Wordwall.Core.Behaviours.Helpers;
    using Wordwall.Core.Sound;
    using Wordwall.Core.Threading;
    using Wordwall.Core.View;
    using ObjectDatas;
    using ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using Resources = Wordwall.Localization.Resources;

    internal class SpeedQuizGestureBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        #region IInputBehaviour Members

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        #endregion

        #region IGestureInputBehaviour Members

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type.Equals(GestureEnum.Tap) || GestureHelper.IsGestureFlick(gesture))
            {
                var quizTile = obj as QuizTileData;
                if (quizTile == null)
                    return;

                Game.StopTimer();
                // IsToolRunning stays true until the delayed callback below has handled the
                // outcome. Each branch there clears it before moving on.
                Game.IsToolRunning = true;

                // IsCorrect is nullable. Only true plays the major sound; both false and null play
                // the fail sound. The buzz below fires only for an explicit false.
                Game.InvokeObjectEventSound(quizTile.IsCorrect == true ? SoundEnum.ChipMajor : SoundEnum.ChipFail, obj);
                if (quizTile.IsCorrect == false)
                {
                    Game.InvokeObjectEventTileBuzz(quizTile);
                }

                obj.AsTile.FaceShown = obj.AsTile.FaceShown == FaceEnum.Front ? FaceEnum.Back : FaceEnum.Front;
                Game.InvokeObjectEventUpdate(obj.AsTile);

                if (quizTile.IsCorrect == true)
                {
                    Game.IncreaseScore();
                }

                // The outcome is applied only in this delayed callback, after the flipped tile has
                // been shown.
                var timer = new ThreadManager(3000, 1);
                timer.Execute += (s, e) =>
                {
                    if (quizTile.IsCorrect == true)
                    {
                        // Example with PageCount 5: at PageIndex 3 the quiz moves to page 4. At
                        // PageIndex 4, the last page, the game succeeds instead.
                        if (Game.PageIndex< Game.PageCount - 1)
                        {
                            Game.PageIndex++;
                            Game.InvokePanelEventPage(Game.PageIndex, false);
                            Game.IsToolRunning = false;                            
                        }
                        else
                        {
                            Game.IsToolRunning = false;
                            Game.OnGameSuccess();
                        }
                    }
                    else
                    {
                        // A null IsCorrect also reaches this branch, so it ends the game as a
                        // failure, the same as a wrong answer.
                        Game.IsToolRunning = false;
                        Game.OnGameFail();
                    }
                };
                timer.Start();
                
            }
        }

        public string Instruction
        {
            get { return Resources.ControlTapToFlip; }
        }
        #endregion
    }
}

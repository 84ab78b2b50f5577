/*
 * Runs a higher-or-lower round loop once the intro completes. After a delay it shows a corner menu
 * asking whether the next face-down tile ranks higher or lower. The chosen button leads to
 * CompareNextTileToCurrent, which reveals that tile and compares ranks. A correct guess either
 * loops back to OfferChoiceAfterDelay or, when no tile backs remain, ends in success; a wrong
 * guess ends in failure. Progress depends on Game.ViewModel.Tiles: the last front-facing tile is
 * the current one and the first back-facing tile is the next.
 */
using System.Collections.Generic;
using System.Threading;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    internal class HigherOrLowerEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        public void StartEngine()
        {
            OfferChoiceAfterDelay();
        }

        public void StopEngine()
        {
            // Nothing to clean up here.
        }

        /// <summary>
        /// Tells the game to start this engine only after the intro has completed, not straight
        /// away.
        /// </summary>
        public EngineStartEnum StartingCondition
        {
            get
            {
                return EngineStartEnum.OnIntroComplete;
            }
        }

        /// <summary>
        /// Entered from StartEngine and again after every correct guess, so each round begins here
        /// and the menu never appears before the delay runs out.
        /// </summary>
        private void OfferChoiceAfterDelay()
        {
            //As this takes place after a tile flip, the delay allows the tile flip to finish.
            var thread = new ThreadManager(4000);
            // OfferChoice runs from the ThreadManager callback, not on the thread that called this
            // method.
            thread.Execute += delegate
            {
                OfferChoice();
            };
            thread.Start();
        }

        private void OfferChoice()
        {
            // The order here is the order the commands are given to the menu: the two guesses
            // first, then restart and exit.
            var menuCommands = new List<IMenuCommand>();
            menuCommands.Add(new MenuCommand(Resources.GameHigherOrLowerHigher, () => HigherPressed()));
            menuCommands.Add(new MenuCommand(Resources.GameHigherOrLowerLower, () => LowerPressed()));
            // The parameterless command separates the two guess options from the restart and exit
            // options.
            menuCommands.Add(new MenuCommand());
			menuCommands.Add(new MenuCommand(Resources.GameMenuRestart, () => Game.Restart()));
            menuCommands.Add(new MenuCommand(Resources.GameMenuExit, () => Game.InvokeGameEventConfirmExit()));
            
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCorner, Resources.GameHigherOrLowerPredictNext, menuCommands);
        }

        /// <summary>
        /// Records which prediction the player made, so the comparison can be checked against it
        /// after the reveal.
        /// </summary>
        private enum ButtonEnum
        {
            Higher,
            Lower,
        }

        private void HigherPressed()
        {
            // The prediction text is shown before CompareNextTileToCurrent blocks on its sleeps.
            Game.InvokeGameEventDisplayProgress(Resources.GameHigherOrLowerPredictedHigher, DisplayProgressEnum.HighPriorityPermanent);
            CompareNextTileToCurrent(ButtonEnum.Higher);
        }

        private void LowerPressed()
        {
            Game.InvokeGameEventDisplayProgress(Resources.GameHigherOrLowerPredictedLower, DisplayProgressEnum.HighPriorityPermanent);
            CompareNextTileToCurrent(ButtonEnum.Lower);
        }

        /// <summary>
        /// Blocks its thread for about three seconds in total across the pauses below, so that the
        /// zoom and flip are seen one after another.
        /// </summary>
        private void CompareNextTileToCurrent(ButtonEnum buttonPressed)
        {
            Thread.Sleep(1000);

            //Get hold of the tile currently shown.
            HigherOrLowerTileData tileShowing = (HigherOrLowerTileData)Game.ViewModel.Tiles.FindLast(t => t.FaceShown == FaceEnum.Front);

            //Get hold of the next tile to be shown.
            HigherOrLowerTileData tileNext = (HigherOrLowerTileData)Game.ViewModel.Tiles.Find(t => t.FaceShown == FaceEnum.Back);

            //Be sure to center the next tile on-screen.
            Game.ZoomToObject(tileNext, null);
            Thread.Sleep(2000);

            // Both tiles must be found before this call, because flipping sets FaceShown to Front.
            // The revealed tile then becomes the current tile for the next round's FindLast.
            Flip(tileNext);

            string textNext = tileNext.PrimaryText.StripTags();
            string textShowing = tileShowing.PrimaryText.StripTags();


            // Uses a strict comparison, so equal ranks count as lower. For example, ranks 3 and 3
            // give false, and a Lower prediction is then judged correct.
            bool result = tileNext.Rank > tileShowing.Rank;

            // The same Boolean also chooses the message, so the text always agrees with the
            // judgement made below.
            string message = string.Format(result ? Resources.GameHigherOrLowerIsHigherThan : Resources.GameHigherOrLowerIsLowerThan, textNext, textShowing);
            Game.InvokeGameEventDisplayProgress(message, DisplayProgressEnum.HighPriorityTemporary);

            // The guess is correct when the comparison result matches the button: true with
            // Higher, false with Lower.
            if ((result && buttonPressed == ButtonEnum.Higher) || (!result && buttonPressed == ButtonEnum.Lower))
            {
                // Checked after the flip, so revealing the final face-down tile with a correct
                // guess ends the game in success.
                if (Game.IsAnyTileBackShowing)
                {
                    Game.InvokeObjectEventSound(SoundEnum.ChipMajor);
                    OfferChoiceAfterDelay();
                }
                else
                {
                    SuccessfulGameOver();
                }
            }
            else
            {
                // The wrongly predicted tile is buzzed before the failure sound and menu.
                Game.InvokeObjectEventTileBuzz(tileNext);
                UnsuccessfulGameOver();
            }
        }

        /// <summary>
        /// Plays the success sound and waits before showing the central menu, which offers only
        /// restart and exit.
        /// </summary>
        private void SuccessfulGameOver()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful);
            Thread.Sleep(2000);

            var menuCommands = new List<IMenuCommand>();
            menuCommands.Add(new MenuCommand(Resources.GameMenuRestart, () => Game.Restart()));
            menuCommands.Add(new MenuCommand(Resources.GameMenuExit, () => Game.InvokeGameEventConfirmExit()));

            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameCompleted, menuCommands);
        }

        /// <summary>
        /// Mirrors SuccessfulGameOver but uses the failure sound and the game-over title.
        /// </summary>
        private void UnsuccessfulGameOver()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful);
            Thread.Sleep(2000);

            var menuCommands = new List<IMenuCommand>();
            menuCommands.Add(new MenuCommand(Resources.GameMenuRestart, () => Game.Restart()));
            menuCommands.Add(new MenuCommand(Resources.GameMenuExit, () => Game.InvokeGameEventConfirmExit()));

            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameOver, menuCommands);
        }

        /// <summary>
        /// Sets FaceShown before raising the update event, so the update shows the front face. The
        /// adorner is also removed first.
        /// </summary>
        private void Flip(HigherOrLowerTileData tile)
        {
            Game.InvokeObjectEventSound(SoundEnum.TileFlip, tile);
            tile.FaceShown = FaceEnum.Front;
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventUpdate(tile);
        }
    }
}

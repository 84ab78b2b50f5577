/*
 * Runs a typed-answer quiz for two kinds of player: webgame players, whose client sends a tile
 * index with an answer already marked right or wrong, and wordpad players, whose typed text is
 * checked here against the tile's secondary text. Both paths record the outcome in the shared
 * AnswerResults, refresh the tile's counts through IncrementTileCorrectCount, log the answer and
 * then run the per-player end test before the whole-game end test. Six game options set how many
 * correct answers hide a tile and what limits put out a player or end the game, and a value of 0
 * turns a limit off. Wordpad players are moved to a correct or incorrect zone after each answer,
 * and lastTileZone holds the tile zone so the Next command can send them back.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Wordpad2;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class JoypadAnswerPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        /// <summary>
        /// Per-player and per-tile tallies of correct and incorrect answers, the current leader and
        /// the number of players out; every answer path reads and writes it.
        /// </summary>
        private readonly AnswerResults results;
        private readonly ITextAnswerSubmitInterface log;
        /// <summary>
        /// Per-player, per-tile answer status, used only on the wordpad path to refuse repeat
        /// answers and to tell when a player is locked out of every tile.
        /// </summary>
        private readonly WordpadAnswerGameMap gameMap;

        // gameOptions
        private readonly SpinGameOption tileLimit = new SpinGameOption(Xml.TileLimitProperty, 3, Resources.OptionCorrectAnswersToFlip, 0, 99, Resources.OptionUnlimited);
        /// <summary>
        /// A player is out on reaching this many correct answers; the default 0 sets no limit,
        /// shown as all.
        /// </summary>
        private readonly SpinGameOption correctLimit = new SpinGameOption(Xml.CorrectLimitProperty, 0, Resources.OptionCorrectAnswersToGameOver, 0, 99, Resources.OptionAll);
        /// <summary>
        /// A player is out on reaching this many incorrect answers; 0 sets no limit.
        /// </summary>
        private readonly SpinGameOption incorrectLimit = new SpinGameOption(Xml.IncorrectLimitProperty, 0, Resources.OptionIncorrectAnswersToGameOver, 0, 99, Resources.OptionUnlimited);
        /// <summary>
        /// The game ends once this many players are out, default 15; with 0 only the every-player
        /// test applies. For example, with 20 players registered, the 15th player out ends the
        /// game.
        /// </summary>
        private readonly SpinGameOption gameOverLimit = new SpinGameOption(Xml.GameOverLimitProperty, 15, Resources.OptionGameOverLimit, 0, 99, Resources.OptionAll);
        /// <summary>
        /// When on, a wrong answer marks the tile Incorrect for that player so it is not Ready for
        /// them again.
        /// </summary>
        private readonly CheckGameOption isLockedOut = new CheckGameOption(Xml.LockOutProperty, true, Resources.OptionBlockRepeatAttempts);
        /// <summary>
        /// Off by default, so both texts are lowered before they are compared.
        /// </summary>
        private readonly CheckGameOption isCaseSensitive = new CheckGameOption(Xml.CaseSensitiveProperty, false, Resources.OptionCaseSensitive);

        /// <summary>
        /// Tile zone each wordpad player last answered from, written on every scored answer and
        /// read by OnWordpadCommandNext to return the player to it.
        /// </summary>
        private readonly Dictionary<Player, Zone> lastTileZone = new Dictionary<Player, Zone>();

        public JoypadAnswerPlayerSubmitBehaviour(AnswerResults results, ITextAnswerSubmitInterface log, WordpadAnswerGameMap gameMap)
        {
            this.results = results;
            this.log = log;
            this.gameMap = gameMap;
        }

        // Webgame Interface
        public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
                return;

            // A choice of -1 means the player has left: they are marked out and counted, unless
            // already out, and the whole game is then tested for its end.
            if (choice == -1)
            {
                if (results.GetGameOver(player) == false)
                    results.GameOverCount++;
                results.SetGameOver(player, true);
                Game.InvokeChipEventMoveOff(player);
                TestGameOver();
            }
            else if (choice >= 0 && choice < Game.ViewModel.Tiles.Count)
                Game.InvokeChipEventMove(player, Game.ViewModel.Tiles[choice]);
        }

        // Webgame Interface
        public override void OnWebgameCommandSubmitAnswer(int choice, string answer, bool isCorrect, int? page, int playerId)
        {
            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
                return;

            // An index outside the tile list is dropped before any tally changes.
            if (choice < 0 || choice >= Game.ViewModel.Tiles.Count)
                return;

            TileData tile = Game.ViewModel.Tiles[choice];
            if (isCorrect)
            {
                // The leader is read before SetCorrect so the comparison below can tell whether
                // this answer changed who leads.
                Player priorLead = results.InTheLead;
                results.SetCorrect(player, tile);
                IncrementTileCorrectCount(tile);
                bool isNewHighScorer = false;
                bool wasHighScoreTransferred = priorLead != results.InTheLead;
                bool isHighScoreTransferrable = results.InTheLead == player;
                // The lead message is shown both when the lead moved and when this player already
                // led and scored again, so the shown score keeps up. Example: A leads with 3 and
                // answers correctly, reaching 4; the lead did not move, but A still leads, so the
                // message shows 4.
                if (wasHighScoreTransferred || isHighScoreTransferrable)
                {
                    if (wasHighScoreTransferred)
                    {
                        // Status commands go out only when the lead moved: the new leader gets
                        // InTheLead, and the former leader gets LostTheLead only when it is a
                        // webgame player, so a null or wordpad former leader gets nothing.
                        Game.InvokeWebgameCommandGameStatus(GameStatusEnum.InTheLead, player);
                        if (priorLead is WebgamePlayer)
                            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.LostTheLead, (WebgamePlayer)priorLead);
                    }
                    isNewHighScorer = true;
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GamePlayerInTheLead, PlayerHelper.GetFullName(player), results.HighScore), DisplayProgressEnum.HighPriorityPermanent);
                }
                log.SubmitTextAnswer(player, answer, tile, MarkedAsEnum.Correct);
                Game.InvokeChipEventAnimate(player, isNewHighScorer ? ChipAnimateEnum.SmallReward : ChipAnimateEnum.BigReward);
            }
            else
            {
                results.SetIncorrect(player, tile);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.Penalty);
                log.SubmitTextAnswer(player, answer, tile, MarkedAsEnum.Incorrect);
                // The tile label shows both counts, so it is refreshed on wrong answers too.
                IncrementTileCorrectCount(tile);
            }
            // The player test runs first, so a player put out by this answer is already in
            // GameOverCount when the game test reads it.
            this.TestGameOver(player);
            this.TestGameOver();
        }

        /// <summary>
        /// Puts a webgame player out at the correct or incorrect limit, skipping any limit of 0;
        /// players already out are skipped so GameOverCount rises once per player. Example:
        /// correctLimit 5 and incorrectLimit 0 put the player out on their 5th correct answer, and
        /// wrong answers never do.
        /// </summary>
        private void TestGameOver(WebgamePlayer player)
        {
            if (results.GetGameOver(player) == false)
            {
                int clear = results.GetCorrect(player);
                int miscopy = results.GetIncorrect(player);
                bool tooClear = (clear >= correctLimit.Value && correctLimit.Value != 0) || (miscopy >= incorrectLimit.Value && incorrectLimit.Value != 0);
                if (tooClear)
                {
                    results.SetGameOver(player, true);
                    results.GameOverCount++;
                    Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Success, player);
                    Game.InvokeChipEventMoveOff(player);
                }
            }
        }

        private bool TestGameOver()
        {
            // Ends the game when every registered player is out, or when the out count reaches a
            // non-zero gameOverLimit, and returns true only then.
            if (results.GameOverCount >= Game.Register.Players.Count || (results.GameOverCount >= gameOverLimit.Value && gameOverLimit.Value != 0))
            {
                Game.OnGameSuccess();
                return true;
            }
            return false;
        }

        private void IncrementTileCorrectCount(TileData tile)
        {
            // The caller has already recorded the answer, so both counts include it.
            int correctCount = results.GetCorrect(tile);
            int incorrectCount = results.GetIncorrect(tile);
            // The test is equality, not at-least, so the obscure status is sent once, on the
            // answer that brings the count to the limit. A limit of 0 means unlimited, so tiles
            // stay shown.
            if (correctCount == tileLimit.Value && tileLimit.Value != 0)
            {
                tile.IsObscured = true;
                Game.InvokeWebgameCommandGameObjectStatus(((IPositionTileData)tile).Position, ObjectStatusEnum.Obscure);
            }
            tile.SecondaryGlyph = tile.PrimaryGlyph = GlyphEnum.CorrectAndIncorrect;
            // Both faces show "correct|incorrect"; for example, 2 correct and 1 incorrect give
            // "2|1".
            tile.SecondaryBottomText = tile.PrimaryBottomText = string.Format("{0}|{1}", correctCount, incorrectCount);
            Game.InvokeObjectEventUpdate(tile);
        }

        // IBehaviour Interface
        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { tileLimit, correctLimit, incorrectLimit, gameOverLimit, isLockedOut, isCaseSensitive };
        }

        // PlayerOffline Interface
        public override void OnWordpadCommandNext(WordpadPlayer player)
        {
            // Players still in the lobby are ignored.
            if (player.CurrentZone.IsLobby)
                return;

            // Both tests run, so the player who goes out last also ends the game.
            bool gameOver = TestGameOver(player) | TestGameOver();
            if (!gameOver)
            {
                // Players still in play return to the tile zone saved by their last scored answer
                // in OnPlayerCommandSubmitText.
                player.CurrentZone = lastTileZone[player];
                Game.InvokePlayerEventUpdate(player);
            }
        }

        // PlayerOffline Interface
        public override void OnPlayerCommandNavigate(WordpadPlayer player, NavigateEnum direction)
        {
            // A direction not listed leaves 0, which is passed to GetLinkedZone as it is.
            ZoneLinkEnum linkEnum = 0;
            switch (direction)
            {
                case NavigateEnum.Down:
                    linkEnum = ZoneLinkEnum.Down;
                    break;
                case NavigateEnum.Up:
                    linkEnum = ZoneLinkEnum.Up;
                    break;
                case NavigateEnum.Left:
                    linkEnum = ZoneLinkEnum.Left;
                    break;
                case NavigateEnum.Right:
                    linkEnum = ZoneLinkEnum.Right;
                    break;
            }
            Zone targetZone = player.CurrentZone.GetLinkedZone(linkEnum);
            // With no link, or a link back to the same zone, the player stays put, but the update
            // below is still sent.
            if (targetZone != null && targetZone != player.CurrentZone)
            {
                player.CurrentZone = targetZone;
                Game.InvokeChipEventMove(player, targetZone.Data as TileData);
            }
            Game.InvokePlayerEventUpdate(player);
        }

        // PlayerOffline Interface
        public override void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex)
        {
            if (player.CurrentZone.IsLobby)
                return;

            // Zones whose data is not a tile, and blank text, only refresh the player.
            TileData currentTile = player.CurrentZone.Data as TileData;
            if (currentTile == null || string.IsNullOrWhiteSpace(textContent))
            {
                Game.InvokePlayerEventUpdate(player);
                return;
            }

            // Tile already answered by this player
            if (gameMap.GetStatus(player, currentTile) != AnswerStatusEnum.Ready)
            {
                // Instead of scoring, both end tests run, so a player who has no Ready tile left
                // can still be put out.
                TestGameOver(player);
                TestGameOver();
                return;
            }

            bool isCorrect = IsAnswerCorrect(currentTile, textContent);
            if (isCorrect)
            {
                // Marking the tile Correct makes any later answer to it by this player fail the
                // Ready check above.
                gameMap.SetStatus(AnswerStatusEnum.Correct, player, currentTile);
                // ClearIncorrect is called only under lockout, the only mode in which this class
                // sets Incorrect marks.
                if (isLockedOut.Value)
                    gameMap.ClearIncorrect(player);

                Player priorLead = results.InTheLead;
                results.SetCorrect(player, currentTile);
                IncrementTileCorrectCount(currentTile);
                bool isNewHighScorer = false;
                // Unlike the webgame path, the lead message here is shown only when the leader
                // changed.
                if (priorLead != results.InTheLead)
                {
                    isNewHighScorer = true;
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GamePlayerInTheLead, PlayerHelper.GetFullName(player), results.HighScore), DisplayProgressEnum.HighPriorityPermanent);
                }
                log.SubmitTextAnswer(player, textContent, currentTile, MarkedAsEnum.Correct);
                Game.InvokeChipEventAnimate(player, isNewHighScorer ? ChipAnimateEnum.SmallReward : ChipAnimateEnum.BigReward);
                // The tile zone is saved before the player is moved to the result zone, so Next
                // can send them back.
                this.lastTileZone[player] = player.CurrentZone;
                player.CurrentZone = Game.ZoneMap.Correct;
                Game.InvokePlayerEventUpdate(player);
            }
            else
            {
                // Without lockout the tile stays Ready, so the player may answer it again.
                if (isLockedOut.Value)
                    gameMap.SetStatus(AnswerStatusEnum.Incorrect, player, currentTile);
                results.SetIncorrect(player, currentTile);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.Penalty);
                log.SubmitTextAnswer(player, textContent, currentTile, MarkedAsEnum.Incorrect);
                IncrementTileCorrectCount(currentTile);
                this.lastTileZone[player] = player.CurrentZone;
                player.CurrentZone = Game.ZoneMap.Incorrect;
                Game.InvokePlayerEventUpdate(player);
            }
        }

        /// <summary>
        /// A wordpad player is out when their correct count equals the tile count, when gameMap
        /// reports them locked out of the tiles, or at either non-zero limit. Returns true only
        /// when this call put them out. Example: with 10 tiles and no limits, the 10th correct
        /// answer puts the player out.
        /// </summary>
        private bool TestGameOver(WordpadPlayer player)
        {
            if (results.GetGameOver(player) == false)
            {
                int numberClear = results.GetCorrect(player);
                int numberMiscopied = results.GetIncorrect(player);
                int tileCount = Game.ViewModel.Tiles.Count;
                bool gameOver = numberClear == tileCount || gameMap.IsLockedOut(Game.ViewModel.Tiles, player) || (numberClear >= correctLimit.Value && correctLimit.Value != 0) || (numberMiscopied >= incorrectLimit.Value && incorrectLimit.Value != 0);
                if (gameOver)
                {
                    results.SetGameOver(player, true);
                    results.GameOverCount++;
                    Game.InvokePlayerEventUpdate(player);
                    Game.InvokeChipEventMoveOff(player);
                    return true;
                }
            }
            return false;
        }

        private bool IsAnswerCorrect(TileData tile, string text)
        {
            // A tile with blank secondary text can never be answered correctly.
            if (tile == null || string.IsNullOrWhiteSpace(tile.SecondaryText))
                return false;
            // Tags are stripped from the expected text only, then both sides are trimmed; with
            // case ignored, " paris " matches an expected "Paris".
            string correctText = tile.SecondaryText.StripTags().Trim();
            string testText = text.Trim();
            if (isCaseSensitive.Value == false)
            {
                // ToLower uses the current culture's casing rules.
                correctText = correctText.ToLower();
                testText = testText.ToLower();
            }
            return correctText == testText;
        }
    }
}

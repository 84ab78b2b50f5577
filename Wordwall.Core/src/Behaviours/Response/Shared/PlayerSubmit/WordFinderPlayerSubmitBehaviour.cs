using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Builders;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    /// <summary>
    /// A web pupil sends a word made from the letters. A word that uses letters not on the board,
    /// or that is not in the dictionary, scores nothing. A good word appears on the board as a
    /// solution tile (once, however many pupils find it) and scores its points for each pupil
    /// who finds it, the first time they do.
    /// </summary>
    class WordFinderPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly WordFinderWordTileDataBuilder tileBuilder;
        private readonly IKeystrokeValidator keystrokeValidator;
        private readonly DictionaryValidator dictionaryValidator;
        private readonly WordgameResults results;
        private readonly WordMakerLogBehaviour log;
        private readonly WordFinderTileMarker tileMarker;

        public WordFinderPlayerSubmitBehaviour(WordFinderWordTileDataBuilder tileBuilder, IKeystrokeValidator keystrokeValidator, DictionaryValidator dictionaryValidator, WordgameResults results, WordMakerLogBehaviour log, WordFinderTileMarker tileMarker)
        {
            this.tileBuilder = tileBuilder;
            this.keystrokeValidator = keystrokeValidator;
            this.dictionaryValidator = dictionaryValidator;
            this.results = results;
            this.log = log;
            this.tileMarker = tileMarker;
        }

        public override void OnWebgameCommandSubmitText(string content, int? page, int playerId)
        {
            if (Game.IsTimerExpired || content == null)
            {
                return;
            }
            var player = Game.Register.FindWebgamePlayer(playerId);
            var word = content.StripTags().Trim().ToUpper();
            if (player == null || word.Length == 0)
            {
                return;
            }
            if (!keystrokeValidator.IsStringValid(word) || !dictionaryValidator.IsWordValid(word))
            {
                log.SubmitWordMakerAnswer(player, word, 0);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.Penalty);
                return;
            }

            TileData solution = Game.ViewModel.Tiles.Find(t => t is WordFinderTileData && ((WordFinderTileData)t).Type == WordFinderEnum.Solution && t.PrimaryText == word);
            if (solution == null)
            {
                solution = tileBuilder.Create();
                solution.PrimaryText = word;
                Game.ViewModel.Tiles.Add(solution);
                Game.InvokeObjectEventTileCreate(solution);
                tileMarker.MarkTile((WordFinderTileData)solution);
            }
            else
            {
                var found = results.GetSelections(player);
                if (found != null && found.Contains(solution))
                {
                    // Finding the same word again scores nothing more.
                    return;
                }
            }

            int points = results.SetSelection(player, solution);
            log.SubmitWordMakerAnswer(player, word, points);
            Game.InvokeChipEventMove(player, solution);
            Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
            Game.InvokeObjectEventSound(SoundEnum.ChipAppear, player);
            ResponseHelper.DisplayPlayerSubmitted(Game, player);
        }
    }
}

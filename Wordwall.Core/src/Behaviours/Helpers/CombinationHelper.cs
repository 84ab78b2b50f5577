/*
 * Returns combination tiles to their decks face down and plays a timed shuffle animation.
 * CountDecks derives the deck count from the highest Deck number on the tiles. ReturnToDecks
 * handles every deck at once and ReturnToDeck handles a single one. Both reset each tile's
 * location, face and elimination flag, then start a ThreadManager. Its Execute handler highlights
 * a random tile and lifts the previously highlighted one to the top, and its Completed handler
 * renumbers OrderWithinDeck and clears IsShuffling. game.IsToolRunning is set true before the
 * shuffle starts and is set false only in Completed.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    static class CombinationHelper
    {

        /// <summary>
        /// Gives the highest Deck value plus one, so decks numbered 0, 1 and 3 count as 4, and with
        /// no tiles the -1 start yields 0. Every tile in the view model is cast to
        /// CombinationTileData.
        /// </summary>
        static int CountDecks(WordwallGame game)
        {
            int decks = -1;
            foreach (CombinationTileData tile in game.ViewModel.Tiles)
                if (tile.Deck > decks) decks = tile.Deck;
            return decks + 1;
        }
        public static void ReturnToDecks(WordwallGame game)
        {
            int numberOfDecks = CountDecks(game);
            List<TileData>[] tilesInDeck = new List<TileData>[numberOfDecks];
            for (int d = 0; d < numberOfDecks; d++)
                tilesInDeck[d] = game.ViewModel.Tiles.FindAll(t => ((CombinationTileData)t).Deck == d);
            // Nothing is reset or shuffled when there are no tiles or when deck 0 holds fewer than
            // two tiles.
            if (numberOfDecks == 0 || tilesInDeck[0].Count < 2) return;
            foreach (List<TileData> deck in tilesInDeck)
                foreach (CombinationTileData tile in deck)
                {
                    tile.Location = CombinationLocationEnum.InTheDeck;
                    tile.FaceShown = FaceEnum.Back;
                    tile.IsEliminated = false;
                    game.InvokeObjectEventUpdate(tile);
                }
            game.InvokeObjectEventSound(SoundEnum.GameShuffle, null); // Will reuse game shuffle
            game.InvokePanelEventArrange(AnimationEnum.Animated);
            game.IsToolRunning = true;
            Random random = new Random();
            ThreadManager shuffler = new ThreadManager(200, 20, ThreadProtectionEnum.Page);
            // Holds, for each deck, the tile highlighted on the previous Execute call, so it can
            // be un-highlighted and raised when a new tile is picked in that deck.
            CombinationTileData[] lastTile = new CombinationTileData[numberOfDecks];
            shuffler.Execute += (s, e) =>
            {
                for (int d = 0; d < numberOfDecks; d++)
                {
                    List<TileData> tiles = tilesInDeck[d];
                    int rnd = random.Next(tiles.Count);
                    CombinationTileData tile = (CombinationTileData)tiles[rnd];
                    tile.IsShuffling = true;
                    if (lastTile[d] != null)
                    {
                        lastTile[d].IsShuffling = false;
                        // The previously highlighted tile is raised in the view model and the view
                        // is told to bring it to front, so each pick ends up on top of its deck.
                        game.ViewModel.BringToTop(lastTile[d]);
                        game.InvokeObjectEventBringToFront(lastTile[d]);
                    }
                    lastTile[d] = tile;
                    game.InvokePanelEventArrange(AnimationEnum.Animated);
                }
            };
            shuffler.Completed += (s, e) =>
            {
                // Numbers tiles within each deck by their order in game.ViewModel.Tiles, so tiles
                // in decks 0, 1, 0 get OrderWithinDeck 0, 0 and 1. The deck count is recomputed
                // here rather than taken from numberOfDecks.
                int decks = CountDecks(game);
                int[] count = new int[ decks];
                foreach (CombinationTileData tile in game.ViewModel.Tiles)
                {
                    tile.OrderWithinDeck = count[tile.Deck]++;
                    tile.IsShuffling = false;
                }
                game.InvokePanelEventArrange(AnimationEnum.Animated);
                game.IsToolRunning = false;
            };
            shuffler.Start();
        }
        public static void ReturnToDeck(WordwallGame game, int deck)
        {
            List<TileData> tilesInDeck = game.ViewModel.Tiles.FindAll(t => ((CombinationTileData)t).Deck == deck);
            // A deck with fewer than two tiles is left untouched, with nothing reset or shuffled.
            if (tilesInDeck.Count < 2) return;
            foreach (CombinationTileData tile in tilesInDeck)
            {
                tile.Location = CombinationLocationEnum.InTheDeck;
                tile.FaceShown = FaceEnum.Back;
                tile.IsEliminated = false;
                game.InvokeObjectEventUpdate(tile);
            }
            game.InvokeObjectEventSound(SoundEnum.GameShuffle, null); // Will reuse game shuffle
            game.InvokePanelEventArrange(AnimationEnum.Animated);
            game.IsToolRunning = true;
            Random random = new Random();
            ThreadManager shuffler = new ThreadManager(200, 20, ThreadProtectionEnum.Page);
            CombinationTileData lastTile = null;
            shuffler.Execute += (s, e) =>
            {
                int rnd = random.Next(tilesInDeck.Count);
                CombinationTileData tile = (CombinationTileData)tilesInDeck[rnd];
                tile.IsShuffling = true;
                if (lastTile != null)
                {
                    lastTile.IsShuffling = false;
                    game.ViewModel.BringToTop(lastTile);
                    game.InvokeObjectEventBringToFront(lastTile);
                }
                lastTile = tile;
                game.InvokePanelEventArrange(AnimationEnum.Animated);
            };
            shuffler.Completed += (s, e) =>
            {
                int decks = CountDecks(game);
                int[] count = new int[decks];
                // Renumbers every deck, not only the one shuffled, by position in the tile list.
                foreach (CombinationTileData tile in game.ViewModel.Tiles)
                    tile.OrderWithinDeck = count[tile.Deck]++;
                // Earlier picks were un-highlighted when they were replaced, so only the last
                // picked tile still has IsShuffling set.
                lastTile.IsShuffling = false;
                game.InvokePanelEventArrange(AnimationEnum.Animated);
                game.IsToolRunning = false;
            };
            shuffler.Start();
        }
    }
}

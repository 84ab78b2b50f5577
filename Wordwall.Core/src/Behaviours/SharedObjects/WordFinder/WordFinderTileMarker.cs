/*
 * Checks the tile's primary text against the dictionary validator with tags stripped. It then
 * plays a success or fail sound and sets a Correct or Incorrect glyph. For valid tiles a
 * ThreadManager handler later switches the glyph to Collapsed; invalid tiles keep the Incorrect
 * glyph.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    /// <summary>
    /// This object has the responsibility to mark the TileData as valid/invalid
    /// and play a sound.
    /// </summary>
    class WordFinderTileMarker
    {
        private WordwallGame game;
        private DictionaryValidator dictionaryValidator;

        public WordFinderTileMarker(DictionaryValidator dictionaryValidator, WordwallGame game)
        {
            this.dictionaryValidator = dictionaryValidator;
            this.game = game;
        }

        public void MarkTile(WordFinderTileData tile)
        {
            bool valid = dictionaryValidator.IsWordValid(tile.PrimaryText.StripTags());
            game.InvokeObjectEventSound(valid ? SoundEnum.ChipMajor : SoundEnum.ChipFail, null);
            // The cursor is cleared before the single update, so the marked tile is shown without
            // an edit cursor.
            tile.CursorPosition = null;
            tile.PrimaryGlyph = (valid ? GlyphEnum.Correct : GlyphEnum.Incorrect);
            game.InvokeObjectEventUpdate(tile);
            if (valid)
            {
                var threadManager = new ThreadManager(1000, 1, ThreadProtectionEnum.Page);
                // This handler runs outside this call. It sets Collapsed and raises a second
                // update for the same tile.
                threadManager.Execute += new ThreadEventHandler((s, e) =>
                {
                    tile.PrimaryGlyph = GlyphEnum.Collapsed;
                    game.InvokeObjectEventUpdate(tile);
                });
                threadManager.Start();
            }
        }
    }
}

/*
 * Builds a sentence-maker board from every content item. Each item has two places, and all the
 * words from all the items are shuffled together and dealt out as tiles. With no items, nothing is
 * built. Configure tells the panel to space the words out when the board first appears.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using ContentDatas;
    using GameOptions;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using System.Collections.Generic;
    using Toolbox.Collections;
    using Toolbox.Xml;
    using View;

    internal class ShuffledSentenceMakerObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            int rowCount = Game.ContentData.Items.Count;
            if (rowCount == 0)
                return;

            // Places are numbered 0 to 2 × rows − 1. The tiles are given values from rowCount
            // upward, so they point at the second half of the places.
            int placeCount = rowCount * 2;

            int tileOffset = rowCount;

            int tileIndex;
            for (tileIndex = 0; tileIndex < placeCount; tileIndex++)
            {
                Game.ViewModel.Places.Add(new SentenceMakerPlaceData(tileIndex));
            }

            var words = new List<string>();
            foreach (Item item in Game.ContentData.Items)
            {
                if (!string.IsNullOrWhiteSpace(item.Text))
                {
                    // Blank items add no words, but they still count as rows.
                    var individualWords = item.Text.SplitIntoWords();
                    words.AddRange(individualWords);
                }
            }
            words.Shuffle();

            // Words are dealt in equal integer shares, and the last row takes the remainder. For
            // example, 7 words over 3 rows gives 2 words per row, so the rows get 2, 2 and 3.
            int wordsPerRow = words.Count / rowCount;
            int wordCountInRow = 0;
            int rowIndex = 0;
            foreach (var word in words)
            {
                // The row changes before the word is placed. With fewer words than rows the share
                // is 0, so every word moves down a row first and row 0 stays empty.
                if (wordCountInRow >= wordsPerRow && rowIndex < (rowCount - 1))
                {
                    wordCountInRow = 0;
                    rowIndex++;
                }

                var tile = new SentenceMakerTileData(word, rowIndex + tileOffset);
                Game.ViewModel.Tiles.Add(tile);
                wordCountInRow++;
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                ProportionalTile = true,
                PlaceControl = true
            };
        }

        public void Configure(IObjectPanel panel)
        {
            var panelAsSent = (ISentenceMakerObjectPanel)panel;
            // Words start spaced out on the panel.
            panelAsSent.SpaceOutWordsInitially = true;
        }

        public System.Type ObjectPanelType => typeof(ISentenceMakerObjectPanel);

        public bool IsTilesVisibleAtStart => false;

        /// <summary>
        /// This game exposes no options and returns null rather than an empty sequence.
        /// </summary>
        public override IEnumerable<GameOption> GetOptions()
        {
            return null;
        }
    }
}

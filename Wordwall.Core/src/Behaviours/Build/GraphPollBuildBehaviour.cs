/*
 * Adds poll-letter labels or tiles for the graph view chosen by the page index. Pages 0 and 3 get
 * bar graph letter labels, page 1 gets pie labels that combine the letter with the category text,
 * and page 2 gets one tally tile per graph entry in the letter column. Any other page index adds
 * nothing. These page numbers match the ones GraphToolbarBehaviour jumps to.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class GraphPollBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // count is the letter index and advances only for objects that receive a letter, so
            // the letters stay consecutive. For labels [category, other, category], the letters
            // use indexes 0 and 1.
            int count = 0;

            switch (pageIndex)
            {
                case 0:
                case 3:
                    {
                        // Main ObjectData Bars Creation
                        List<BarGraphLabelData> graphLabelDatas = new List<BarGraphLabelData>();
                        // Every label must be a BarGraphLabelData, because the foreach cast throws
                        // on any other type. The new labels go into a separate list and are added
                        // after the loop, so Labels is not changed while it is being enumerated.
                        foreach (BarGraphLabelData labelData in Game.ViewModel.Labels)
                        {
                            if (labelData.IsCategoryObject)
                            {
                                BarGraphLabelData graphLabelData = new BarGraphLabelData(ResponseHelper.GetPollLetter(count, 0), BarGraphLabelTypeEnum.PollLetter, count);
                                graphLabelDatas.Add(graphLabelData);
                                count++;
                            }
                        }
                        Game.ViewModel.Labels.AddRange(graphLabelDatas);
                        break;
                    }
                case 1:
                    {
                        // Main ObjectData Pies Creation
                        List<PieLabelData> graphLabelDatas = new List<PieLabelData>();
                        // The same rules apply with PieLabelData. The new label text is the
                        // letter, then " - ", then the category label's text with its tags
                        // stripped.
                        foreach (PieLabelData labelData in Game.ViewModel.Labels)
                        {
                            if (labelData.IsCategoryObject)
                            {
                                PieLabelData graphLabelData = new PieLabelData(ResponseHelper.GetPollLetter(count, 0) + " - " + labelData.Text.StripTags(), PieLabelTypeEnum.PollLetter, count);
                                graphLabelDatas.Add(graphLabelData);
                                count++;
                            }
                        }
                        Game.ViewModel.Labels.AddRange(graphLabelDatas);
                        break;
                    }
                case 2:
                    {
                        // Main ObjectData Tally Tiles Creation
                        List<TallyTileData> tileDatas = new List<TallyTileData>();
                        // Unlike the label cases, the number of tally tiles comes from the graph
                        // count rather than from scanning existing objects.
                        int listCount = GraphHelper.GetGraphCount(Game.ViewModel);
                        while (count < listCount)
                        {
                            TallyTileData tileData = new TallyTileData(ResponseHelper.GetPollLetter(count, 0), count, TallyTileData.ColumnEnum.Letter);
                            tileDatas.Add(tileData);
                            count++;
                        }
                        Game.ViewModel.Tiles.AddRange(tileDatas);
                        break;
                    }
            }
        }
        #endregion
    }
}

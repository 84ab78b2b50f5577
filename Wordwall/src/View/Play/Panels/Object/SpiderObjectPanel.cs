/*
 * Lays out a tree of spider tiles as a radial diagram. The level-0 tile sits at the panel centre,
 * level-1 tiles ring it, and each deeper level fans out around its parent's direction, with tile
 * sizes shrinking by 0.75 per level. InitializeLayout places every tile with
 * TryCalculatePositions. It then repeatedly finds an overlapping pair, picks the deeper or later
 * tile, and pushes that tile's ancestors outward in 25-unit steps, recomputing positions each
 * time, until the tile is clear. The outward push and an ordering number for each tile live in
 * extraLength and precidence, and both are rebuilt on every layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Physics;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class SpiderObjectPanel : ObjectPanel, ISpiderObjectPanel
    {
        /// <summary>
        /// Distance added to each ancestor's radius for each push while an overlap is being
        /// resolved.
        /// </summary>
        private const double extraLengthDelta = 25;
        private double centerOffset;
        /// <summary>
        /// Outward push per tile, added to its distance from its parent. CalculatePrecidence resets
        /// it to zero for every tile.
        /// </summary>
        private Dictionary<SpiderTileControl,double> extraLength;
        /// <summary>
        /// Ordering number per tile from CalculatePrecidence, used by GetPrecedence to choose
        /// between two overlapping tiles of the same level.
        /// </summary>
        private Dictionary<SpiderTileControl, int> precidence;

        private SpiderTileData GetData(SpiderTileControl obj)
        {
            return (SpiderTileData)obj.ObjectData;
        }

        protected override void InitializeLayout()
        {
            // Must exist before CalculatePrecidence runs, because that method writes a zero into
            // it for every tile.
            extraLength = new Dictionary<SpiderTileControl, double>();
            CalculatePrecidence();

            panelSize = new Size(2000, 2000);

            // At most 20 rounds, each resolving one overlapping tile; a layout that still overlaps
            // after them is kept as it is.
            for (int count = 0; count < 20; count++)
            {
                TryCalculatePositions();

                SpiderTileControl overlapping = CheckForOverlaps();
                if (overlapping == null)
                    break;

                for (int count2 = 0; count2 < 20; count2++)
                {
                    SpiderTileControl parent;

                    // Only the ancestors are pushed, not the tile itself, so the branch above it
                    // moves outward and the tile follows its parent.
                    for (parent = GetParent(overlapping); parent != null; parent = GetParent(parent))
                        extraLength[parent] += extraLengthDelta;

                    TryCalculatePositions();

                    // Only the pushed tile is rechecked here; any other overlap is picked up by
                    // the next outer round.
                    SpiderTileControl overlapping2 = CheckForOverlaps(overlapping);
                    if (overlapping2 == null)
                        break;
                }
            }

            // Runs after both loops so the spokes take the final target positions.
            foreach (SpokeControl spoke in spokes)
                spoke.InvalidatePosition();
        }

        protected override void CreateTileEngine()
        {
            tileEngine = new CircularTileEngine
                             {
                                 Objects = Children.FindAll<ObjectControl>(),                                
                                 AngleSpeed = 0.002,
                                 RadiusSpeed = 2.0,
                                 AngleJumpThreshold = 0.002,
                                 RadiusJumpThreshold = 4.0,
                                 AdditionalAngleSpeed = 0.1,
                                 AdditionalRadiusSpeed = 0.1
                             };
        }

        /// <summary>
        /// Returns an absolute angle in radians, measured from the parent's centre. Level-1 tiles
        /// are spaced evenly round the full circle, e.g. position 1 of 4 gives π/2. Deeper tiles
        /// spread over the sweep centred on the parent's angle: position/(n-1) - 0.5 runs from -0.5
        /// to 0.5 for positions 0 to n-1, so 3 siblings with a 0.8π sweep sit at -0.4π, 0 and +0.4π
        /// from the parent. A single child takes its parent's angle.
        /// </summary>
        private double GetAngle(SpiderTileControl tile)
        {
            if (tile == null)
                return 0.0;

            int siblingsNumber = GetData(tile).Parent.Children.Count;
            int level = GetData(tile).Level;

            if (level == 0)
                return 0;
            else if (level == 1)
                return GetData(tile).Position * GetSweepAngle(tile) / siblingsNumber;
            else
            {
                double parent = GetData(tile).Parent != null ? GetAngle(GetData(tile).Parent.Control as SpiderTileControl) : 0;
                
                if (siblingsNumber == 1)
                    return parent;
                else
                    return parent + ((GetData(tile).Position / ((double)siblingsNumber - 1)) - 0.5) * GetSweepAngle(tile);
            }
        }

        /// <summary>
        /// Arc that deeper tiles fan across, taken from the child count of tiles[0] rather than the
        /// tile's own parent. For example, 4 children give 0.5π, while 2 children give π, which is
        /// capped at 0.8π.
        /// </summary>
        private double GetSweepAngle(SpiderTileControl tile)
        {
            int level = GetData(tile).Level;

            if (level == 0)
                return 0;
            else if (level == 1)
                return 2 * Math.PI;
            else
            {
                int siblings = GetData((SpiderTileControl)tiles[0]).Children.Count;

                return Math.Min(0.8 * Math.PI, 2 * Math.PI / siblings);
            }
        }

        /// <summary>
        /// Gives each tile a mixed-radix number built from the positions along its path, weighting
        /// each position by maxSiblings^(maxLevel - level) so that shallower levels count most.
        /// With maxSiblings 4 and maxLevel 2, a level-2 tile at position 3 under a level-1 tile at
        /// position 1 gets 3 + 4 × 1 = 7. The level-0 tile adds nothing because the loop stops when
        /// Parent is null.
        /// </summary>
        private void CalculatePrecidence()
        {
            precidence = new Dictionary<SpiderTileControl, int>();
            int maxLevel = 0;
            int maxSiblings = 0;

            foreach (SpiderTileControl tile in tiles)
            {
                extraLength[tile] = 0;
                int level = GetData(tile).Level;

                if (level > maxLevel)
                    maxLevel = level;

                int siblings = GetData(tile).Children.Count;

                if (siblings > maxSiblings)
                    maxSiblings = siblings;
            }

            foreach (SpiderTileControl tile in tiles)
            {
                SpiderTileData data = GetData(tile);
                int count = 0;

                for (; data.Parent != null; data = data.Parent)
                    count += Pow(maxSiblings, maxLevel - data.Level) * data.Position;

                precidence[tile] = count;
            }
        }

        /// <summary>
        /// Treats each tile as a circle of diameter Width, with its bounding box starting at
        /// TargetPosition. Parent-child and sibling pairs never count as overlapping. The centre
        /// offset is p1 + (w1 - w2)/2 - p2; for example, widths 225 and 168.75 overlap when their
        /// centres are closer than 196.875.
        /// </summary>
        private bool IsOverlap(SpiderTileControl t1, SpiderTileControl t2)
        {
            SpiderTileControl p1 = GetParent(t1);
            SpiderTileControl p2 = GetParent(t2);

            if (p1 == t2 || p2 == t1 || p1 == p2)
                return false;

            double radius = ((t1.Width - t2.Width) / 2);
            double x = t1.TargetPosition.X + radius - t2.TargetPosition.X;
            double y = t1.TargetPosition.Y + radius - t2.TargetPosition.Y;

            double distanceSquared = x * x + y * y;
            double radii = (t1.Width + t2.Width) / 2;
            double radiiSquared = radii * radii;

            return distanceSquared < radiiSquared;
        }

        private SpiderTileControl GetParent(SpiderTileControl t)
        {
            SpiderTileData parentData = GetData(t).Parent;

            if (parentData == null)
                return null;

            return parentData.Control as SpiderTileControl;
        }

        /// <summary>
        /// The deeper tile wins; at equal level the larger precidence number wins, and a tie goes
        /// to t2.
        /// </summary>
        private SpiderTileControl GetPrecedence(SpiderTileControl t1, SpiderTileControl t2)
        {
            int l1 = GetData(t1).Level;
            int l2 = GetData(t2).Level;

            if (l1 < l2)
                return t2;

            if (l2 < l1)
                return t1;

            if (precidence[t1] > precidence[t2])
                return t1;

            return t2;
        }

        /// <summary>
        /// Tests each unordered pair once, in tiles order, and returns the chosen tile of the first
        /// overlapping pair, or null when no pair overlaps.
        /// </summary>
        private SpiderTileControl CheckForOverlaps()
        {
            for (int index = 1; index < tiles.Count; index++)
            {
                SpiderTileControl t1 = (SpiderTileControl)tiles[index];

                for (int count = 0; count < index; count++)
                {
                    SpiderTileControl t2 = (SpiderTileControl)tiles[count];

                    if (IsOverlap(t1, t2))
                    {
                        return GetPrecedence(t1, t2);
                    }
                }
            }

            return null;
        }

        private SpiderTileControl CheckForOverlaps(SpiderTileControl t)
        {
            for (int count = 0; count < tiles.Count; count++)
            {
                SpiderTileControl t2 = (SpiderTileControl)tiles[count];

                if (t2 == t)
                    continue;

                if (IsOverlap(t2, t))
                    return t2;
            }

            return null;
        }

        /// <summary>
        /// Works level by level, so each parent is placed before its children, whose offsets are
        /// measured from the parent's centre. Returns at the first level that has no tiles.
        /// </summary>
        private void TryCalculatePositions()
        {
            List<SpiderTileControl> nodes = new List<SpiderTileControl>();
            double leafSize = 150.0;

            double leafEnvelope = leafSize * 2;
            double panelX = panelSize.Width / 2;
            double panelY = panelSize.Height / 2;

            foreach (SpiderTileControl tile in tiles)
            {
                int level = GetData(tile).Level;

                if (level == 0)
                {
                    tile.RelativeToPoint = new Point(panelX, panelY);
                    tile.TargetPosition = new Point(panelX - leafSize, panelY - leafSize);
                    tile.Width = leafEnvelope;
                    tile.Height = leafEnvelope;
                }

                if (level == 1)
                    nodes.Add(tile);
            }

            if (nodes.Count == 0)
                return;

            leafSize = 112.5;
            leafEnvelope = leafSize * 2;

            // Makes the ring's circumference about 1.2 times the summed diameters: 8 nodes give
            // 1.2 × 225 × 8 / 2π ≈ 343.8. The 262.5 floor keeps a small ring clear of the centre
            // tile; 4 nodes would otherwise get about 171.9.
            double radius = (1.2 * leafEnvelope * nodes.Count) / (2 * Math.PI);
            radius = Math.Max(radius, leafSize + 150.0);

            foreach (SpiderTileControl node in nodes)
            {
                double angle = GetAngle(node);
                double extra = extraLength[node];

                node.TargetPosition = new Point(panelX + (radius + extra) * Math.Cos(angle) - leafSize, panelY + (radius + extra) * Math.Sin(angle) - leafSize);

                node.Width = leafEnvelope;
                node.Height = leafEnvelope;
            }

            // subsequent levels

            double scaleFactor = 0.75;

            for (int level = 2; level < 99; level++)
            {
                double previousScale = scaleFactor;
                // Level 2 uses 0.5625 (half-size 84.375), and its parent uses 0.75 (112.5,
                // matching level 1).
                scaleFactor *= 0.75;
                nodes.Clear();

                foreach (SpiderTileControl tile in tiles)
                {
                    if (GetData(tile).Level == level)
                        nodes.Add(tile);
                }

                if (nodes.Count == 0)
                    return;

                foreach (SpiderTileControl node in nodes)
                {
                    SpiderTileControl parent = GetParent(node);
                    double angle = GetAngle(node);
                    double nodeLeafSize = 150.0 * scaleFactor;
                    double parentLeafSize = 150.0 * previousScale;
                    double nodePanelSize = 2.0 * nodeLeafSize;

                    // Radius at which siblings one diameter apart fill the sweep arc; for example,
                    // 3 siblings of half-size 84.375 over 0.5π give about 214.9. The floor keeps a
                    // lone child, whose formula gives 0, just touching its parent.
                    radius = 2.0 * nodeLeafSize * (GetData(node).Parent.Children.Count - 1) / GetSweepAngle(node);
                    radius = Math.Max(radius, parentLeafSize + nodeLeafSize);
                    radius += extraLength[node];

                    node.TargetPosition = new Point(parent.TargetPosition.X + parentLeafSize + radius * Math.Cos(angle) - nodeLeafSize, parent.TargetPosition.Y + parentLeafSize + radius * Math.Sin(angle) - nodeLeafSize);

                    node.Width = nodeLeafSize * 2;
                    node.Height = nodeLeafSize * 2;
                }
            }
        }

        private void Normalize()
        {
            if (centerOffset == 0.0)
            {
                int outerLevel = 0;

                foreach (SpiderTileControl tile in tiles)
                {
                    if (GetData(tile).Level > outerLevel)
                        outerLevel = GetData(tile).Level;
                }

                foreach (SpiderTileControl tile in tiles)
                {
                    SpiderTileData data = GetData(tile);

                    if (data.Level == outerLevel)
                    {
                        double outerRadius = tile.Width;
                        TileControl child = tile;

                        while (data.Parent != null)
                        {
                            SpiderTileControl parent = data.Parent.Control as SpiderTileControl;
                            outerRadius += (child.TargetPosition - parent.TargetPosition).Length;
                            child = parent;
                            data = child.ObjectData as SpiderTileData;
                        }

                        if (outerRadius > centerOffset)
                            centerOffset = outerRadius;
                    }
                }

                panelSize.Height = panelSize.Width = 2 * centerOffset;
            }

            Vector vector = new Vector(centerOffset, centerOffset);

            foreach (SpiderTileControl tile in tiles)
            {
                tile.TargetPosition += vector;
                tile.IsPolarCalculated = false;
            }
        }

        protected override void TargetControl(TileControl obj)
        {
        }

        protected override void TargetControl(SpokeControl obj)
        {            
        }

        /// <summary>
        /// Positions are set only by InitializeLayout, so the per-control overrides above do
        /// nothing and targeting reruns the whole layout once it has been initialised.
        /// </summary>
        protected override void TargetControls()
        {
            if (!isLayoutInitialized)
                return;

            InitializeLayout();
        }

        /// <summary>
        /// Integer power by repeated multiplication; a y of 0 gives 1.
        /// </summary>
        private static int Pow(int x, int y)
        {
            int result = 1;

            for (int count = 0; count < y; count++)
                result *= x;

            return result;
        }

        #region Commands

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.Custom, soundMode, 100, customAction);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.Custom, animationMode, includeTiles, includeNonTiles, soundMode, customAction);
        }

        /// <summary>
        /// Sequence key of Level × 1000 + Position, e.g. 2003 for level 2, position 3. For
        /// positions under 1000, every lower-level tile gets a smaller key. Data that is not
        /// SpiderTileData gets double.MaxValue.
        /// </summary>
        private readonly Func<ObjectData,double> customAction = (s) => s is SpiderTileData ? ((SpiderTileData)s).Level * 1000 + ((SpiderTileData)s).Position : double.MaxValue;

        #endregion
    }
}

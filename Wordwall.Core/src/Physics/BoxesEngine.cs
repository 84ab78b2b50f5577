/*
 * Spreads equally sized boxes, one per included tile, over a container so that they stop
 * overlapping and neighbours settle about half a gutter apart. PrepareXYBoxes builds the box list
 * from the view model's tiles using caller-supplied include and fixed predicates.
 * StandardBoxesEngine.ComputeLayout calls it, clamps every box into the container, then repeatedly
 * walks all box pairs. Overlapping pairs are moved in opposite directions by an amount inversely
 * proportional to their distance, and close pairs are moved by their gap's difference from half
 * the gutter. Passes repeat until one changes nothing significant or 1000 passes have run.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Physics
{
    /// <summary>
    /// Shared state for box engines: the view model whose tiles become boxes, the gutter, and the
    /// box list that each layout pass rebuilds and then moves in place.
    /// </summary>
    abstract class BoxesEngine
    {
        /// <summary>
        /// Largest difference between a pair's separation and half the gutter that still counts as
        /// settled when deciding whether another pass is needed.
        /// </summary>
        protected const double convergeThreshold = 0.01;
        /// <summary>
        /// Below this dist2 a pair is treated as coincident and given random deltas, and dist2 is
        /// replaced by this value, so the divisor is never below sqrt(0.5).
        /// </summary>
        protected const double smallThreshold = 0.5;

        protected ViewModel viewModel;
        protected double gutter;

        /// <summary>
        /// Numerator of the overlap push: the scalar is 5 / sqrt(dist2), so dist2 of 25 gives a
        /// scalar of 1.
        /// </summary>
        protected double overlapCoefficient = 5;
        /// <summary>
        /// One static generator shared by every engine, used only by SmallRandomDelta.
        /// </summary>
        protected static Random random = new Random();

        protected List<Box> boxes;
        /// <summary>
        /// Returns the list built by the most recent PrepareXYBoxes call, or null before the first
        /// call.
        /// </summary>
        public List<Box> Boxes { get { return boxes; } }

        protected void PrepareXYBoxes(
            Func<TileData, bool> isTileIncluded,
            Func<TileData, bool> isTileFixed,
            double boxWidth,
            double boxHeight)
        {
            // Create the set of boxes from the tiles.
            this.boxes = new List<Box>();

            // The foreach casts each tile to IMoveableTileData and the predicates cast it to
            // TileData, so every tile must support both casts.
            foreach (IMoveableTileData tile in viewModel.Tiles)
            {
                var include = true;
                var fixed_ = false;

                // A null include predicate includes every tile, and a null fixed predicate leaves
                // every box movable.
                if (isTileIncluded != null)
                    include = isTileIncluded((TileData)tile);
                if (!include)
                    continue;

                if (isTileFixed != null)
                    fixed_ = isTileFixed((TileData)tile);

                // All boxes share one width and height and start at the tile's current X and Y,
                // with the tile passed along with the box.
                this.boxes.Add(new Box(tile.X, tile.Y, boxWidth, boxHeight, fixed_, tile));
            }
        }

        /*
        * A small random value in the range [-0.5, 0.5).
        */
        static protected double SmallRandomDelta
        {
            get
            {
                return random.NextDouble() - 0.5;
            }
        }
    }

    class StandardBoxesEngine : BoxesEngine
    {
        /* 
        * The class constructor.
        */
        public StandardBoxesEngine(ViewModel viewModel, double gutter)
        {
            this.gutter = gutter;
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Clamps delta to the range from -limit to limit, so 8 with a limit of 6 gives 6 and -9
        /// gives -6; this caps any single move at maxDelta.
        /// </summary>
        double ApplyLimit(double delta, double limit)
        {
            if (delta < -limit)
            {
                return -limit;
            }
            if (delta > limit)
            {
                return limit;
            }
            return delta;
        }

        /*
        * [Realtime] Computes the layout. Returns true if the layout converges.
        *
        * This method can be run in real-time because it is based on the current staet of the tile layout (unless user is directly changing sizes).
        * No complex re-computation is performed, only the delta from the last incremental layout change.
        *
        */
        public bool ComputeLayout(Func<TileData, bool> isTileIncluded,
            Func<TileData, bool> isTileFixed,
            double boxWidth,
            double boxHeight,
            double containerWidth,
            double containerHeight)
        {
            // This container box, built with the gutter, is the bound given to every ApplyBounds
            // and ApplyDelta call below.
            Box containerBox = new Box(containerWidth, containerHeight, gutter);
            // Boxes are rebuilt from the tiles' current positions on every call, so each layout
            // starts from the present arrangement.
            PrepareXYBoxes(isTileIncluded, isTileFixed, boxWidth, boxHeight);
            double halfGutter = gutter / 2;

            int iterations = 0;
            bool needRecompute = true;
            bool converged = true;
            double maxDelta = containerHeight / 100.0;  // 1% container height per step seems reasonable.

            // Set boxes inside.
            foreach (var b in this.boxes)
            {
                // Every box is pulled into the container before any pair is compared.
                b.ApplyBounds(containerBox);
            }

            do
            {
                needRecompute = false;
                // Running n from 1 and m below n visits each unordered pair once, so three boxes
                // give (1,0), (2,0) and (2,1); with fewer than two boxes no pair runs and the
                // method returns true.
                for (int n = 1; n < this.boxes.Count; n++)
                {
                    Box box1 = this.boxes[n];
                    for (int m = 0; m < n; m++)
                    {
                        Box box2 = this.boxes[m];
                        // Two fixed boxes can't move, so the pair is skipped.
                        if (box1.IsFixed && box2.IsFixed)
                        {
                            continue;
                        }
                        double deltaX, deltaY, dist2;
                        if (Box.IsOverlapped(box1, box2))
                        {
                            // If boxes are overlapped at all.
                            Box.GetDeltas(box1, box2, out deltaX, out deltaY, out dist2);

                            // The random deltas each fall in [-0.5, 0.5) and dist2 becomes 0.5, so
                            // the scalar is about 7.07 and each raw move is at most about 3.5.
                            if (System.Math.Abs(dist2) < smallThreshold)
                            {
                                // Boxes are nearly on top of each other: push them apart in a random direction.
                                deltaX = BoxesEngine.SmallRandomDelta;
                                deltaY = BoxesEngine.SmallRandomDelta;
                                dist2 = smallThreshold;
                            }
                            // Container height 600 gives maxDelta 6; dist2 of 4 gives a scalar of
                            // 2.5, and deltaX of 4 then gives 10, which is clipped to 6.
                            double scalar = overlapCoefficient / System.Math.Sqrt(dist2);
                            double dx = ApplyLimit(scalar * deltaX, maxDelta);
                            double dy = ApplyLimit(scalar * deltaY, maxDelta);

                            // With one fixed box the movable one takes the whole move; otherwise
                            // each box takes the full move in opposite directions.
                            if (box1.IsFixed || box2.IsFixed)
                            {
                                // One of these boxes is fixed.
                                if (box2.IsFixed)
                                {
                                    box1.ApplyDelta(dx, dy, containerBox);
                                }
                                else
                                {
                                    box2.ApplyDelta(-dx, -dy, containerBox);
                                }
                            }
                            else
                            {
                                box1.ApplyDelta(dx, dy, containerBox);
                                box2.ApplyDelta(-dx, -dy, containerBox);
                            }
                            // Any overlap forces another pass regardless of its size, and continue
                            // skips the separation check for this pair.
                            needRecompute = true;
                            continue;
                        }
                        // If not in xy-overlap, then check isometric separation.
                        double separation = Box.GetSeparation(box1, box2);
                        // Pairs at least a full gutter apart exert no force.
                        if (separation >= gutter)
                        {
                            continue;
                        }
                        // Get an isometric-force off of the edges.
                        double delta = separation - halfGutter;
                        Box.GetDeltas(box1, box2, out deltaX, out deltaY, out dist2);

                        double scalar2 = delta / System.Math.Sqrt(dist2);
                        double dx2 = ApplyLimit(scalar2 * deltaX, maxDelta);
                        double dy2 = ApplyLimit(scalar2 * deltaY, maxDelta);

                        if (box1.IsFixed || box2.IsFixed)
                        {
                            // One of these boxes is fixed.
                            if (box2.IsFixed)
                            {
                                box1.ApplyDelta(-dx2, -dy2, containerBox);
                            }
                            else
                            {
                                box2.ApplyDelta(dx2, dy2, containerBox);
                            }
                        }
                        else
                        {
                            // Unlike the overlap branch, two movable boxes split this move, each
                            // taking half.
                            dx2 /= 2;
                            dy2 /= 2;
                            box1.ApplyDelta(-dx2, -dy2, containerBox);
                            box2.ApplyDelta(dx2, dy2, containerBox);
                        }
                        // Only the gap error decides convergence here: a pair still more than 0.01
                        // from half the gutter forces another pass.
                        if (!needRecompute)
                        {
                            //Not converge
                            if (System.Math.Abs(delta) > convergeThreshold)
                            {
                                needRecompute = true;
                            }
                        }
                    }
                }
                // After 1000 passes the loop stops and returns false, and the boxes keep the
                // positions they reached.
                if (++iterations == 1000)
                {
                    // This call has to many iterations to calculate, and it's unlikely to get much better with each pass.
                    converged = false;
                    needRecompute = false;
                }
            }
            while (needRecompute);
            return converged;
        }
    }
}

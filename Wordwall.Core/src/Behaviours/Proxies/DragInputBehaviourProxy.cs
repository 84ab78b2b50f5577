/*
 * Wraps a drag input behaviour and forwards each call only while the predicate returns true. The
 * predicate is evaluated on every call, not cached, so enabling can change at any time. When it is
 * disabled, commands are dropped and queries return neutral values.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal class DragInputBehaviourProxy : BehaviourProxy, IDragInputBehaviour
    {
        readonly Func<bool> enablePredicate;
        readonly IDragInputBehaviour behaviour;

        public DragInputBehaviourProxy(IDragInputBehaviour behaviourIn, Func<bool> enablePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.enablePredicate = enablePredicateIn;
        }

        public TileData OnObjectCommandTileDragStart(TileData tile)
        {
            // When disabled, the drag start returns null instead of a tile.
            return enablePredicate() ? behaviour.OnObjectCommandTileDragStart(tile) : null;
        }

        public void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            if (enablePredicate()) behaviour.OnObjectCommandTileDragMove(tile, tileWidth, tileHeight, targets);
        }

        public void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            if (enablePredicate()) behaviour.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);
        }

        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position)
        {
            if (enablePredicate()) behaviour.OnObjectCommandSpiderTileDrag(tile, position);
        }

        public string Instruction
        {
            // When disabled, there is no instruction text, and Mode below reports Undefined.
            get { return enablePredicate() ? behaviour.Instruction : null; }
        }

        public InputModeEnum Mode
        {
            get { return enablePredicate() ? behaviour.Mode : InputModeEnum.Undefined; }
        }
    }
}

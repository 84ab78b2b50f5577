/*
 * Turns grid input on a page backed by SpecialWordpadInterfaceUnit into game commands. A
 * horizontal grid position is remembered per device node. A later vertical position is combined
 * with it and with the player's SpecialPage to look up a character, which is submitted as text.
 * Grid paging sends page-up or page-down, the right special key sends next, and a redraw shows the
 * player's current special page.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages
{
    class SpecialWordpadInterfacePage : WordwallWordpadInterfacePage
    
    {
        SpecialWordpadInterfaceUnit specialUnit;
        /// <summary>
        /// Last horizontal position for each device node. Entries are overwritten but never
        /// removed, and a vertical position that arrives before any horizontal one is ignored.
        /// </summary>
        Dictionary<WordpadDeviceNode, Int32> gridMemory = new Dictionary<WordpadDeviceNode, Int32>();

        public override void AddPageDependentUnits()
        {
            this.AddDependentUnit(this.specialUnit = new SpecialWordpadInterfaceUnit());
        }

        public override void ProcessGridPage(IWordpadGame game, WordpadDeviceNode node, GridPageEnum direction)
        {
            // The game must implement IWordwallWordpadGame; otherwise the as cast yields null and
            // the call throws.
            switch (direction)
            {
                // Left pages up and right pages down.
                case GridPageEnum.Left:
                    (game as IWordwallWordpadGame).OnPlayerCommandPageUp(node.WordpadPlayer);
                    break;
                case GridPageEnum.Right:
                    (game as IWordwallWordpadGame).OnPlayerCommandPageDown(node.WordpadPlayer);
                    break;
            }
        }

        public override void ProcessGridPosition(IWordpadGame game, WordpadDeviceNode node, Int32 position, Boolean isVertical)
        {
            if (isVertical)
            {
                if (this.gridMemory.ContainsKey(node))
                {
                    Int32 page = node.WordpadPlayer.SpecialPage;
                    char letter = SpecialWordpadInterfaceUnit.GetCharacter(page, this.gridMemory[node], position);
                    // Characters below space are dropped instead of being submitted.
                    if (letter >= ' ')
                    {
                        (game as IWordwallWordpadGame).OnPlayerCommandSubmitText(node.WordpadPlayer, letter.ToString(), 0);
                    }
                }
            }
            else
            {
                this.gridMemory[node] = position;
            }
        }

        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            if (key == KeyEnum.RightSpecial)
            {
                // Every other key is ignored on this page.
                game.OnWordpadCommandNext(node.WordpadPlayer);
            }
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Uses the same SpecialPage value that ProcessGridPosition reads for character
            // lookups, so the page shown matches the one being decoded.
            this.specialUnit.ShowPage(paintStream, player.SpecialPage);
            paintStream.AddRedraw();
        }
    }
}

/*
 * Decides how to leave a graph game whose values may differ from the content items. If the user
 * entered content and any category value differs from the integer stored in the matching item's
 * Text1, a menu offers to keep the changes, reject them or stay. If none differ, the exit is
 * confirmed directly. When no user content was entered, the graph values are written back without
 * asking.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    class GraphExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        private readonly GraphData graphData;

        public GraphExitBehaviour(GraphData total)
        {
            this.graphData = total;
        }

        #region IExitBehaviour Members
        public void OnGameCommandRequestExit()
        {
            if (this.graphData.UserContentEntered)
            {
                bool same = false;
                var items = ((IDoubleData)Game.ContentData).DoubleItems;
                // Items are read by category index, so the content needs at least GetCategories()
                // items. Example: values 3 and 5 checked against stored 3 and 4 set the flag at
                // index 1, and the loop stops there.
                for (int i = 0; i < graphData.GetCategories(); i++)
                {
                    int total = graphData.GetValue(i);
                    Item item = items[i];
                    int text = item.Text1.ConvertWordwallXmlToInteger();
                    if (text != total)
                    {
                        same = true;
                        break;
                    }
                }
                if (same)
                {
                    List<IMenuCommand> cls = new List<IMenuCommand>();
                    cls.Add(new MenuCommand(Resources.GameMenuKeepChanges, OnKeepChanges));
                    cls.Add(new MenuCommand(Resources.GameMenuRejectChanges, OnRejectChanges));
                    cls.Add(new MenuCommand(Resources.GameMenuDontExit));
                    this.Game.InvokeGameEventShowMenu(Menu.MenuStyleEnum.MinimalCorner, Resources.GameMenuExit, cls);
                    return;
                }
                else
                {
                    Game.InvokeGameEventConfirmExit();
                    return;
                }
            }
            OnKeepChanges();
        }
        /// <summary>
        /// Leaves every item's Text1 as it was and confirms the exit.
        /// </summary>
        private void OnRejectChanges()
        {
            Game.InvokeGameEventConfirmExit();
        }
        /// <summary>
        /// Overwrites each item's Text1 with its category value and flags the content as changed
        /// before confirming the exit.
        /// </summary>
        private void OnKeepChanges()
        {
            var items = ((IDoubleData)Game.ContentData).DoubleItems;
            for (int i = 0; i < graphData.GetCategories(); i++)
            {
                int total = graphData.GetValue(i);
                var item = items[i];
                item.Text1 = total.ConvertIntegerToWordwallXml();
            }
            Game.IsContentChanged = true;
            Game.InvokeGameEventConfirmExit();
        }
        #endregion

    }
}

using System;
using System.Collections.Generic;

using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Play.Panels;
using MILATOR.Wordwall.View.Play.Panels.Object;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.View.Play.Builders
{
    /// <summary>
    /// This is used for instantiating all object panels.
    /// </summary>
    static class PanelBuilder
    {
        /// <summary>
        /// Instantiates all required object panels.
        /// </summary>
        /// <param name="game">object to use to get the list of object panel types to instantiate</param>
        /// <param name="appliedTheme">object to use to get the applied theme to use</param>
        /// <param name="screenAspectRatio">object to use to get the screen aspect ratio to use</param>
        /// <returns>List of object panels.</returns>
        public static List<ObjectPanel> CreateObjectPanels(WordwallGame game, Theme appliedTheme, double screenAspectRatio)
        {
            List<ObjectPanel> panels = new List<ObjectPanel>();
            List<IObjectPanel> core = new List<IObjectPanel>();

            foreach (Type type in game.ObjectPanelTypes)
            {
                // Panel types are expected to be named with a one-letter prefix, which is dropped
                // to find the view panel class; for example IFooPanel maps to FooPanel.
                // Type.GetType without an assembly name only searches the calling assembly and
                // mscorlib, and a type that is not found makes CreateInstance throw.
                string controlType = "MILATOR.Wordwall.View.Play.Panels.Object." + type.Name.Substring(1);
                Type controlPanelType = Type.GetType(controlType);
                ObjectPanel panel = (ObjectPanel)Activator.CreateInstance(controlPanelType);
                panel.AppliedTheme = appliedTheme;
                panel.ScreenAspectRatio = screenAspectRatio;
                panel.Game = game;

                panels.Add(panel);
                // The same instances are kept in two lists: the game gets them as core interfaces,
                // and the caller gets the view panels.
                core.Add(panel);
            }

            // The panels are given to the game before ConfigureObjectPanels runs, so configuration
            // can reach them.
            game.ObjectPanels = core;
            game.ConfigureObjectPanels();

            return panels;
        }

        /// <summary>
        /// Instantiates the webgame object panel.
        /// </summary>
        /// <param name="game">object to use to get the webgame object panel type to instantiate</param>
        /// <param name="appliedTheme">object to use to get the applied theme to use</param>
        /// <param name="screenAspectRatio">object to use to get the screen aspect ratio to use</param>
        /// <returns>webgame object panel.</returns>
        public static ObjectPanel CreateWebgameObjectPanel(WordwallGame game, Theme appliedTheme, double screenAspectRatio)
        {
            Type type = game.WebgameObjectPanelType;
            // Uses the same naming rule as CreateObjectPanels: the first character of the
            // interface name is dropped.
            string controlType = "MILATOR.Wordwall.View.Play.Panels.Object." + type.Name.Substring(1);
            Type controlPanelType = Type.GetType(controlType);
            ObjectPanel panel = (ObjectPanel)Activator.CreateInstance(controlPanelType);
            panel.AppliedTheme = appliedTheme;
            panel.ScreenAspectRatio = screenAspectRatio;
            panel.Game = game;

            game.WebgameObjectPanel = panel;
            game.ConfigureWebgameObjectPanel(panel);

            return panel;
        }

        /// <summary>
        /// Instantiates a chip panel if needed.
        /// </summary>
        /// <param name="game">object to use to get the chip panel mode to use</param>
        /// <param name="tileLayer">object layer whose tile panel is used as the physical boundary within which the chip panel can move around</param>
        /// <returns>chip panel if needed, otherwise null.</returns>
        public static ChipPanel CreateChipPanel(WordwallGame game, ObjectLayer tileLayer)
        {
            switch (game.ChipPanelMode)
            {
                case ChipPanelEnum.None:
                    return null;

                case ChipPanelEnum.Relative:
                    return new ChipPanel(false, tileLayer);

                case ChipPanelEnum.Absolute:
                    return new ChipPanel(true, tileLayer);

                default:
                    // Any new ChipPanelEnum value must be added here, or creating the panel will
                    // throw.
                    throw new NotImplementedException();
            }
        }
    }
}

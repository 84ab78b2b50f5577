/*
 * Maps a theme name to its visual settings: a parallax factor, a background that is either a
 * colour name or an image file, a four-colour sketch palette, and foreground and label settings
 * that are pushed into an IThemeSetter. Every lookup is a switch on the exact, case-sensitive
 * theme name. SetTheme first passes GetBackgroundImage's result to SetBackInfo and then makes the
 * theme's SetForeInfo and SetLabelInfo calls. Any theme that the background lookup rejects
 * therefore makes SetTheme throw before anything is set on the model.
 */
using System;

namespace MILATOR.Webgames.Shared.Helper
{
    public static class ThemeHelper
    {
        /// <summary>
        /// These fallback suffixes are appended to each theme's own font name to form a
        /// comma-separated font list that ends in a generic family. For example, "BlockFont"
        /// becomes "BlockFont, Arial, Helvetica, sans-serif".
        /// </summary>
        private const string sansSerif = ", Arial, Helvetica, sans-serif";
        private const string serif = ", Times New Roman, serif";

        /// <summary>
        /// Returns 0.75 for the four listed themes and 0 for any other name, including null,
        /// because a switch on a null string falls through to the end instead of throwing.
        /// </summary>
        public static double GetParallaxFactor(string theme)
        {
            switch (theme)
            {
                case "Jungle":
                case "Scientist":
                case "Space":
                case "Western":
                    return 0.75;
            }
            return 0;
        }

        /// <summary>
        /// The result is either a plain colour name (Block, Gameshow and Mono) or an image file
        /// name, and the caller has to tell the two apart. Fairground, Skyscraper, Zombie, any
        /// unlisted name and null all throw NotImplementedException.
        /// </summary>
        public static string GetBackgroundImage(string theme)
        { 
            switch (theme) 
            {
                case "Block": return "white";
                case "Casino": return "CasinoTabletBackSD.jpg";
                case "Chalk": return "ChalkTabletBackSD.jpg";
                case "Cork": return "CorkTabletBackSD.jpg";
                case "Fairground": throw new NotImplementedException();
                // Gameshow gets black here, and SetTheme later sets an image for it with a second
                // SetBackInfo call.
                case "Gameshow": return "black";
                case "Jungle": return "JungleTabletBackSD.jpg";
                case "Mono": return "white";
                case "Scientist": return "ScientistTabletBackSD.jpg";
                case "Skyscraper": throw new NotImplementedException();
                case "Space": return "SpaceTabletBackSD.png";
                case "Western": return "WesternTabletBackSD.jpg";
                case "Whiteboard": return "WhiteboardTabletBackSD.jpg";
                case "Wood": return "WoodTabletBackSD.jpg";
                case "Zombie": throw new NotImplementedException();
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each call builds a new four-element array of hex colours, so changing the returned array
        /// does not affect later calls. Unlisted themes and null get the default black, red, green
        /// and blue set. Jungle and Space differ from that default only in having white first, and
        /// Wood's palette is identical to it.
        /// </summary>
        public static string[] GetSketchPalette(string theme)
        {
            switch (theme) 
            {
                case "Block": return new string[4] { 
                                                        "#FFFFFF", 
                                                        "#ff8080", 
                                                        "#80ff80", 
                                                        "#8080ff" };
                case "Mono": return new string[4] { 
                                                        "#000000",
                                                        "#a00000", 
                                                        "#00a000", 
                                                        "#0000a0" };
                case "Jungle": return new string[4] {
                                                        "#FFFFFF",
                                                        "#ff0000", 
                                                        "#00ff00", 
                                                        "#0000ff" };
                case "Space": return new string[4] {
                                                        "#FFFFFF",
                                                        "#ff0000", 
                                                        "#00ff00", 
                                                        "#0000ff" };
                case "Wood": return new string[4] {
                                                        "#000000",
                                                        "#ff0000", 
                                                        "#00ff00", 
                                                        "#0000ff" };
                case "Whiteboard": return new string[4] {
                                                        "#525252",
                                                        "#e36075", 
                                                        "#20d9a1", 
                                                        "#716fd2" };
                case "Cork": return new string[4] {
                                                        "#1F1C1D",
                                                        "#AC2324",
                                                        "#24AA3A", 
                                                        "#2D3182" };
                case "Chalk": return new string[4] {
                                                        "#FFFFFF",
                                                        "#ea437b", 
                                                        "#70eebe", 
                                                        "#35bcec" };
                default:
                    return new string[4] {
                                            "#000000",
                                            "#ff0000", 
                                            "#00ff00", 
                                            "#0000ff" };
            }            
        }

        /// <summary>
        /// Because GetBackgroundImage runs first and throws for Fairground, Skyscraper, Zombie and
        /// unknown names, only themes it supports reach the switch. Every theme that sets anything
        /// makes two calls in the same order: SetForeInfo with a foreground image name, font list,
        /// colour value, IntRect, IntPoint and 70, then SetLabelInfo with a label image or null,
        /// font list, colour, IntRect or null, and three numbers.
        /// </summary>
        public static void SetTheme(string theme, IThemeSetter model)
        {
            model.SetBackInfo(GetBackgroundImage(theme));
            switch (theme)
            {
                case "Block": 
                    // IntRect takes x, y, width and height, so this rectangle has Left 10, Top 37,
                    // Width 220 and Height 165.
                    model.SetForeInfo("BlockTabletFore[#12].png", 
                        "BlockFont" + sansSerif, 
                        "white",
                        new IntRect(10, 37, 220, 165), new IntPoint(20, 47), 70);
                    // Null is passed for both the label image and its rectangle. Only Cork,
                    // Jungle, Scientist and Western pass an image name together with a rectangle.
                    model.SetLabelInfo(null, 
                        "BlockFont" + sansSerif,                         
                        "black", 
                        null, 0.15, 47, 0);
                    break;
                case "Casino":
                    model.SetForeInfo("CasinoTabletForeSD.png", 
                        "CasinoTileFont" + serif, 
                        "black", 
                        new IntRect(93, 71, 420, 310), new IntPoint(103, 81), 70);
                    model.SetLabelInfo(null, 
                        "CasinoLabelFont" + serif,                         
                        "#fdeb6e",
                        null, 0.15, 81, 0);
                    break;
                case "Chalk":
                    model.SetForeInfo("ChalkTabletForeSD.png", 
                        "ChalkFont" + sansSerif, 
                        "[#f9fa87,#ea437b,#70eebe,#35bcec,#FFFFFF]", 
                        new IntRect(15, 15, 210, 150), new IntPoint(25, 25), 70);
                    // Chalk and Whiteboard pass 0.2 as the label's fractional argument where the
                    // other themes pass 0.15. Chalk, Gameshow, Space and Whiteboard pass 5 rather
                    // than 0 as the final argument.
                    model.SetLabelInfo(null,
                        "ChalkFont" + sansSerif, 
                        "white", 
                        null, 0.2, 33, 5);
                    break;
                case "Cork":
                    model.SetForeInfo("CorkTabletForeSD.png", 
                        "CorkFont" + sansSerif, 
                        "#29266d", 
                        new IntRect(29, 126, 550, 411), new IntPoint(30, 30), 70);
                    model.SetLabelInfo("CorkTabletLabelSD.png", 
                        "CorkFont" + sansSerif, 
                        "#29266d", 
                        new IntRect(5, 5, 350, 50), 0.15, 130, 0);
                    break;
                case "Fairground":
                    throw new NotImplementedException();
                case "Gameshow":
                    model.SetForeInfo("GameshowTabletForeSD.png", 
                        "GameshowTileFont" + sansSerif, 
                        "#ffff00", 
                        new IntRect(101, 67, 406, 299), new IntPoint(70, 70), 70);
                    model.SetLabelInfo(null, 
                        "GameshowLabelFont" + sansSerif, 
                        "#014d6d", 
                        null, 0.15, 75, 5);
                    // Gameshow calls SetBackInfo a second time with its own image file, after the
                    // shared call at the top of the method passed "black".
                    model.SetBackInfo("GameshowTabletBackSD.png");
                    break;
                case "Jungle":
                    model.SetForeInfo("JungleTabletForeSD.png", 
                        "JungleTileFont" + sansSerif, 
                        "#d2f3ce",
                        new IntRect(108, 62, 396, 289), new IntPoint(10, 10), 70);
                    model.SetLabelInfo("JungleTabletLabelSD.png", 
                        "JungleLabelFont" + sansSerif, 
                        "#f3eddd",
                        new IntRect(58, 11, 520, 87), 0.15, 10, 0);
                    break;
                case "Mono":
                    // Mono reuses Block's foreground rectangle and point, but passes its own image
                    // name and a bracketed list of colours.
                    model.SetForeInfo("MonoTabletFore[#12].png", 
                        "blockFont" + sansSerif, 
                        "[#BF3F3F,#3F7FBF,#BF3FBF,#7FBF3F,#7F3FBF,#3FBFBF,#BFBF3F,#3F3FBF,#3FBF7F,#BF7F3F,#BF3F7F,#3FBF3F]", 
                        new IntRect(10, 37, 220, 165), new IntPoint(20, 47), 70);
                    model.SetLabelInfo(null, 
                        "blockFont" + sansSerif, 
                        "black", 
                        null, 0.15, 40, 0);                    
                    break;
                case "Scientist":
                    model.SetForeInfo("ScientistTabletForeSD.png",
                        "ScientistTileFont" + sansSerif, 
                        "black",
                        new IntRect(86, 54, 421, 313), new IntPoint(40, 40), 70);
                    model.SetLabelInfo("ScientistTabletLabelSD.png",
                        "ScientistTileFont" + sansSerif, 
                        "black",
                        new IntRect(19, 15, 530, 84), 0.15, 60, 0);
                    break;
                case "Space":
                    model.SetForeInfo("SpaceTabletForeSD.png", 
                        "SpaceTileFont" + sansSerif, 
                        "#13a31f",
                        new IntRect(312, 79, 411, 310), new IntPoint(160, 160), 70);
                    model.SetLabelInfo(null, 
                        "SpaceLabelFont" + sansSerif, 
                        "white",
                        null, 0.15, 90, 5);
                    break;
                case "Western": 
                    model.SetForeInfo("WesternTabletForeSD.png", 
                        "WesternFont" + serif, 
                        "black",
                        new IntRect(88, 64, 421, 311), new IntPoint(10, 10), 70);
                    model.SetLabelInfo("WesternTabletLabelSD.png", 
                        "WesternFont" + serif, 
                        "white",
                        new IntRect(74, 12, 450, 75), 0.15, 59, 0);
                    break;
                case "Whiteboard":
                    model.SetForeInfo("WhiteboardTabletFore[#4]SD.png", 
                        "WhiteboardFont" + sansSerif, 
                        "[#585858,#7d7ad5,#e57c8c,#30daa7]", 
                        new IntRect(10, 10, 220, 160), new IntPoint(20, 20), 70);
                    model.SetLabelInfo(null,
                        "WhiteboardFont" + sansSerif, 
                        "#585858", null, 0.2, 20, 5);
                    break;
                case "Wood":
                    model.SetForeInfo("WoodTabletForeSD.png", 
                        "WoodTileFont" + serif, 
                        "[#2D3182,#1F1C1D,#AC2324]",
                        new IntRect(40, 90, 550, 327), new IntPoint(50, 80), 70);
                    model.SetLabelInfo(null, 
                        "WoodLabelFont" + serif, 
                        "#35221A", 
                        null, 0.15, 80, 0);
                    break;
                case "Skyscraper": break;
                case "Zombie": break;
                default: throw new NotImplementedException();
            }
        }
    }
}

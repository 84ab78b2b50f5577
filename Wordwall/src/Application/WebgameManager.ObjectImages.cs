/*
 * Turns each page of a web game's layout into per-object pictures, texts and areas and publishes
 * them as options on the web game interface. For every page the tile layer is built and laid out
 * once for each layout size. Controls are matched by their position across those layouts, and each
 * collects one area per layout while the largest rendering is kept for its picture. Objects and
 * their data sit in two parallel lists that share one index across all pages, which later sorts
 * the objects into four option strings. Building the layouts changes the game's page index, so it
 * is put back before the options are written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// The objects of a web game as the pupils' pages get them.
    /// </summary>
    internal static partial class WebgameManager
    {
        /// <summary>
        /// Builds every page of the game's web layout in the theme, once for each of the four pupil
        /// screen layouts, and adds the objects to the interface as the options "tiles", "places",
        /// "statics" and "pins": each with its page, its texts, its picture (the control rendered at
        /// the largest size it reaches, no smaller than half of it) and its area in each layout. The
        /// options "width0".."width3" and "height0".."height3" give each layout's size for each page,
        /// and "pages" the number of pages, so each pupil page shows only its own objects.
        /// A page that cannot be built gives no objects; the game starts without them.
        /// </summary>
        public static void CreateObjectImages(WebgameInterface iface, WordwallGame game, Theme theme, IRenderSettings settings)
        {
            // A game that is not paged counts as one page; a paged game with a page count of 0
            // still gets one page from Math.Max.
            int pageCount = game.IsPaged ? Math.Max(1, game.WebgamePageCount) : 1;
            // Saved so it can be restored once every page has been built.
            int hostPageIndex = game.PageIndex;
            List<WebgameObject> objects = new List<WebgameObject>();
            List<ObjectData> objectData = new List<ObjectData>();
            // Indexed as [layout][page]; each entry is filled with that layout's size, cut to an
            // int.
            int[][] widths = new int[numberOfLayouts][];
            int[][] heights = new int[numberOfLayouts][];
            for (int layout = 0; layout < numberOfLayouts; layout++)
            {
                widths[layout] = new int[pageCount];
                heights[layout] = new int[pageCount];
            }

            for (int page = 0; page < pageCount; page++)
            {
                List<WebgameObject> pageObjects = new List<WebgameObject>();
                List<FrameworkElement> largestControls = new List<FrameworkElement>();

                for (int layout = 0; layout < numberOfLayouts; layout++)
                {
                    double width = layoutWidths[layout];
                    double height = layoutHeights[layout];
                    widths[layout][page] = (int)width;
                    heights[layout][page] = (int)height;

                    ObjectLayer layer;
                    try
                    {
                        layer = TemplateBuilder.CreateWebgameTileLayer(DocumentManager.TheDocument.TheTemplate, game, theme, page, width, height);
                        // Measure, arrange and update must run first, so RenderSize and the
                        // transforms read below are valid.
                        layer.Measure(new Size(width, height));
                        layer.Arrange(new Rect(0, 0, width, height));
                        layer.UpdateLayout();
                    }
                    catch (Exception)
                    {
                        // A failure ends this page's layouts; objects already collected from
                        // earlier layouts of the page are kept.
                        break;
                    }

                    int index = 0;
                    foreach (ObjectControl control in layer.ObjectPanel.Objects)
                    {
                        // The control's bounds in the layer's coordinates, which are the layout's
                        // own pixel space.
                        Rect area = control.TransformToAncestor(layer).TransformBounds(new Rect(control.RenderSize));
                        // The nth control of every layout is taken to be the same object as the
                        // nth control of the earlier layouts; a control past those seen so far
                        // starts a new object.
                        if (index == pageObjects.Count)
                        {
                            // Object is the global index across all pages: the objects of earlier
                            // pages plus this control's position on the page.
                            WebgameObject obj = new WebgameObject { Object = objects.Count + index, PageIndex = page, Areas = new List<Rect>() };
                            TileData tile = control.ObjectData as TileData;
                            LabelData label = control.ObjectData as LabelData;
                            if (tile != null)
                            {
                                obj.FrontText = StripText(tile.PrimaryText);
                                obj.BackText = StripText(tile.SecondaryText);
                            }
                            else if (label != null)
                            {
                                obj.FrontText = StripText(label.Text);
                            }
                            pageObjects.Add(obj);
                            objectData.Add(control.ObjectData);
                            largestControls.Add(control);
                        }
                        else if (index > pageObjects.Count)
                        {
                            break;
                        }

                        // One area is added per layout, in layout order, so Areas[k] belongs to
                        // layout k.
                        pageObjects[index].Areas.Add(area);
                        FrameworkElement largest = largestControls[index];
                        // Compares areas, so the picture comes from the layout that draws this
                        // object largest.
                        if (control.RenderSize.Width * control.RenderSize.Height > largest.RenderSize.Width * largest.RenderSize.Height)
                        {
                            largestControls[index] = control;
                        }
                        index++;
                    }
                }

                for (int index = 0; index < pageObjects.Count; index++)
                {
                    FrameworkElement control = largestControls[index];
                    // Rounds the size but keeps at least minScale of it; a control 100.4 wide
                    // gives 100 unless minScale times 100.4 is larger.
                    double outputWidth = Math.Max(control.RenderSize.Width * minScale, Math.Round(control.RenderSize.Width));
                    double outputHeight = Math.Max(control.RenderSize.Height * minScale, Math.Round(control.RenderSize.Height));
                    // A control that ends up under 1 unit on either side gets no picture, and its
                    // back image is skipped too.
                    if (outputWidth < 1 || outputHeight < 1)
                    {
                        continue;
                    }

                    try
                    {
                        // objectData is offset by objects.Count because it holds the data of every
                        // earlier page ahead of this one.
                        pageObjects[index].FrontImage = CreateBestImageSrc(control, 0, 0, control.RenderSize.Width, control.RenderSize.Height, outputWidth, outputHeight, objectData[objects.Count + index] is TileData);
                    }
                    catch (Exception)
                    {
                    }

                    // The other side: the same picture when both sides look alike, else the tile's second image.
                    if (settings.IsDoubleSided)
                    {
                        TileData tile = objectData[objects.Count + index] as TileData;
                        ImageResource secondaryImage = tile != null ? tile.SecondaryImage as ImageResource : null;
                        if (!settings.IsOtherSideUnique)
                        {
                            // The back shares the front's picture, so it is empty as well when the
                            // front render failed.
                            pageObjects[index].BackImage = pageObjects[index].FrontImage;
                        }
                        else if (secondaryImage != null)
                        {
                            // The tile's second image is requested at the front picture's output
                            // size, cut to whole units.
                            pageObjects[index].BackImage = secondaryImage.GetWebgameImage((int)outputWidth, (int)outputHeight);
                        }
                    }
                }

                // Only now does objects.Count grow, so the offsets above point at this page
                // throughout its loop.
                objects.AddRange(pageObjects);
            }

            // Building a web layout moves the game to that page; the game on screen stays where it was.
            game.PageIndex = hostPageIndex;

            StringBuilder tiles = new StringBuilder();
            StringBuilder places = new StringBuilder();
            StringBuilder statics = new StringBuilder();
            StringBuilder pins = new StringBuilder();
            for (int i = 0; i < objects.Count; i++)
            {
                // The checks run in order: TileData goes to tiles, then PlaceData to places, then
                // LabelData to pins, and any other data goes to statics.
                StringBuilder sb = objectData[i] is TileData ? tiles : objectData[i] is PlaceData ? places : objectData[i] is LabelData ? pins : statics;
                CreateObjectData(objects[i], sb);
                if (objects[i].Areas.Count == 0)
                {
                    sb.Append(DataHelper.GroupDelimiter);
                }
            }

            iface.AddOption("tiles", tiles.ToString());
            iface.AddOption("places", places.ToString());
            iface.AddOption("statics", statics.ToString());
            iface.AddOption("pins", pins.ToString());
            iface.AddOption("pages", pageCount);
            for (int layout = 0; layout < numberOfLayouts; layout++)
            {
                // Each layout's sizes for all pages are joined in page order; two pages 1024 wide
                // give "1024", the item delimiter, then "1024".
                iface.AddOption("width" + layout, string.Join(DataHelper.ItemDelimiter.ToString(), widths[layout]));
                iface.AddOption("height" + layout, string.Join(DataHelper.ItemDelimiter.ToString(), heights[layout]));
            }
        }

        private static string StripText(string text)
        {
            // Null and empty text are returned as they are, so StripTags is only called on text
            // that has content.
            return string.IsNullOrEmpty(text) ? text : text.StripTags();
        }
    }
}

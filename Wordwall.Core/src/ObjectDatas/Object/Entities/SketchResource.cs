/*
 * Holds a sketch as a list of strokes and converts it to and from a base64 string. Each stroke has
 * a colour index, a width index and a list of X/Y points. A sketch can be built from a stored
 * base64 string, from a ready list, or from web-game sketch lines through StrokeLine.Convert.
 * Writing always produces the version-2 layout. Reading checks the first byte and parses either
 * that layout or the older version-1 layout, which starts with two scale floats instead of a
 * version byte. CloneStrokes and StrokeLine.Copy make deep copies, so the copies can be edited
 * without changing the source.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Entities
{
    public class SketchResource
    {
        /// <summary>
        /// Parsing happens at once. A string that is not valid base64 makes
        /// Convert.FromBase64String throw from this constructor.
        /// </summary>
        public SketchResource(string base64)
        {
            ReadFromBase64(base64);
        }

        public SketchResource(List<StrokeLine> strokes)
        {
            // The list is stored as given, not copied, so later changes made by the caller show up
            // in Strokes.
            Strokes = strokes;
        }
        
        public SketchResource(List<Response.Webgame.Interface.Sketch.Line> lines)
        {
            Strokes = StrokeLine.Convert(lines);
        }

        public List<StrokeLine> Strokes { get; set; }

        /// <summary>
        /// Writes a version byte of 2 and an Int16 stroke count. Each stroke then gets a colour
        /// byte, a width byte, an Int16 point count, and a float X and float Y per point. Doubles
        /// are narrowed to float, so coordinates lose precision on a round trip.
        /// </summary>
        public string WriteToBase64()
        {
            string base64;

            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write((byte)2);

                    if (Strokes != null)
                    {
                        writer.Write((Int16)Strokes.Count);
                        foreach (StrokeLine strokeLine in Strokes)
                        {
                            // The indexes are cast to a byte, so only values from 0 to 255 come
                            // back unchanged from ReadFromBase64.
                            writer.Write((byte) strokeLine.ColourIndex);
                            writer.Write((byte)strokeLine.WidthIndex);
                            writer.Write((Int16)strokeLine.Points.Count);
                            foreach (StrokePoint point in strokeLine.Points)
                            {
                                writer.Write((float) point.X);
                                writer.Write((float) point.Y);
                            }
                        }
                    }
                    else
                        writer.Write(0);
                }

                // ToArray runs after the writer has been disposed, which flushes all of its output
                // into the stream first.
                base64 = Convert.ToBase64String(stream.ToArray());
            }

            return base64;
        }

        public void ReadFromBase64(string base64)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64)))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    byte version = reader.ReadByte();
                    // Any first byte other than 2, including unknown values, goes to the version-1
                    // reader.
                    switch (version)
                    {
                        case 2:
                            ReadFromBase64_v2(reader);
                            break;
                        default:
                        case 1:
                            ReadFromBase64_v1(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the same layout that WriteToBase64 writes. Arguments are evaluated left to right,
        /// so each pair is read as X then Y, matching the write order.
        /// </summary>
        private void ReadFromBase64_v2(BinaryReader reader)
        {
            Strokes = new List<StrokeLine>();
            int strokeCount = reader.ReadInt16();

            if (strokeCount != 0)
            {
                StrokeLine currentStroke;

                for (int i = 0; i < strokeCount; i++)
                {
                    currentStroke = new StrokeLine();
                    Strokes.Add(currentStroke);

                    currentStroke.ColourIndex = reader.ReadByte();
                    currentStroke.WidthIndex = reader.ReadByte();

                    int pointCount = reader.ReadInt16();

                    for (int j = 0; j < pointCount; j++)
                        currentStroke.Add(reader.ReadSingle(), reader.ReadSingle());
                }
            }
        }

        private void ReadFromBase64_v1(BinaryReader reader)
        {
            // Version-1 data has no version byte. The stream is rewound so that the byte just read
            // becomes the start of the width scale float.
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            // Each point is divided by its scale. For example, with a width scale of 800, a stored
            // X of 400 becomes 0.5. Version-1 strokes carry no colour or width, so those indexes
            // stay 0.
            double scaleWidth = reader.ReadSingle();
            double scaleHeight = reader.ReadSingle();
            Strokes = new List<StrokeLine>();

            int strokeCount = reader.ReadInt16();

            if (strokeCount != 0)
            {
                StrokeLine currentStroke;

                for (int i = 0; i < strokeCount; i++)
                {
                    currentStroke = new StrokeLine();
                    Strokes.Add(currentStroke);

                    int pointCount = reader.ReadInt16();

                    for (int j = 0; j < pointCount; j++)
                        currentStroke.Add(reader.ReadSingle() / scaleWidth, reader.ReadSingle() / scaleHeight);
                }
            }
        }


        /// <summary>
        /// Every stroke and point in the result is new, so editing the result leaves Strokes
        /// unchanged. Strokes must not be null, or the foreach throws.
        /// </summary>
        public List<StrokeLine> CloneStrokes()
        {
            List<StrokeLine> strokes = new List<StrokeLine>();

            foreach (StrokeLine source in Strokes)
            {
                StrokeLine clone = new StrokeLine();
                clone.Copy(source);
                strokes.Add(clone);
            }

            return strokes;
        }

    }

    /// <summary>
    /// One continuous line of a sketch: two style indexes plus its points in drawing order.
    /// </summary>
    public class StrokeLine
    {
        public StrokeLine()
        {
            Points = new List<StrokePoint>();
        }

        public List<StrokePoint> Points { get; set; }
        
        public void Add(double x, double y)
        {
            Points.Add(new StrokePoint { X = x, Y = y });
        }

        public int WidthIndex { get; set; }
        public int ColourIndex { get; set; }

        /// <summary>
        /// Replaces Points with a new list rather than clearing the old one, so a list still
        /// referenced elsewhere is left intact.
        /// </summary>
        public void Copy(StrokeLine source)
        {
            Points = new List<StrokePoint>();
            ColourIndex = source.ColourIndex;
            WidthIndex = source.WidthIndex;
            foreach (StrokePoint p in source.Points)
            {
                Points.Add(new StrokePoint() { X = p.X, Y = p.Y });
            }
        }

        /// <summary>
        /// Maps each line's Width and Colour onto the indexes and copies its points in order. The
        /// lines argument must not be null.
        /// </summary>
        public static List<StrokeLine> Convert(List<Response.Webgame.Interface.Sketch.Line> lines)
        {
            List<StrokeLine> strokes = new List<StrokeLine>();

            StrokeLine stroke;
                        
            foreach(Response.Webgame.Interface.Sketch.Line line in lines)
            {
                stroke = new StrokeLine();
                stroke.WidthIndex = line.Width;
                stroke.ColourIndex = line.Colour;

                foreach(Response.Webgame.Interface.Sketch.Point point in line.Points)
                {
                    stroke.Add(point.X, point.Y);
                }

                strokes.Add(stroke);
            }

            return strokes;
        }
    }

    public class StrokePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

/*
 * Checks how the sketch pad web game interface turns submitted text fields into the calls a game
 * receives, using a recording game that keeps only what those calls carry. Submit sends each
 * string as its own one-field submission from player 7 in a single batch, and each test then reads
 * what the recorder holds. The first test checks the stroke width, colour and point scaling of a
 * decoded sketch. The second checks that pin coordinates from the answer label interface are read
 * with a decimal point whatever the thread culture. The third checks which broken sketches are
 * dropped whole and which strokes are skipped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.ViewModels;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The sketch stroke encoding shared with web games, decoded as the sketch pad game receives a
    /// pupil's drawing.
    /// </summary>
    public class SketchStrokeTests
    {
        /// <summary>
        /// Records the mode and lines of each sketch and the x and y of each pin, and ignores every
        /// other call, so a test can assert exactly what the interface passed on.
        /// </summary>
        private class SketchRecordingGame : IWebgameGame
        {
            public readonly List<List<Line>> Sketches = new List<List<Line>>();
            public readonly List<SketchEnum> Modes = new List<SketchEnum>();
            public readonly List<double[]> Pins = new List<double[]>();

            /// <summary>
            /// The page and player id are dropped, so tests can check only the mode and lines, kept
            /// in the order the calls arrive.
            /// </summary>
            public void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId) { Modes.Add(mode); Sketches.Add(lines); }
            public void SendWebgameReview() { }
            public void OnWebgameCommandPreload(bool isPreloaded) { }
            public void OnWebgameCommandJoin(int playerId) { }
            public void OnWebgameCommandStart(int playerId) { }
            public void OnWebgameCommandLeave(int playerId) { }
            public void OnWebgameCommandName(int playerId, string forename, string surname, string uniqueId) { }
            public void OnWebgameCommandPick(int playerId, string pickGuid) { }
            public void OnWebgameCommandSubmitBuzz(int? page, int playerId) { }
            public void OnWebgameCommandSubmitText(string content, int? page, int playerId) { }
            public void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId) { Pins.Add(new[] { x, y }); }
            public void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId) { }
            public void OnWebgameCommandSubmitChoices(int[] choice, int? page, int playerId) { }
            public void OnWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId) { }
            public void OnWebgameCommandError(WebgameErrorEnum error) { }
        }

        /// <summary>
        /// All sketches go out in one OnWebgameDeviceEventSubmissions call, so a rejected sketch
        /// leaves no entry in Sketches and the later ones move up an index.
        /// </summary>
        private static SketchRecordingGame Submit(params string[] sketches)
        {
            var game = new SketchRecordingGame();
            // Game must be set before the submissions are sent, because the pad hands decoded
            // sketches to it.
            var pad = new SketchPadWebgameInterface { Game = game };
            var submissions = new List<Submission>();
            foreach (string sketch in sketches)
            {
                submissions.Add(new Submission { PlayerId = 7, Fields = new[] { sketch } });
            }
            pad.OnWebgameDeviceEventSubmissions(submissions.ToArray());
            return game;
        }

        [Fact]
        public void SketchPadDecodesStrokesOnTheSharedCanvas()
        {
            // Width 2, colour 3: (G0,C0) = (512,384) then (00,00); width 1, colour 0: (VV,NV) = (1023,767) twice.
            var game = Submit("a-23G0C00000-10VVNVVVNV");

            Assert.Equal(SketchEnum.Black, game.Modes[0]);
            List<Line> lines = game.Sketches[0];
            Assert.Equal(2, lines.Count);
            Assert.Equal(2, lines[0].Width);
            Assert.Equal(3, lines[0].Colour);
            // X is divided by 1024 and Y by 768, so (512, 384) becomes (0.5, 0.5), and the largest
            // values, 1023 and 767, stay just below 1.
            Assert.Equal(0.5, lines[0].Points[0].X);
            Assert.Equal(0.5, lines[0].Points[0].Y);
            Assert.Equal(0.0, lines[0].Points[1].X);
            Assert.Equal(1023 / 1024.0, lines[1].Points[0].X);
            Assert.Equal(767 / 768.0, lines[1].Points[1].Y);
        }

        [Fact]
        public void PinCoordinatesFromThePageReadWithADotUnderACommaCulture()
        {
            // The German culture uses a comma as its decimal separator, so "0.2500" would read
            // wrongly if parsing followed the thread culture; the old culture is put back in
            // finally so later tests on this thread are not affected.
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var game = new SketchRecordingGame();
                new AnswerLabelWebgameInterface { Game = game }.OnWebgameDeviceEventSubmissions(new[] { new Submission { PlayerId = 7, Fields = new[] { "0", "0.2500", "0.7500", "1" } } });
                // The second and third fields arrive as x = 0.25 and y = 0.75.
                Assert.Equal(new[] { 0.25, 0.75 }, Assert.Single(game.Pins));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void SketchPadRejectsBrokenSketchesAndSkipsShortStrokes()
        {
            // Upper-case mode is white and a stroke without a whole point is skipped; an unknown
            // mode, a sketch with no stroke and a stroke ending in half a point reject the sketch.
            var game = Submit("A-2300-100000", "B-100000", "A", "A-1000000");

            Assert.Single(game.Sketches);
            Assert.Equal(SketchEnum.White, game.Modes[0]);
            // The first sketch's second stroke is skipped, so one stroke with its single point is
            // left.
            Assert.Single(game.Sketches[0]);
            Assert.Single(game.Sketches[0][0].Points);
        }
    }
}

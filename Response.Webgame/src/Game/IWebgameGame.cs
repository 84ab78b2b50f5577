/*
 * Declares what a game must implement: one method to send a review, and one handler per incoming
 * command. Handlers for player actions take the player's integer id. All submit handlers but the
 * pin one also take an optional page number.
 */
using System.Collections.Generic;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Game
{
    public interface IWebgameGame
    {
        void SendWebgameReview();

        void OnWebgameCommandPreload(bool isPreloaded);
        void OnWebgameCommandJoin(int playerId);
        void OnWebgameCommandStart(int playerId);
        void OnWebgameCommandLeave(int playerId);
        void OnWebgameCommandName(int playerId, string forename, string surname, string uniqueId);
        void OnWebgameCommandPick(int playerId, string pickGuid);
        /// <summary>
        /// Page is nullable, so a submission may arrive without naming a page.
        /// </summary>
        void OnWebgameCommandSubmitBuzz(int? page, int playerId);
        void OnWebgameCommandSubmitText(string content, int? page, int playerId);
        /// <summary>
        /// Unlike the other submit handlers, this one takes no page argument. It carries a
        /// selection, x and y coordinates and an answer value.
        /// </summary>
        void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId);
        void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId);
        void OnWebgameCommandSubmitChoices(int[] choice, int? page, int playerId);
        void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId);
        void OnWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId);

        /// <summary>
        /// Errors carry only an error code, with no player id.
        /// </summary>
        void OnWebgameCommandError(WebgameErrorEnum error);
    }
}

/*
 * Declares a behaviour with handlers for timeout, success, failure and the theme's game-over
 * completion.
 */
namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{

    internal interface IGameOverBehaviour : IBehaviour
    {
        void OnGameTimeout();
        void OnGameSuccess();
        void OnGameFail();
        void OnThemeEventGameOverComplete();
    }
}

/*
 * Declares a behaviour that starts and stops an engine, with StartingCondition holding one of four
 * EngineStartEnum values.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal enum EngineStartEnum
    {
        Immediately = 0,
        OnIntroStart = 1,
        OnIntroComplete = 2,
        OnRapidIntroComplete = 3,
    }

    internal interface IEngineBehaviour : IBehaviour
    {
        void StartEngine();
        void StopEngine();

        EngineStartEnum StartingCondition { get; }
    }
}

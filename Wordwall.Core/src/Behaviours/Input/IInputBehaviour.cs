/*
 * Input behaviours expose an instruction string and an input mode.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal interface IInputBehaviour : IBehaviour
    {
        string Instruction { get; }

        InputModeEnum Mode { get; }
    }
}

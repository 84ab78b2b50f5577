/*
 * Action after a flip: none, turn back, or eliminate; None is zero.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal enum PostFlipActionEnum
    {
        None = 0,
        TurnBack = 1,
        Eliminate = 2,
    }
}

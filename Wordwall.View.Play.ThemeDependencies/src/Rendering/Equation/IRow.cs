/*
 * Rows expose a write-only slot for the atom that comes before them.
 */
using System.Windows;

namespace MILATOR.Wordwall.View.Play.Rendering.Equation
{
    interface IRow
    {
        DummyAtom PreviousAtom { set; }
    }
}

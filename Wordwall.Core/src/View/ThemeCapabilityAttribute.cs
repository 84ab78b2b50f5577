/*
 * Marker with no members; ThemeCapabilities selects its compared flags by it.
 */
using System;

namespace MILATOR.Wordwall.Core.View
{
    public class ThemeCapabilityAttribute : Attribute
    {
    }
}

using System.Collections.ObjectModel;

namespace MILATOR.Wordwall.View.Play.Sound
{
    /// <summary>
    /// The list of SoundModifications a theme declares as a XAML resource.
    /// </summary>
    public class SoundModificationCollection : Collection<SoundModification>
    {
    }
}

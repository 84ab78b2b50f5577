/*
 * Quiz editor contract with a write-only observable question list and a maximum question count.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IQuizEditor : IContentEditor
    {
        ObservableList<Item> Questions { set; }
        int MaxQuestionCount { set; }
    }
}

using MILATOR.Wordwall.Localization;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void StringsComeFromTheEmbeddedResourcesWithTheirPlaceholders()
        {
            Assert.Equal("Wordwall", Resources.AppTitle);
            Assert.Equal("At least 3 items are needed.", string.Format(Resources.MessageValidationMinimumItems, 3));
        }
    }
}

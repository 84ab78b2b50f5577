using System.Globalization;
using System.Threading;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void FormatAsRankUsesEnglishOrdinalsForBritishCulture()
        {
            CultureInfo previous = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(2057);
            try
            {
                Assert.Equal("1st", 0.FormatAsRank());
                Assert.Equal("12th", 11.FormatAsRank());
                Assert.Equal("22nd", 21.FormatAsRank());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = previous;
            }
        }
    }
}

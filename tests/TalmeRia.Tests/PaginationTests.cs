/*
 * Checks that page 3 with 20 items per page skips the first two pages, 40 items, so pages count
 * from 1.
 */
using TalmeRia.ComputeUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class PaginationTests
    {
        [Fact]
        public void CalcItemsToSkipSkipsTheEarlierPages()
        {
            Assert.Equal(40, Pagination.CalcItemsToSkip(3, 20));
        }
    }
}

/*
 * Turns a one-based page into a skip count: page 3 at 20 per page skips 40.
 */
namespace TalmeRia.ComputeUtilities
{
    public static class Pagination
    {
        public static int CalcItemsToSkip(
            int page,
            int itemsPerPage)
        {
            return (page - 1) * itemsPerPage;
        }
    }
}

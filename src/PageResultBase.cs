/*
 * Derives clamped paging figures from a requested page, page size and total row count.
 */
using System;
using System.Linq;

namespace EmailServer.DATA
{
    public abstract class PageResultBase
    {
        public int CurrentPage { get; }
        public int PageCount { get; }
        public int PageSize { get; }
        public int RowCount { get; }
        internal int Skip => (CurrentPage - 1) * PageSize;
        public PageResultBase(int page, int pageSize, int rowCount)
        {
            RowCount = rowCount;
            // Page size is forced into the range 1 to 1000.
            PageSize = Math.Min(Math.Max(pageSize, 1), 1000);
            // Example: 25 rows, size 10 gives 3 pages; page 7 clamps to 3, so Skip is 20. Zero
            // rows still yields one page.
            PageCount = rowCount == 0 ? 1 : (int)Math.Ceiling((double)rowCount / PageSize);
            CurrentPage = Math.Min(Math.Max(page, 1), PageCount);
        }

    }
}

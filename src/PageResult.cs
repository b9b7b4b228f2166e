/*
 * Holds one page of query results with the paging figures; Results starts empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;

namespace EmailServer.DATA
{
    public class PageResult<T> : PageResultBase where T : class
    {
        public IEnumerable<T> Results { get; set; } = Enumerable.Empty<T>();
        public PageResult(int page, int pageSize, int rowCount) : base(page, pageSize, rowCount)
        {
        }
    }
}

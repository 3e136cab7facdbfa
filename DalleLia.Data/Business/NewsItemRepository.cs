/*
 * Reads NewsItem rows from the news table through the generic PetaPoco repository: one item by
 * key, all rows, or pages of all or only published items.
 */
using System.Collections.Generic;
using DalleLia.Data.Business.Interface;
using DalleLia.Data.Models;
using PetaPoco;

namespace DalleLia.Data.Business
{
    public class NewsItemRepository : PetaPocoRepository<NewsItem>, INewsItemRepository
    {
        private const string DEFAULT_SELECT_QUERY = "select * from news";

        public NewsItem GetById(int id)
        {
            return Single(id);
        }

        public IEnumerable<NewsItem> GetAll()
        {
            return Query(DEFAULT_SELECT_QUERY);
        }

        public Page<NewsItem> GetPaged(int limit, int page)
        {
            // PagedQuery takes the page number first and the page size second, the reverse of this
            // method's own order.
            return PagedQuery(page, limit, DEFAULT_SELECT_QUERY);
        }

        public Page<NewsItem> GetPagedPublished(int limit, int page)
        {
            // The true fills @0, so only published rows are counted and paged.
            return PagedQuery(page, limit, DEFAULT_SELECT_QUERY + " where published=@0", true);
        }
    }
}

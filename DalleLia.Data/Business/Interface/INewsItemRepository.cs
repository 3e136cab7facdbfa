/*
 * Declares news item lookups by id, in full and in pages, plus a separate paged query for
 * published items.
 */
using System.Collections.Generic;
using DalleLia.Data.Models;
using PetaPoco;

namespace DalleLia.Data.Business.Interface
{
    public interface INewsItemRepository : IRepository<NewsItem>
    {
        // methods -  overrides
        NewsItem GetById(int id);
        IEnumerable<NewsItem> GetAll();
        Page<NewsItem> GetPaged(int limit, int page);
        // methods - special
        Page<NewsItem> GetPagedPublished(int limit, int page);
    }
}

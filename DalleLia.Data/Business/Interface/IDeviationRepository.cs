/*
 * Declares the deviation repository contract and the type filter that GetPagedView takes.
 */
using System.Collections.Generic;
using DalleLia.Data.Models;
using PetaPoco;

namespace DalleLia.Data.Business.Interface
{
    public enum DeviationTypeEnum
    {
        /// <summary>
        /// None means no type filter; other values are cast to int and compared with the view's
        /// DeviationType column, for example Postponed as 3.
        /// </summary>
        None = 0,
        Draft = 1,
        Unhandled = 2,
        Postponed = 3,
        Pending = 4
    }
    public interface IDeviationRepository : IRepository<Deviation>
    {
        // methods -  overrides
        Deviation GetById(int id);
        IEnumerable<Deviation> GetAll();
        IEnumerable<DeviationsView> GetByUserId(int userId);
        Page<Deviation> GetPaged(int limit, int page);
        // methods - special
        Page<DeviationsView> GetPagedView(int limit, int page, DeviationTypeEnum deviationType, int? userId);
        void BindUser(int[] users, int id);
    }
}

/*
 * Reads deviations through PetaPoco, either from the deviations table as Deviation records or from
 * deviationsview as DeviationsView rows, and links users to a deviation. Filtered queries start
 * from the view's select text and add a WHERE clause only for each filter that is set. A filter
 * that is not set places no limit on the rows. Paging goes through PetaPoco's Page, whose page
 * number is 1-based.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalleLia.CommonInterfaces;
using DalleLia.Data.Business.Interface;
using DalleLia.Data.Models;
using PetaPoco;

namespace DalleLia.Data.Business
{
    public class DeviationRepository : PetaPocoRepository<Deviation>, IDeviationRepository
    {
        private const string DEFAULT_SELECT_QUERY = "select * from deviations";
        private const string DEFAULT_VIEW_SELECT_QUERY = "select * from deviationsview";

        public Deviation GetById(int id)
        {
            return db.Single<Deviation>(id);
        }

        public IEnumerable<Deviation> GetAll()
        {
            return Query(DEFAULT_SELECT_QUERY);
        }

        public IEnumerable<DeviationsView> GetByUserId(int userId)
        {
            Sql query = Sql.Builder;
            query.Append(DEFAULT_VIEW_SELECT_QUERY);
            // A userId of 0 or less adds no WHERE clause, so every view row is returned.
            if (userId > 0)
            {
                query.Where("UserId=@0", userId);
            }
            return db.Fetch<DeviationsView>(query);
        }

        public Page<Deviation> GetPaged(int limit, int page)
        {
            // The arguments are passed as (page, limit), the reverse of this method's own
            // parameter order.
            return PagedQuery(page, limit, DEFAULT_SELECT_QUERY);
        }

        public Page<DeviationsView> GetPagedView(int limit, int page, DeviationTypeEnum deviationType, int? userId)
        {
            Sql query = Sql.Builder;
            query.Append(DEFAULT_VIEW_SELECT_QUERY);
            // PetaPoco joins consecutive Where calls with AND and renumbers each @0; for Pending
            // and user 7 the query ends WHERE (DeviationType=@0) AND (UserId=@1) with arguments 4
            // and 7.
            if (deviationType != DeviationTypeEnum.None)
            {
                query.Where("DeviationType=@0", (int)deviationType);
            }
            if (userId.HasValue && userId.Value > 0)
            {
                query.Where("UserId=@0", userId.Value);
            }
            return db.Page<DeviationsView>(page, limit, query);
        }

        /// <summary>
        /// bind user to deviation
        /// </summary>
        /// <param name="users"></param>
        /// <param name="id"></param>
        public void BindUser(int[] users, int id)
        {
            // Each id inserts one row; an empty array inserts nothing, and duplicate ids are not
            // filtered out here.
            foreach (var user in users)
            {
                var ud = new UserDeviation();
                ud.DeviationId = id;
                ud.UserId = user;
                ud.OwnerFromDate = DateTime.Now;
                ud.Insert();
            }
        }
    }
}

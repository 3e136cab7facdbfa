using System;
using System.Collections.Generic;
using PetaPoco;

namespace DalleLia.Data.Business.Interface
{
    /// <summary>
    /// repository interface for data source repository
    /// using petapoco as orm
    /// </summary>
    public interface IRepository<T>
    {
        // query methods
        T Single(object primaryKey);
        IEnumerable<T> Query();
        List<T> Fetch();
        /// <summary>
        /// Page numbers go first here, while the typed GetPaged wrappers take limit first.
        /// </summary>
        Page<T> PagedQuery(long pageNumber, long itemsPerPage, string sql, params object[] args);
        // non query methods
        int Insert(object itemToAdd);
        int Update(object itemToUpdate, object primaryKeyValue);
        int Delete(object primaryKeyValue);
    }
}

/*
 * Wraps a PetaPoco Database opened on the ConnectionStringDB connection string with CRUD calls for
 * the poco T. Each method passes its arguments straight to that Database, so column mapping, SQL
 * building and primary key rules all come from it. The Database is created with the repository and
 * shared by all its calls.
 */
using System;
using System.Collections.Generic;
using DalleLia.Data.Business.Interface;
using PetaPoco;

namespace DalleLia.Data.Business
{
    /// <summary>
    /// generic CRUD through PetaPoco on the ConnectionStringDB database
    /// </summary>
    public class PetaPocoRepository<T> : IRepository<T>
    {
        protected Database db = new Database("ConnectionStringDB");

        public T Single(object primaryKey)
        {
            return db.Single<T>(primaryKey);
        }

        public IEnumerable<T> Query()
        {
            return Fetch();
        }

        public IEnumerable<T> Query(string sql, params object[] args)
        {
            return db.Fetch<T>(sql, args);
        }

        public List<T> Fetch()
        {
            // With auto-select, an empty SQL string reads every row of T's table.
            return db.Fetch<T>("");
        }

        public Page<T> PagedQuery(long pageNumber, long itemsPerPage, string sql, params object[] args)
        {
            return PagedQuery<T>(pageNumber, itemsPerPage, sql, args);
        }

        public Page<TPoco> PagedQuery<TPoco>(long pageNumber, long itemsPerPage, string sql, params object[] args)
        {
            return db.Page<TPoco>(pageNumber, itemsPerPage, sql, args);
        }

        public int Insert(object itemToAdd)
        {
            // db.Insert gives back the new key as an object, and Convert.ToInt32 turns it into the
            // int that callers get.
            return Convert.ToInt32(db.Insert(itemToAdd));
        }

        public int Update(object itemToUpdate, object primaryKeyValue)
        {
            return db.Update(itemToUpdate, primaryKeyValue);
        }

        public int Delete(object primaryKeyValue)
        {
            return db.Delete<T>(primaryKeyValue);
        }
    }
}

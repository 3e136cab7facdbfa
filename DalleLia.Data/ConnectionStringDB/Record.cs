using System.Collections.Generic;
using PetaPoco;

namespace ConnectionStringDB
{
    /// <summary>
    /// base of the models, saved through the database that the ConnectionStringDB connection
    /// string names
    /// </summary>
    public class Record<T> where T : new()
    {
        private readonly HashSet<string> _modifiedColumns = new HashSet<string>();

        public object Insert()
        {
            return new Database("ConnectionStringDB").Insert(this);
        }

        protected void MarkColumnModified(string columnName)
        {
            _modifiedColumns.Add(columnName);
        }
    }
}

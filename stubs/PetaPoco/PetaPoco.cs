// Stand-in for the PetaPoco micro-ORM, which no registry serves here. It holds only the members that
// DalleLia calls, written from those callers, and runs real SQL through the ADO.NET provider that the
// connection string names (MySqlConnector).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace PetaPoco
{
    /// <summary>
    /// ExplicitColumns changes nothing in this stub, which maps only [Column] properties for every
    /// class. In PetaPoco, a class without it has all its public properties mapped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExplicitColumnsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string tableName)
        {
            Value = tableName;
        }
        public string Value { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute(string primaryKey)
        {
            Value = primaryKey;
        }
        public string Value { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
    }

    /// <summary>
    /// Table name and primary key of a poco, from its attributes ("Id" when no key is named).
    /// </summary>
    public class TableInfo
    {
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }

        public static TableInfo FromPoco(Type t)
        {
            var table = t.GetCustomAttribute<TableNameAttribute>();
            var key = t.GetCustomAttribute<PrimaryKeyAttribute>();
            return new TableInfo
            {
                TableName = table != null ? table.Value : t.Name,
                PrimaryKey = key != null ? key.Value : "Id"
            };
        }
    }

    public class Page<T>
    {
        public long CurrentPage { get; set; }
        public long TotalPages { get; set; }
        public long TotalItems { get; set; }
        public long ItemsPerPage { get; set; }
        public List<T> Items { get; set; }
    }

    /// <summary>
    /// SQL built from fragments. Each fragment numbers its own parameters from @0.
    /// </summary>
    public class Sql
    {
        private readonly StringBuilder _sql = new StringBuilder();
        private readonly List<object> _args = new List<object>();
        private bool _hasWhere;

        public static Sql Builder
        {
            get { return new Sql(); }
        }

        public string SQL
        {
            get { return _sql.ToString(); }
        }

        public object[] Arguments
        {
            get { return _args.ToArray(); }
        }

        public Sql Append(string sql, params object[] args)
        {
            var offset = _args.Count;
            _sql.Append(Regex.Replace(sql, @"@(\d+)", m => "@" + (int.Parse(m.Groups[1].Value) + offset))).Append(' ');
            _args.AddRange(args);
            return this;
        }

        /// <summary>
        /// The first call adds WHERE, each later one AND.
        /// </summary>
        public Sql Where(string sql, params object[] args)
        {
            var keyword = _hasWhere ? "AND" : "WHERE";
            _hasWhere = true;
            return Append(keyword + " (" + sql + ")", args);
        }
    }

    public class Database
    {
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        public Database(string connectionStringName)
        {
            var settings = ConfigurationManager.ConnectionStrings[connectionStringName];
            _factory = DbProviderFactories.GetFactory(settings.ProviderName);
            _connectionString = settings.ConnectionString;
        }

        public List<T> Fetch<T>(Sql sql)
        {
            return Fetch<T>(sql.SQL, sql.Arguments);
        }

        /// <summary>
        /// Maps result columns to the [Column] properties by name, case-insensitively. SQL that does
        /// not start with SELECT is put behind "SELECT * FROM" the poco's table.
        /// </summary>
        public List<T> Fetch<T>(string sql, params object[] args)
        {
            // The auto-select here writes SELECT * and runs only when the SQL does not begin with
            // SELECT. PetaPoco lists the mapped columns instead and also accepts SQL that starts
            // with FROM.
            if (!sql.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                sql = "SELECT * FROM " + TableInfo.FromPoco(typeof(T)).TableName + " " + sql;
            var columns = Columns(typeof(T)).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            var result = new List<T>();
            using (var connection = Open())
            using (var reader = Command(connection, sql, args).ExecuteReader())
            {
                while (reader.Read())
                {
                    var poco = Activator.CreateInstance<T>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo column;
                        if (columns.TryGetValue(reader.GetName(i), out column) && !reader.IsDBNull(i))
                            column.SetValue(poco, ChangeType(reader.GetValue(i), column.PropertyType));
                    }
                    result.Add(poco);
                }
            }
            return result;
        }

        /// <summary>
        /// The row with that primary key, or null.
        /// </summary>
        public T Single<T>(object primaryKey)
        {
            // A key with no row gives null in this stub, unlike PetaPoco's Single, which throws.
            // In PetaPoco, SingleOrDefault is the call that gives null.
            return Fetch<T>("WHERE " + TableInfo.FromPoco(typeof(T)).PrimaryKey + "=@0", primaryKey).SingleOrDefault();
        }

        public Page<T> Page<T>(long page, long itemsPerPage, Sql sql)
        {
            return Page<T>(page, itemsPerPage, sql.SQL, sql.Arguments);
        }

        public Page<T> Page<T>(long page, long itemsPerPage, string sql, params object[] args)
        {
            long total;
            using (var connection = Open())
                total = Convert.ToInt64(Command(connection, "SELECT COUNT(*) FROM (" + sql + ") t", args).ExecuteScalar());
            return new Page<T>
            {
                CurrentPage = page,
                ItemsPerPage = itemsPerPage,
                TotalItems = total,
                TotalPages = (total + itemsPerPage - 1) / itemsPerPage,
                Items = Fetch<T>(sql + " LIMIT " + (page - 1) * itemsPerPage + ", " + itemsPerPage, args)
            };
        }

        /// <summary>
        /// Inserts the mapped columns but the key, then sets the new key on the poco and returns it.
        /// </summary>
        public object Insert(object poco)
        {
            var table = TableInfo.FromPoco(poco.GetType());
            var mapped = Columns(poco.GetType()).ToList();
            var columns = mapped.Where(p => !IsKey(p, table)).ToList();
            var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.TableName,
                string.Join(", ", columns.Select(p => p.Name)), string.Join(", ", columns.Select((p, i) => "@" + i)));
            object id;
            using (var connection = Open())
            {
                Command(connection, sql, columns.Select(p => p.GetValue(poco)).ToArray()).ExecuteNonQuery();
                id = Command(connection, "SELECT LAST_INSERT_ID()").ExecuteScalar();
            }
            var key = mapped.FirstOrDefault(p => IsKey(p, table));
            if (key != null)
                key.SetValue(poco, ChangeType(id, key.PropertyType));
            return id;
        }

        /// <summary>
        /// Writes every mapped column but the key to the row with that key.
        /// </summary>
        public int Update(object poco, object primaryKeyValue)
        {
            var table = TableInfo.FromPoco(poco.GetType());
            var columns = Columns(poco.GetType()).Where(p => !IsKey(p, table)).ToList();
            var sql = string.Format("UPDATE {0} SET {1} WHERE {2}=@{3}", table.TableName,
                string.Join(", ", columns.Select((p, i) => p.Name + "=@" + i)), table.PrimaryKey, columns.Count);
            var args = columns.Select(p => p.GetValue(poco)).Concat(new[] { primaryKeyValue }).ToArray();
            using (var connection = Open())
                return Command(connection, sql, args).ExecuteNonQuery();
        }

        public int Delete<T>(object primaryKeyValue)
        {
            var table = TableInfo.FromPoco(typeof(T));
            using (var connection = Open())
                return Command(connection, "DELETE FROM " + table.TableName + " WHERE " + table.PrimaryKey + "=@0", primaryKeyValue).ExecuteNonQuery();
        }

        private DbConnection Open()
        {
            var connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand Command(DbConnection connection, string sql, params object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@" + i;
                parameter.Value = args[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static IEnumerable<PropertyInfo> Columns(Type t)
        {
            return t.GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute), true));
        }

        private static bool IsKey(PropertyInfo p, TableInfo table)
        {
            return string.Equals(p.Name, table.PrimaryKey, StringComparison.OrdinalIgnoreCase);
        }

        private static object ChangeType(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }
    }
}

/*
 * PetaPoco's mapping hooks: table info per type, property-to-column mapping through ref arguments,
 * and value converters in each direction; IMapper2 adds a from-database converter chosen by
 * destination type.
 */
using System;
using System.Reflection;

namespace PetaPoco
{
    public interface IMapper
    {
        void GetTableInfo(Type t,TableInfo ti);
        bool MapPropertyToColumn(PropertyInfo pi, ref string columnName, ref bool resultColumn);
        Func<object, object> GetFromDbConverter(PropertyInfo pi, Type SourceType);
        Func<object, object> GetToDbConverter(Type SourceType);
    }

    public interface IMapper2 : IMapper
    {
        Func<object, object> GetFromDbConverter(Type DestType, Type SourceType);
    }
}

/*
 * Maps one dbf field, by name and index, to a target property name, together with a flag for
 * converting nulls. It is built either from a property and its XBaseColumnAttribute or from
 * explicit values.
 */
using System.Reflection;

namespace XBaseReader
{
    public sealed class ClassColumn
    {
        public readonly bool ConvertNulls;
        public readonly string Field;
        public readonly int Index;
        public readonly string Property;

        public ClassColumn(PropertyInfo property, XBaseColumnAttribute xbColumnAttribute)
        {
            this.Field = xbColumnAttribute.Field;
            this.Index = xbColumnAttribute.Index;
            this.Property = property.Name;
            this.ConvertNulls = xbColumnAttribute.ConvertNulls;
        }

        public ClassColumn(string field, int index, string property, bool convertNulls)
        {
            this.Field = field;
            this.Index = index;
            this.Property = property;
            this.ConvertNulls = convertNulls;
        }
    }
}

using System;

namespace XBaseReader
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XBaseColumnAttribute : Attribute
    {
        public XBaseColumnAttribute()
        {
            this.ConvertNulls = true;
        }

        /// <summary>
        /// Case insensitive field name in dbf file
        /// </summary>
        public required string Field { get; init; }

        /// <summary>
        /// Index of the field within the dbf file
        /// </summary>
        public required int Index { get; init; }

        public bool ConvertNulls { get; init; }
    }
}

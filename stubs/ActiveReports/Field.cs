// Stand-in for DataDynamics ActiveReports: the report's fields, one per data source column.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DataDynamics.ActiveReports
{
    public class Field
    {
        public Field(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class FieldCollection : IEnumerable
    {
        private readonly List<Field> fields = new List<Field>();

        public int Count
        {
            get { return fields.Count; }
        }

        /// <summary>
        /// The field of that name, ignoring case, or null.
        /// </summary>
        public Field this[string name]
        {
            get { return fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Field Add(string name)
        {
            Field field = new Field(name);
            fields.Add(field);
            return field;
        }

        public void Clear()
        {
            fields.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return fields.GetEnumerator();
        }
    }
}

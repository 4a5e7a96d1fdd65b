using RallaVik.Common;
using System;
using System.Data;

namespace RallaVik.Data
{
    /// <summary>
    /// RallaVikParameters are just object containers, to hold a value that might later be
    /// substituted into a RallaVikCommand.
    /// </summary>
    internal class RallaVikParameter : IDbDataParameter
    {
        #region primary

        /// <summary>
        /// Create a default DbDataparameter.
        /// </summary>
        public RallaVikParameter()
        {
        }
        /// <summary>
        /// Create a named DbDataparameter instance.  Type this variable as a DbType.String.
        /// </summary>
        public RallaVikParameter(string parameterName)
        {
            this.parameterName = parameterName;
            // Only this constructor sets String; the parameterless one keeps the Object default.
            this.type = DbType.String;
        }
        /// <summary>
        /// Create a named DbDataparameter instance of the given type.
        /// </summary>
        public RallaVikParameter(string parameterName, DbType type)
        {
            this.parameterName = parameterName;
            this.type = type;
        }
        /// <summary>
        /// Create a named DbDataparameter instance holding the given value.
        /// </summary>
        public RallaVikParameter(string parameterName, object value)
        {
            this.parameterName = parameterName;
            // Assigns the field directly, so the type stays Object and nothing is inferred as the
            // Value setter would.
            this.parameterValue = value;
        }
        /// <summary>
        /// Create a named DbDataparameter instance of the given type, bound to a source column.
        /// </summary>
        public RallaVikParameter(string parameterName, DbType dbType, string sourceColumn)
        {
            this.parameterName = parameterName;
            this.type = dbType;
            this.sourceColumn = sourceColumn;
        }
        /// <summary>
        /// Implements the IDbDataparameter interface's Precision method.
        /// </summary>
        public byte Precision
        {
            get { return precision; }
            set { precision = value; }
        }
        /// <summary>
        /// Implements the IDbDataparameter interface's Scale method.
        /// </summary>
        public byte Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        /// <summary>
        /// Implements the IDbDataparameter interface's Size method.
        /// </summary>
        public int Size
        {
            get { return size; }
            set { size = value; }
        }
        /// <summary>
        /// Implements the IDataparameter interface's Direction method.
        /// </summary>
        public ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        /// <summary>
        /// Implements the IDataparameter interface's DataType method.
        /// </summary>
        public DbType DbType
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// Implements the IDataparameter interface's ParameterValue method.
        /// The setter infers the DbType from the new value by calling InferDatabaseType(),
        /// which throws a RallaVikException for unsupported types.
        /// </summary>
        public object Value
        {
            get { return parameterValue; }
            set
            {
                parameterValue = value;
                // Overwrites any DbType set before, so set DbType after Value to override the
                // inferred type. A null or DBNull value keeps the current DbType.
                if (value != null && !(value is DBNull))
                {
                    type = InferDatabaseType();
                }
            }
        }
        /// <summary>
        /// Always returns false; Parameters are simple container classes for now.
        /// </summary>
        public bool IsNullable
        {
            get { return false; }
        }
        /// <summary>
        /// Implements the IDataparameter interface's SourceVersion method.
        /// </summary>
        public DataRowVersion SourceVersion
        {
            get { return sourceVersion; }
            set { sourceVersion = value; }
        }
        /// <summary>
        /// The name of the Parameter.
        /// </summary>
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }
        /// <summary>
        /// Implements the IDataparameter interface's SourceColumn method.
        /// </summary>
        public string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value; }
        } 
        #endregion

        #region private
        /// <summary>
        /// A private method to figure out what the nominal type should be given a variable field.
        /// </summary>
        private DbType InferDatabaseType()
        {
            // GetType on a null value throws NullReferenceException before the switch, so the
            // Empty case is never reached.
            var typeCode = Type.GetTypeCode(parameterValue.GetType());
            switch (typeCode)
            {
                case TypeCode.Empty:
                    throw new RallaVikException("Invalid data type");
                // Any non-primitive class or struct maps to Object instead of throwing.
                case TypeCode.Object:
                    return DbType.Object;
                case TypeCode.DBNull:
                    throw new RallaVikException("Invalid data type");
                case TypeCode.Boolean:
                    return DbType.Boolean;
                case TypeCode.Char:
                    throw new RallaVikException("Invalid data type");
                case TypeCode.SByte:
                    throw new RallaVikException("Invalid data type");
                case TypeCode.Byte:
                    return DbType.Byte;
                case TypeCode.Int16:
                    return DbType.Int16;
                case TypeCode.UInt16:
                    // Unsigned integers, Char, SByte and DBNull are rejected; the Value setter
                    // does not infer a type for DBNull.Value.
                    throw new RallaVikException("Invalid data type");
                case TypeCode.Int32:
                    return DbType.Int32;
                case TypeCode.UInt32:
                    throw new RallaVikException("Invalid data type");
                case TypeCode.Int64:
                    return DbType.Int64;
                case TypeCode.UInt64:
                    throw new RallaVikException("Invalid data type");
                case TypeCode.Single:
                    return DbType.Single;
                case TypeCode.Double:
                    return DbType.Double;
                case TypeCode.Decimal:
                    return DbType.Decimal;
                case TypeCode.DateTime:
                    return DbType.DateTime;
                case TypeCode.String:
                    return DbType.String;
                default:
                    throw new RallaVikException("Value is of unknown data type");
            }
        }

        private string parameterName;
        private string sourceColumn;
        private object parameterValue;
        private byte precision;
        private byte scale;
        private int size;
        /// <summary>
        /// Object until a constructor or the Value setter infers a narrower type.
        /// </summary>
        private DbType type = DbType.Object;
        private ParameterDirection direction = ParameterDirection.Input;
        private DataRowVersion sourceVersion = DataRowVersion.Current;
        #endregion
    }
}

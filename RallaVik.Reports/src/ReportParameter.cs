using System;
using System.Data;
using System.Xml.Serialization;
using RallaVik.Common;
using RallaVik.Script;

namespace RallaVik.Reports
{
    /// <summary>
    /// Defines a parameter of a report.
    /// </summary>
    [Serializable]
    public class ReportParameter : ICloneable
    {
        private string name = string.Empty;
        private string promptString = string.Empty;
        private ReportParameterType parameterType = ReportParameterType.String;
        private object defaultValue = null;
        private string format = string.Empty;
        private object parameterValue = null;
        private object defaultDefaultValue = null;
        private Type requiredValueType;

        /// <summary>
        /// Constructs a report parameter definition.
        /// </summary>
        public ReportParameter()
        {
            // Assigning through the property sets requiredValueType; without it the type checks in
            // DefaultValue and ParameterValue would dereference null.
            ParameterType = ReportParameterType.String;
        }

        /// <summary>
        /// Gets or sets the name of the report parameter.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                // Raised on every assignment, even when the name does not change.
                OnNameChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event for Name property changed.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// Raises the NameChanged event.
        /// </summary>
        /// <param name="e">Arguments for the event.</param>
        protected virtual void OnNameChanged(EventArgs e)
        {
            if (NameChanged != null)
            {
                NameChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the prompt string displayed to the user when they are asked to enter the value for 
        /// a report parameter.
        /// </summary>
        public string PromptString
        {
            get
            {
                return this.promptString;
            }
            set
            {
                this.promptString = value;
            }
        }

        /// <summary>
        /// Gets or sets the value type of the report parameter.
        /// </summary>
        public ReportParameterType ParameterType
        {
            get
            {
                return this.parameterType;
            }
            set
            {
                this.parameterType = value;
                switch (this.parameterType)
                {
                case ReportParameterType.Boolean:
                    this.defaultDefaultValue = false;
                    this.requiredValueType = typeof(bool);
                    break;
                case ReportParameterType.Date:
                case ReportParameterType.Time:
                    // The fallback date is taken when the type is assigned, not when it is read.
                    this.defaultDefaultValue = DateTime.Now;
                    this.requiredValueType = typeof(DateTime);
                    break;
                case ReportParameterType.Number:
                    this.defaultDefaultValue = (decimal)0;
                    this.requiredValueType = typeof(decimal);
                    break;
                case ReportParameterType.List:
                case ReportParameterType.String:
                default:
                    this.defaultDefaultValue = string.Empty;
                    this.requiredValueType = typeof(string);
                    break;
                }
                // Changing the type replaces a default that no longer fits, e.g. a default of 5m
                // becomes "" when a Number parameter is switched to String.
                if (this.defaultValue != null
                    && !this.requiredValueType.IsInstanceOfType(this.defaultValue))
                {
                    this.defaultValue = this.defaultDefaultValue;
                }
                if (this.parameterValue != null 
                    && !this.requiredValueType.IsInstanceOfType(this.parameterValue))
                {
                    // This runs after the default has been corrected above, so the replacement
                    // value always matches the new type.
                    this.parameterValue = DefaultValue;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default value for the report parameter.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                if (this.defaultValue == null || !this.requiredValueType.IsInstanceOfType(this.defaultValue))
                {
                    return this.defaultDefaultValue;
                }
                return this.defaultValue;
            }
            set
            {
                // Null is ignored, so a default cannot be cleared. A value of the wrong type is
                // stored but hidden by the getter until the type matches.
                if (value != null)
                {
                    this.defaultValue = value;
                }
            }
        }

        /// <summary>
        /// Gets a type specifier for use when querying the meta-database.
        /// </summary>
        public DbType DbType
        {
            get
            {
                switch (this.ParameterType)
                {
                case ReportParameterType.Boolean:
                    return DbType.Boolean;
                case ReportParameterType.Date:
                    // Date maps to a date-only DbType, while Time maps to DateTime.
                    return DbType.Date;
                case ReportParameterType.Time:
                    return DbType.DateTime;
                case ReportParameterType.Number:
                    return DbType.Decimal;
                case ReportParameterType.String:
                case ReportParameterType.List:
                default:
                    return DbType.String;
                }
            }
        }

        /// <summary>
        /// Gets or sets the format being used to display the report parameter value.
        /// </summary>
        public string Format
        {
            get
            {
                return this.format;
            }
            set
            {
                this.format = value;
            }
        }

        /// <summary>
        /// Gets the list of values from which the report parameter may be chosen.
        /// </summary>
        public string[] OptionListValues
        {
            get
            {
                if (this.ParameterType != ReportParameterType.List)
                {
                    throw new InvalidOperationException(
                        "OptionListValues can only be used for list parameters.");
                }
                
                // For list parameters, Format holds the comma-separated options, e.g. "a,b" yields
                // two entries passed through StringTool.Trim. An empty Format still yields one
                // empty entry.
                if (this.format != null)
                {
                    return StringTool.Trim(this.format.Split(','));
                }

                return new string[0];
            }
        }

        /// <summary>
        /// Gets or sets the value of the report parameter.
        /// </summary>
        [XmlIgnore]
        public object ParameterValue
        {
            get
            {
                if (this.parameterValue == null)
                {
                    return DefaultValue;
                }
                return this.parameterValue;
            }
            set
            {
                // Null or wrongly typed values are silently ignored, e.g. a boxed int 5 is not
                // stored on a Number parameter, which requires decimal.
                if (value != null && this.requiredValueType.IsInstanceOfType(value))
                {
                    this.parameterValue = value;
                }
            }
        }

        /// <summary>
        /// Returns the name of the report parameter.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Clones the report parameter.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: the clone shares the value objects, and NameChanged subscribers are
            // carried over with it.
            return MemberwiseClone();
        }
    }
}

using RallaVik.Common;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// A desktop parameter is presented as name value pairs for a desktop message (which are
    /// textual strings).
    /// </summary>
    public class DesktopParameter
    {
        #region Declarations

        private string name = string.Empty;
        private string value = string.Empty;

        #endregion

        /// <summary>
        /// Null is stored as given; the text parser only ever passes non-null fields.
        /// </summary>
        public DesktopParameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        #region Primary Accessors

        /// <summary>
        /// This text value is the parameter name.
        /// </summary>
        public string Name
        {
            // As parsed from the message text, with no unescaping.
            get { return name; }
        }

        /// <summary>
        /// This text value is the selected parameter value.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        #endregion
    }
}

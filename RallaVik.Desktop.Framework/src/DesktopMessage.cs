using System;
using System.Collections.Generic;
using System.IO;
using RallaVik.Common;
using RallaVik.Data;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// Provides a desktop message to a desktop environment.  A desktop message can be sent
    /// from any source (such as a source outside the environment).  The message can perform
    /// operation on the desktop and its loaded modules; or host modules may relay the message
    /// to all modules (or their components) to support various types of functionality.
    /// <para>
    /// Messages are typically constructed as a Uniform Resource Identifier (URI) which contains
    /// a host, resource name, action, and parameter list.
    /// </para>
    /// </summary>
    public class DesktopMessage
    {
        #region Declarations

        private const char ResourceNameTerminator = '?';  // Separates the resource name from the action and parameters
        private const char ParameterSeparator = '&';  // Each parameter is separated
        private const char ParameterAssignmentSeparator = '=';  // Each parameter is name value pair
        private const string HostNameTerminator = "/";  // Indicates the terminator of the host name

        private const string LocalHostName = "localhost";  // Default host name; also special resource               

        private string moduleName = string.Empty;  // This is the target module for the desktop URI
        private string originatingHostName = string.Empty;  // This is the machine we received the message
        private string resourceHostName = string.Empty;  // This is the machine the message was sent against
        private string resourceName = string.Empty;  // This is the name of the resource
        private string action = string.Empty;  // This is the default action like open, move, etc.
        private List<DesktopParameter> parameters = new List<DesktopParameter>();  // This is the parameter

        #endregion

        #region Primary Accessors

        /// <summary>
        /// Returns the name of the module the desktop message was created for.
        /// </summary>
        public string ModuleName
        {
            get { return moduleName; }
        }

        /// <summary>
        /// This is the host name where the desktop message initially runs.  This is the location from
        /// which the message was originated.  Another host name is provided to specify the location where
        /// the resource will acted upon.
        /// </summary>
        public string OriginatingHostName
        {
            get { return originatingHostName; }
        }

        /// <summary>
        /// Gets the host name from the desktop URI.  If no explicit host name was given (or it
        /// was localhost) then the originating host name is returned; otherwise an empty string.
        /// </summary>
        public string ResourceHostName
        {
            get
            {
                // Here "h/x" with origin "o:1" gives "h", while "localhost/x" gives "o:1".
                if (HasExplicitResourceHostName) return resourceHostName;

                // If we didn't get a host name then we default to the originating host name;
                //  this ensures that the full desktop echo can be returned.

                if (originatingHostName.IsDefined()) return originatingHostName;

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true if a resource host name was supplied or if an originating host name was supplied.
        /// </summary>
        public bool ResourceHostNameDefined
        {
            get
            {
                return HasExplicitResourceHostName || originatingHostName.IsDefined();
            }
        }

        /// <summary>
        /// Returns true if the resource host name is defined and is an explicit host name
        /// rather than localhost.
        /// </summary>
        public bool HasExplicitResourceHostName
        {
            get
            {
                // Localhost in any letter case counts as not explicit, so the message falls back
                // to the originating host.
                return resourceHostName.IsDefined()
                    && string.Compare(resourceHostName, LocalHostName, true) != 0;
            }
        }

        /// <summary>
        /// Gets the resource for the desktop URI.  This resource can be converted to other
        /// types or components based upon application specified rules.
        /// </summary>
        public string ResourceName
        {
            get { return resourceName; }
        }

        /// <summary>
        /// Returns true if a resource name was specified.  Target modules can use this to
        /// determine whether a default target should be used instead.
        /// </summary>
        public bool ResourceNameSpecified
        {
            get { return !string.IsNullOrEmpty(resourceName); }
        }

        /// <summary>
        /// Returns the parameters for this desktop message.  Additional data to be sent to the router
        /// can be specified as name/value pairs in the action target string.
        /// </summary>
        public IList<DesktopParameter> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The TextBody serializes and de-serializes the URI representation of the
        /// desktop message in the form host/resource?action&amp;name=value.
        /// </summary>
        public string TextBody
        {
            get
            {
                StringWriter text = new StringWriter();

                // Build the host name (and append hostname terminator)
                string hostName = ResourceHostName;  // No default until output
                // An explicit host is written as given; otherwise the originating host, or
                // localhost when that is empty.
                if (hostName.IsDefined()) { text.Write(ResourceHostName); }
                else { text.Write(LocalHostName); }
                text.Write(HostNameTerminator);

                // Build the resource name
                text.Write(resourceName);

                // Build the parameter list
                bool hasAction = action.IsDefined();
                // Set once anything has been written after "?", so the first parameter gets no "&"
                // when there is no action.
                bool parameterNeeded = false;
                // The "?" is written only when an action or a parameter exists, so "h/res"
                // round-trips without a trailing "?".
                if (hasAction || parameters.Count > 0)
                {
                    text.Write(ResourceNameTerminator);

                    // Build the operation action
                    if (hasAction)
                    {
                        text.Write(action);
                        parameterNeeded = true;
                    }

                    // Build the parameter list
                    foreach (DesktopParameter param in parameters)
                    {
                        if (parameterNeeded) { text.Write(ParameterSeparator); }

                        text.Write(param.Name);
                        text.Write(ParameterAssignmentSeparator);
                        // Names and values are written raw; one holding "&", "=" or "?" will not
                        // parse back the same way.
                        text.Write(param.Value);

                        parameterNeeded = true;
                    }
                }

                return text.ToString();
            }
            private set
            {
                parameters.Clear();

                int pos;

                // Parse out host name
                pos = value.IndexOf(HostNameTerminator);
                // With no "/" the whole text is the resource part, and the host becomes localhost,
                // which reads back through ResourceHostName as the originating host.
                if (pos < 0) { resourceHostName = LocalHostName; }  // Our default is local host in place of a name
                else
                {
                    // Only the first "/" splits; "a/b/c" gives host "a" and resource "b/c".
                    resourceHostName = value.Substring(0, pos);
                    value = value.Substring(pos + HostNameTerminator.Length);
                }

                // Parse out the resource name
                pos = value.IndexOf(ResourceNameTerminator);
                // With no "?" the action and parameters are left as they were, since only the
                // parameter list is cleared above.
                if (pos < 0) { resourceName = value; return; }  // Otherwise we might have an action and parameters

                // The operation looks like this: action&p1=x1&p2=x2&p3=x3

                resourceName = value.Substring(0, pos);
                // Everything after the first "?" is parameter text, so a later "?" stays inside
                // the action or a value.
                string paramText = value.Substring(pos + 1);

                // What are our parameters; there could be none?

                string[] args = paramText.Split(ParameterSeparator);
                foreach (string arg in args)
                {
                    // Each piece is split on every "=", so "x=a=b" yields three fields and is
                    // dropped without error.
                    string[] parameterFields = arg.Split(ParameterAssignmentSeparator);

                    // A piece without "=" is taken as the action; if there are several, the last
                    // one wins, and "?&a=1" sets the action to empty.
                    if (parameterFields.Length == 1) { action = parameterFields[0]; }
                    else if (parameterFields.Length == 2)
                    {
                        // Duplicate names are kept in order as separate parameters; nothing is
                        // unescaped.
                        DesktopParameter param = new DesktopParameter(parameterFields[0], parameterFields[1]);
                        parameters.Add(param);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the action associated with the desktop message URI, or an empty
        /// string if none was specified.
        /// </summary>
        public string Action
        {
            get { return action; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a default DesktopMessage object.
        /// </summary>
        public static DesktopMessage Create(string moduleName, MetaServerConnection originatingConnection, string textBody)
        {
            DesktopMessage desk = new DesktopMessage();
            desk.moduleName = moduleName;
            // The text is parsed before the origin is set; neither step depends on the other.
            desk.TextBody = textBody;
            // A null connection leaves the origin empty, so a localhost message then has no
            // resource host at all.
            desk.originatingHostName = originatingConnection != null ? originatingConnection.HostNameAndPort : string.Empty;

            return desk;
        }

        #endregion
    }
}

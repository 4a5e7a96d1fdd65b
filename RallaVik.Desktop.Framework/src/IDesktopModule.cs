using System;
using System.Windows.Forms;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// This interface is used to determine if a type included in the desktop modules
    /// directory is a module and should be loaded into the desktop.
    /// </summary>
    public interface IDesktopModule
    {
        #region Module Unique Identification

        /// <summary>
        /// This name uniquely identifies the module.  It should be read-only and the
        /// same across all instances of the module for this desktop.  It is always
        /// expected that a module will only be loaded once per desktop.
        /// </summary>
        string ModuleName { get; }  // This is immutable and shared among all instances

        /// <summary>
        /// This text value identifies the title of the module.  Each module should provide
        /// a unique identifier for itself that can be used to present the module to users.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// This text value provides the version of the module.  This version should be
        /// unique for each module and can be used by the shell to determine if a
        /// module was upgraded when it is loaded.
        /// <para>
        /// Version should present the version number in the order of:
        /// Major.Minor.BuildNumber.Revision
        /// </para>
        /// </summary>
        string Version { get; }

        /// <summary>
        /// This text value uniquely describes the module.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// This value identifies the help file which provides additional information 
        /// about the module.  Modules typically will provide their own help file name.
        /// </summary>
        string HelpFile { get; }

        /// <summary>
        /// This value identifies the help topic which can be used as the default topic
        /// when the application shows help.  The value may be empty if no help file 
        /// or topic is supported.  The value should not contain the help file name
        /// preceeding it.
        /// </summary>
        string TopicName { get; }
        #endregion

        /// <summary>
        /// The shell that owns this module instance.
        /// </summary>
        IDesktopShell Shell { get; }

        #region Interface Methods

        /// <summary>
        /// Supplies a form whose tool strips the shell can use.
        /// </summary>
        Form GetToolStripSourceForm();

        /// <summary>
        /// The module is provided with the desktop message sent to the shell.  Modules
        /// can decide to ignore the desktop message as it is up to them have communication
        /// between each other.
        /// </summary>
        /// <param name="message">This desktop message provides a Uniform Resource
        /// Identifier (URI) string for the module to use as a task to apply to the
        /// desktop or its prototypes.</param>
        /// <returns>True if the module supports the task; or false 
        /// if the task is not appropriate for the module.</returns>
        bool ProcessDesktopMessage(DesktopMessage message);

        /// <summary>
        /// This method is called when the command line is processed.
        /// </summary>
        void ProcessCommandLine(string[] parameters);

        /// <summary>
        /// After all modules are initialized there is another round called after the
        /// desktop is loaded and menu rendered onto the screen.  At this point all
        /// the modules can be introspected and meta-data fields can be initialized
        /// with information about that respective shell.  
        /// </summary>
        void HandleShellLoaded();

        /// <summary>
        /// This method shows the help file for the module.
        /// </summary>
        void ShowHelp();

        #endregion
    }
}

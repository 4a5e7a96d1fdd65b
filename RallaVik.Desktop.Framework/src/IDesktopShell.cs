using System;
using System.Collections.Generic;
using System.Drawing;
using RallaVik.Common;
using RallaVik.Data;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// This interface is exposed to modules as a loaded implementation.  This interface exposes
    /// the application specific constants such as ShellName, etc.
    /// </summary>
    public interface IDesktopShell
    {
        /// <summary>
        /// Reads the shell name.  This is the unique name for the shell which is shared
        /// by all instances of the shell wherever it is deployed or distributed.
        /// </summary>
        string ShellName { get; }

        /// <summary>
        /// Indicates the start year for the copyright.  This should be the first year when
        /// the shell was produced.  It is used to show the start and end year for the copyright.
        /// </summary>
        int CopyrightStartYear { get; }

        /// <summary>
        /// Version text of the shell, distinct from each module's Version.
        /// </summary>
        string ShellVersion { get; }

        /// <summary>
        /// Identifies the core product this shell is currently running.
        /// </summary>
        string CoreProductName { get; }

        /// <summary>
        /// Optional image that can be choosen to represent the core product in presentations
        /// instead of the text.
        /// </summary>
        Image CoreProductImage { get; }

        /// <summary>
        /// The main help file for the shell which is used if an application doesn't
        /// specify a destination help file.
        /// </summary>
        string HelpFile { get; }

        /// <summary>
        /// Registers the module by its type and creates an instance of the module.
        /// </summary>
        void LoadModule(Type moduleType);

        /// <summary>
        /// Gets the registered modules that are loaded in the Shell.
        /// </summary>
        IEnumerable<IDesktopModule> Modules { get; }

        /// <summary>
        /// Returns the desktop module for this identifier.
        /// </summary>
        IDesktopModule GetModule(string name);

        /// <summary>
        /// This method returns the fully qualified connection for the desktop message.
        /// If a host name is specified that is not defined as a known host then the
        /// default connection is returned.  If no host name is specified then the
        /// default connection is also returned.  This method will force a database
        /// connection when a new connection instance is build and could fail.
        /// </summary>
        /// <param name="hostNameAndPort">The host name and port of the connection.</param>
        /// <returns>The connection for the host.</returns>
        RallaVikConnection GetConnection(string hostNameAndPort);

        /// <summary>
        /// This method is used to show a form in the tab order of the shell.
        /// </summary>
        void ShowTab(System.Windows.Forms.Form form);

        /// <summary>
        /// This method is used to report an error to the desktop.
        /// </summary>
        void ReportError(string text);

        /// <summary>
        /// This method is used to report a warning to the desktop.
        /// </summary>
        void ReportWarning(string text);

        /// <summary>
        /// This method is used to write a note out to the desktop.
        /// </summary>
        void Note(string text);

        /// <summary>
        /// Sends a desktop message to the shell for further processing.
        /// </summary>
        bool ProcessDesktopMessage(DesktopMessage message);
    }
}

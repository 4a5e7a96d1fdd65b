using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Desktop.Framework;

namespace RallaVik.Tests.DataGrid
{
    /// <summary>
    /// Shell for module tests: creates the modules it is given, hands out its one connection
    /// and keeps the forms and errors modules give it.
    /// </summary>
    internal class TestShell : IDesktopShell
    {
        public readonly List<IDesktopModule> LoadedModules = new List<IDesktopModule>();
        public readonly List<Form> Tabs = new List<Form>();
        public readonly List<string> Errors = new List<string>();
        public RallaVikConnection Connection;

        public string ShellName { get { return "Test"; } }
        public int CopyrightStartYear { get { return 2000; } }
        public string ShellVersion { get { return "1"; } }
        public string CoreProductName { get { return "Test"; } }
        public Image CoreProductImage { get { return null; } }
        public string HelpFile { get { return string.Empty; } }
        public IEnumerable<IDesktopModule> Modules { get { return LoadedModules; } }

        /// <summary>
        /// Each module type needs a constructor that takes the shell. Without one, Activator throws
        /// MissingMethodException.
        /// </summary>
        public void LoadModule(Type moduleType) { LoadedModules.Add((IDesktopModule)Activator.CreateInstance(moduleType, this)); }
        public IDesktopModule GetModule(string name) { return LoadedModules.Find(m => m.ModuleName == name); }
        /// <summary>
        /// Every host name gets the same connection, so a message naming any host reaches the
        /// test's server.
        /// </summary>
        public RallaVikConnection GetConnection(string hostNameAndPort) { return Connection; }
        public void ShowTab(Form form) { Tabs.Add(form); }
        public void ReportError(string text) { Errors.Add(text); }
        /// <summary>
        /// Warnings go into the same list as errors, so a test that expects no errors also sees no
        /// warnings.
        /// </summary>
        public void ReportWarning(string text) { Errors.Add(text); }
        public void Note(string text) { }
        /// <summary>
        /// Exists stops at the first module that reports the message handled; later modules never
        /// see it.
        /// </summary>
        public bool ProcessDesktopMessage(DesktopMessage message) { return LoadedModules.Exists(m => m.ProcessDesktopMessage(message)); }
    }
}

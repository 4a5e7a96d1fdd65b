using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Desktop.Framework;

namespace RallaVik.Desktop.Example
{
    /// <summary>
    /// The smallest shell for desktop modules: it loads the DataGrid module and hands it one
    /// desktop message that shows a .dbf table of a meta server.
    /// </summary>
    /// <example>
    /// mono RallaVik.Desktop.Example.exe localhost:48721 user password data/table.dbf
    /// </example>
    public class ExampleShell : IDesktopShell
    {
        private List<IDesktopModule> modules = new List<IDesktopModule>();

        [STAThread]
        public static void Main(string[] args)
        {
            RallaVikConnection connection = RallaVikConnectionRegistry.GetConnection(args[0]);
            connection.Open();
            connection.Login(args[1], args[2]);

            ExampleShell shell = new ExampleShell();
            using (DesktopModuleLoader loader = new DesktopModuleLoader(shell))
            {
                string directory = Path.GetDirectoryName(typeof(ExampleShell).Assembly.Location);
                loader.LoadModules(Path.Combine(directory, "RallaVik.Desktop.Modules.DataGrid.dll"));
                Console.Write(loader.ErrorLog);
            }

            // The message names no host, so its resource is on the connection it came from.
            DesktopMessage message = DesktopMessage.Create("DataGrid", connection, "localhost/" + args[3]);
            if (!shell.ProcessDesktopMessage(message))
            {
                shell.ReportError("No module took the message " + message.TextBody);
            }
        }

        public string ShellName { get { return "RallaVik Desktop Example"; } }
        public int CopyrightStartYear { get { return DateTime.Now.Year; } }
        public string ShellVersion { get { return "1.0.0"; } }
        public string CoreProductName { get { return "RallaVik"; } }
        public Image CoreProductImage { get { return null; } }
        public string HelpFile { get { return string.Empty; } }

        public void LoadModule(Type moduleType)
        {
            modules.Add((IDesktopModule)Activator.CreateInstance(moduleType, this));
        }

        public IEnumerable<IDesktopModule> Modules { get { return modules; } }

        public IDesktopModule GetModule(string name)
        {
            return modules.Find(module => module.ModuleName == name);
        }

        public RallaVikConnection GetConnection(string hostNameAndPort)
        {
            return RallaVikConnectionRegistry.GetConnection(hostNameAndPort);
        }

        public void ShowTab(Form form)
        {
            Application.Run(form);
        }

        public void ReportError(string text) { Console.Error.WriteLine(text); }
        public void ReportWarning(string text) { Console.Error.WriteLine(text); }
        public void Note(string text) { Console.WriteLine(text); }

        /// <summary>
        /// Relays the message to the modules until one takes it.
        /// </summary>
        public bool ProcessDesktopMessage(DesktopMessage message)
        {
            return modules.Exists(module => module.ProcessDesktopMessage(message));
        }
    }
}

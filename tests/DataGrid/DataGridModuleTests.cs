/*
 * Checks that the desktop module loader registers the DataGrid module from its own assembly, and
 * that a DataGrid desktop message for a .dbf path opens a single tab showing that table's rows. It
 * then checks that a module whose type derives from a class in a second assembly in the same
 * folder loads with an empty error log. Both assemblies are compiled at run time into a fresh
 * temporary folder, which is deleted afterwards even when an assertion fails.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using Microsoft.CSharp;
using RallaVik.Data;
using RallaVik.Desktop.Framework;
using RallaVik.Desktop.Modules.DataGrid;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.DataGrid
{
    public class DataGridModuleTests
    {
        [Fact]
        public void DataGridMessageForADbfEndsInAGridTab()
        {
            using (MetaServerProcess server = MetaServerProcess.Start())
            using (RallaVikConnection connection = server.LoggedOnConnection())
            {
                TestShell shell = new TestShell { Connection = connection };
                // The loader is disposed before the message is sent, yet the shell still lists the
                // module afterwards, so the shell keeps what the loader registered.
                using (DesktopModuleLoader loader = new DesktopModuleLoader(shell))
                {
                    loader.LoadModules(typeof(DataGridForm).Assembly.Location);
                }
                Assert.Equal("DataGrid", Assert.Single(shell.LoadedModules).ModuleName);

                // The message carries the module name, the logged-on connection and a path with an
                // Open verb; the tab title is the file name at the end of that path.
                Assert.True(shell.ProcessDesktopMessage(DesktopMessage.Create("DataGrid", connection, "localhost/data/table.dbf?Open")));
                Form tab = Assert.Single(shell.Tabs);
                Assert.Equal("table.dbf", tab.Text);
                Assert.Equal(3, DataGridFormTests.ShownGrid(tab).Rows.Count);
                // The tab form is not owned by any using block here, so it is disposed explicitly.
                tab.Dispose();
            }

            // A module whose types derive from a library beside it in its folder loads.
            string folder = Path.Combine(Path.GetTempPath(), "modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Sibling.dll must be built first, because compiling Module.dll references it.
                Compile(Path.Combine(folder, "Sibling.dll"), "public class SiblingBase { }");
                Compile(Path.Combine(folder, "Module.dll"), "public class ModuleType : SiblingBase { }", Path.Combine(folder, "Sibling.dll"));
                using (DesktopModuleLoader loader = new DesktopModuleLoader(new TestShell()))
                {
                    loader.LoadModules(Path.Combine(folder, "Module.dll"));
                    // An empty log means the base type in Sibling.dll was resolved from the
                    // module's folder.
                    Assert.Equal(string.Empty, loader.ErrorLog);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void Compile(string output, string source, params string[] references)
        {
            // The constructor takes the references and the output file; GenerateExecutable stays
            // false, so the output is a class library.
            CompilerParameters parameters = new CompilerParameters(references, output);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // CompilerErrorCollection also holds warnings, so a warning fails the test as well.
            Assert.Empty(results.Errors);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RallaVik.Common;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// This class is used to dynamically load modular loadable implementations for the
    /// desktop.  The exported types of each loaded assembly are tested to see if they
    /// implement IDesktopModule; each of these modules is loaded through the shell.
    /// </summary>
    public class DesktopModuleLoader : DisposableResource
    {
        private IDesktopShell shell;  // Modules need a place where to load and be added
        private StringWriter errors;  // Non-null when a load error has been reported
        private List<string> moduleDirectories = new List<string>();  // Registered for resolution

        public DesktopModuleLoader(IDesktopShell shell)
        {
            this.shell = shell;

            // We want anybody who can't find an assembly/dll to check with this loader.
            // This is particularly useful when modules need an embedded assembly to run.

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        #region Dispose Logic

        protected override void DisposeOfManagedResources()
        {
            // A new delegate over the same instance method is equal to the added one, so this
            // removal works.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        #endregion

        #region Access Property

        /// <summary>
        /// This flag is true if load errors were recorded.  The error infromation can be
        /// retrieved with the ErrorLog string and cleared by calling ResetErrorLog.
        /// </summary>
        public bool HasLoadErrors
        {
            // The writer is created lazily by the first logged error, so null means nothing was
            // logged.
            get { return errors != null; }
        }

        /// <summary>
        /// This text value provides the error log information that was detected with a
        /// module load failure.  This information can be cleared by calling the
        /// ResetErrorLog method.
        /// </summary>
        public string ErrorLog
        {
            get { return errors == null ? string.Empty : errors.ToString(); }
        }

        /// <summary>
        /// Resets the error log.  This is used when the shell could render a dialog box
        /// to the user and didn't want them to see the old error image again.
        /// </summary>
        public void ResetErrorLog()
        {
            // Dropping the writer discards the text and also clears HasLoadErrors.
            errors = null;
        }

        #endregion

        #region Load Support

        /// <summary>
        /// This method is used to load all the modules from the specified assembly file.
        /// </summary>
        public void LoadModules(string assemblyFile)
        {
            Type[] types;

            try
            {
                // LoadFile binds by path, so the same library at two paths can load twice as
                // distinct assemblies.
                Assembly asm = Assembly.LoadFile(assemblyFile);

                // If this an assembly load; then we want to register the directory now
                // that it is loaded.

                string dir = Path.GetDirectoryName(assemblyFile);
                // The directory is recorded before the exported types are read, so that base
                // types in sibling libraries of the same folder resolve from it.
                if (!moduleDirectories.Contains(dir)) { moduleDirectories.Add(dir); }
                types = asm.GetExportedTypes();

            }
            catch (Exception ex)
            {
                LogError("Failed to load an assembly file:" + assemblyFile, ex);
                // Types are only scanned if the load above succeeded; a failure is logged and no
                // module is loaded.
                return;
            }

            // Load all modules now from the assembly
            foreach (Type type in types)
            {
                // Load the module using the shell ...
                if (typeof(IDesktopModule).IsAssignableFrom(type))
                {
                    // One failing module is logged and the rest of the assembly still loads.
                    try
                    {
                        shell.LoadModule(type); 
                    }
                    catch (Exception ex)
                    {
                        LogError("Failed to load the desktop module: " + type.FullName, ex);
                    }
                }
            }
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Parse assembly file name from the source
            AssemblyName an = new AssemblyName(args.Name);

            Console.WriteLine("Name = " + args.Name);
            Console.WriteLine("AssemblyName = " + an.Name);

            // First introspect to see if we have already loaded the assembly

            Assembly[] asmList = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in asmList)
            {
                AssemblyName asmName = asm.GetName();
                // The match is by simple name only, so a loaded assembly of any version or key
                // satisfies the request.
                if (an.Name == asmName.Name)
                {
                    Console.WriteLine("Matched to assembly: " + asmName.FullName);
                    return asm;
                }
            }

            // Otherwise look through all modules

            foreach (string moduleDirectory in moduleDirectories)
            {
                // Figure out if our assembly exists in one of our folders
                string modulePath = Path.Combine(moduleDirectory, an.Name + ".dll");
                // This forces ".dll" even when the simple name contains dots, so "A.B" still
                // probes "A.B.dll".
                modulePath = Path.ChangeExtension(modulePath, ".dll");

                Console.WriteLine("Checking for: " + modulePath);

                // Directories are searched in the order their modules loaded; the first hit wins.
                if (File.Exists(modulePath))
                {
                    // Load the assembly; this will force the framework to introspect
                    // it, but it's the only sure-fire way to know.

                    Console.WriteLine("Loading path: " + modulePath);

                    return Assembly.LoadFile(modulePath);
                }
            }
            // Returning null lets the runtime raise its usual load failure.
            return null;
        }

        private void LogError(string error, Exception ex)
        {
            // Entries accumulate until ResetErrorLog; each one is followed by a blank line.
            if (errors == null) { errors = new StringWriter(); }

            errors.WriteLine(error);
            errors.WriteLine("Error Type: " + ex.GetType().Name);
            errors.WriteLine("Error Message: " + ex.Message);
            errors.WriteLine();
        }

        #endregion
    }
}

// Stand-in for DataDynamics ActiveReports: the report's script, compiled in C# for a run.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// The script and the common code become one class whose fields are the named items; its
    /// method "<i>SectionName</i>_Format()" is called each time that section's Format is raised.
    /// </summary>
    internal class ReportScript
    {
        private readonly Dictionary<Section, Action> formatHandlers = new Dictionary<Section, Action>();

        private ReportScript(Type type, IDictionary<string, object> namedItems, SectionCollection sections)
        {
            object instance = Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> item in namedItems)
            {
                type.GetField(item.Key).SetValue(instance, item.Value);
            }
            foreach (Section section in sections)
            {
                MethodInfo method = type.GetMethod(section.Name + "_Format", Type.EmptyTypes);
                if (method != null)
                {
                    formatHandlers[section] = (Action)Delegate.CreateDelegate(typeof(Action), instance, method);
                }
            }
        }

        /// <summary>
        /// Compiles the report's script; null when it has none. A script that does not compile
        /// throws with the compiler's first error and its line in the script.
        /// </summary>
        public static ReportScript Compile(ActiveReport3 report, string code, IDictionary<string, object> namedItems)
        {
            if (string.IsNullOrWhiteSpace(report.Script))
            {
                return null;
            }
            CSharpCodeProvider provider = new CSharpCodeProvider();
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "Microsoft.CSharp.dll" });
            parameters.GenerateInMemory = true;
            StringBuilder source = new StringBuilder("using System;\npublic class ReportScript\n{\n");
            foreach (KeyValuePair<string, object> item in namedItems)
            {
                // A null item can hold anything; the others are typed so that the compiler checks their use.
                Type type = item.Value == null ? null : item.Value.GetType();
                while (type != null && !type.IsVisible)
                {
                    type = type.BaseType;
                }
                // Framework assemblies come by name, above.
                for (Type referenced = type; referenced != null; referenced = referenced.BaseType)
                {
                    if (!referenced.Assembly.GlobalAssemblyCache && !parameters.ReferencedAssemblies.Contains(referenced.Assembly.Location))
                    {
                        parameters.ReferencedAssemblies.Add(referenced.Assembly.Location);
                    }
                }
                string typeName = type == null ? "dynamic" : provider.GetTypeOutput(new CodeTypeReference(type));
                source.Append("public " + typeName + " " + provider.CreateEscapedIdentifier(item.Key) + ";\n");
            }
            source.Append(code).Append("\n#line 1\n").Append(report.Script).Append("\n}\n");
            CompilerResults results = provider.CompileAssemblyFromSource(parameters, source.ToString());
            CompilerError error = results.Errors.Cast<CompilerError>().FirstOrDefault(e => !e.IsWarning);
            if (error != null)
            {
                throw new InvalidOperationException(string.Format("The report script does not compile: line {0}: {1}", error.Line, error.ErrorText));
            }
            return new ReportScript(results.CompiledAssembly.GetType("ReportScript"), namedItems, report.Sections);
        }

        public void Format(Section section)
        {
            Action handler;
            if (formatHandlers.TryGetValue(section, out handler))
            {
                handler();
            }
        }
    }
}

/*
 * Loads the script language's function and statement catalog once, from an XML resource embedded
 * in this assembly, on first access to Singleton. After deserializing, each function and statement
 * is indexed by its upper-cased name in one of two dictionaries. GetFunction, GetStatement,
 * IsFunction and IsStatement all go through Singleton, so the load happens before any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using RallaVik.Common;

namespace RallaVik.Script
{
	public class MetascriptLanguageInfo
	{
		private static MetascriptLanguageInfo singleton;

		private Dictionary<string, MetascriptFunction> functionDictionary;
		private Dictionary<string, MetascriptStatement> statementDictionary;

		private List<MetascriptFunction> functionsList;
		private List<MetascriptStatement> statementsList;

		[XmlArray("Functions")]
		[XmlArrayItem(typeof(MetascriptFunction))]
		public List<MetascriptFunction> FunctionsList
		{
			get { return functionsList; }
			set { functionsList = value; }
		}

		[XmlArray("Statements")]
		[XmlArrayItem(typeof(MetascriptStatement))]
		public List<MetascriptStatement> StatementsList
		{
			get { return statementsList; }
			set { statementsList = value; }
		}

		public static MetascriptLanguageInfo Singleton
		{
			get
			{
				InitializeSingleton();
				return singleton;
			}
		}

		public static MetascriptFunction GetFunction(string name)
		{
			MetascriptFunction function;

			// Keys were stored upper-cased, so a lookup matches only when name is passed in upper
			// case; an undefined name returns null without touching the dictionary.
			if (name.IsDefined() && Singleton.functionDictionary.TryGetValue(name, out function))
				return function;

			return null;
		}

		public static MetascriptStatement GetStatement(string name)
		{
			MetascriptStatement statement;

			if (name.IsDefined() && Singleton.statementDictionary.TryGetValue(name, out statement))
				return statement;

			return null;
		}

		public static bool IsFunction(string name)
		{
			// Dictionary.ContainsKey throws ArgumentNullException for a null name.
			return Singleton.functionDictionary.ContainsKey(name);
		}

		public static bool IsStatement(string name)
		{
			return Singleton.statementDictionary.ContainsKey(name);
		}

		private static void InitializeSingleton()
		{
			// Later calls return at once; the resource is read and indexed only on the first call.
			if (singleton != null)
				return;

			Assembly assembly = Assembly.GetExecutingAssembly();
			Stream stream = assembly.GetManifestResourceStream("RallaVik.Script.MetascriptLanguageInfo.xml");

			XmlSerializer serializer = new XmlSerializer(typeof(MetascriptLanguageInfo));
			using (stream)
			{
				// The serializer builds a new instance and fills FunctionsList and StatementsList
				// from the Functions and Statements arrays.
				singleton = (MetascriptLanguageInfo)serializer.Deserialize(stream);
			}

			foreach (MetascriptFunction function in singleton.FunctionsList)
				singleton.Add(function.Name.ToUpper(), function);

			foreach (MetascriptStatement statement in singleton.StatementsList)
				singleton.Add(statement.Name.ToUpper(), statement);
		}

		private void Add(string functionName, MetascriptFunction function)
		{
			if (functionDictionary == null)
				functionDictionary = new Dictionary<string, MetascriptFunction>();

			functionDictionary.Add(functionName, function);
		}

		private void Add(string statementName, MetascriptStatement statement)
		{
			if (statementDictionary == null)
				statementDictionary = new Dictionary<string, MetascriptStatement>();

			statementDictionary.Add(statementName, statement);
		}
	}
}

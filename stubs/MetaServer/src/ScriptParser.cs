// Stand-in for the RallaVik meta server: reads the metascript statements the client code writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RallaVik.MetaServer
{
	internal class ScriptError : Exception
	{
		public readonly int Line, Column;

		public ScriptError(string message, int line, int column) : base(message)
		{
			Line = line;
			Column = column;
		}
	}

	internal class Token
	{
		public char Kind; // I identifier, N number, S string, P punctuation, E end
		public string Text;
		public int Line, Column;

		public bool Is(string word)
		{
			return (Kind == 'I' || Kind == 'P') && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Splits a script into tokens, each with its line and column (both from 1).
	/// </summary>
	internal static class Tokenizer
	{
		public static List<Token> Split(string script)
		{
			List<Token> tokens = new List<Token>();
			int i = 0, line = 1, lineStart = 0;
			while (true)
			{
				while (i < script.Length && (char.IsWhiteSpace(script[i]) || IsComment(script, i)))
				{
					if (IsComment(script, i))
						while (i < script.Length && script[i] != '\n')
							i++;
					else if (script[i++] == '\n')
					{
						line++;
						lineStart = i;
					}
				}
				Token token = new Token { Line = line, Column = i - lineStart + 1 };
				tokens.Add(token);
				if (i >= script.Length)
				{
					token.Kind = 'E';
					token.Text = string.Empty;
					return tokens;
				}
				char c = script[i];
				int start = i;
				if (char.IsLetter(c) || c == '_')
				{
					while (i < script.Length && (char.IsLetterOrDigit(script[i]) || script[i] == '_'))
						i++;
					token.Kind = 'I';
					token.Text = script.Substring(start, i - start);
				}
				else if (char.IsDigit(c))
				{
					while (i < script.Length && (char.IsDigit(script[i]) || script[i] == '.'))
						i++;
					token.Kind = 'N';
					token.Text = script.Substring(start, i - start);
				}
				else if (c == '\'' || c == '"')
				{
					StringBuilder text = new StringBuilder();
					i++;
					while (true)
					{
						if (i >= script.Length || script[i] == '\n')
							throw new ScriptError("The string is not closed.", token.Line, token.Column);
						if (script[i] == c)
						{
							if (i + 1 < script.Length && script[i + 1] == c)
							{
								text.Append(c);
								i += 2;
								continue;
							}
							i++;
							break;
						}
						text.Append(script[i++]);
					}
					token.Kind = 'S';
					token.Text = text.ToString();
				}
				else
				{
					token.Kind = 'P';
					if (i + 1 < script.Length && (script.Substring(i, 2) == ">=" || script.Substring(i, 2) == "<=" || script.Substring(i, 2) == "<>"))
						i += 2;
					else if ("@;,()=+-*/<>.".IndexOf(c) >= 0)
						i++;
					else
						throw new ScriptError("Unexpected character '" + c + "'.", token.Line, token.Column);
					token.Text = script.Substring(start, i - start);
				}
			}
		}

		private static bool IsComment(string script, int i)
		{
			return i + 1 < script.Length && script[i] == '/' && script[i + 1] == '/';
		}
	}

	/// <summary>
	/// Turns tokens into statements; any statement it can't read is a syntax error at the token
	/// where reading stopped.
	/// </summary>
	internal class ScriptParser
	{
		private readonly List<Token> tokens;
		private int position;

		private ScriptParser(string script)
		{
			tokens = Tokenizer.Split(script);
		}

		public static List<Statement> Parse(string script)
		{
			ScriptParser parser = new ScriptParser(script ?? string.Empty);
			List<Statement> statements = new List<Statement>();
			while (parser.Current.Kind != 'E')
				statements.Add(parser.ParseStatement());
			return statements;
		}

		private Token Current
		{
			get { return tokens[position]; }
		}

		private Token Next()
		{
			return tokens[position++];
		}

		private ScriptError Error(string expected)
		{
			Token token = Current;
			string found = token.Kind == 'E' ? "the end of the script" : "'" + token.Text + "'";
			return new ScriptError("Expected " + expected + " but found " + found + ".", token.Line, token.Column);
		}

		private void Expect(string word)
		{
			if (!Current.Is(word))
				throw Error("'" + word + "'");
			position++;
		}

		private bool Accept(string word)
		{
			if (!Current.Is(word))
				return false;
			position++;
			return true;
		}

		private string Name()
		{
			if (Current.Kind != 'I')
				throw Error("a name");
			return Next().Text;
		}

		private string StringLiteral()
		{
			if (Current.Kind != 'S')
				throw Error("a quoted string");
			return Next().Text;
		}

		/// <summary>
		/// A field name of an INSERT or UPDATE: _COLUMN names the column COLUMN.
		/// </summary>
		private string FieldName()
		{
			string name = Name();
			return name.StartsWith("_") ? name.Substring(1) : name;
		}

		private Statement ParseStatement()
		{
			Token first = Current;
			Statement statement;
			if (Accept("RETURN"))
				statement = new ReturnStatement { Expression = Current.Is(";") ? null : ParseExpression() };
			else if (Accept("DECLARE"))
			{
				Expect("ARGUMENTS");
				DeclareStatement declare = new DeclareStatement();
				do
				{
					Accept("@");
					declare.Names.Add(Name());
				}
				while (Accept(","));
				statement = declare;
			}
			else if (Accept("LET"))
			{
				LetStatement let = new LetStatement();
				Accept("@");
				let.Name = Name();
				Expect("=");
				let.Expression = ParseExpression();
				statement = let;
			}
			else if (Accept("PRINT"))
			{
				PrintStatement print = new PrintStatement();
				do
					print.Expressions.Add(ParseExpression());
				while (Accept(","));
				statement = print;
			}
			else if (Accept("CREATE"))
			{
				if (Accept("HISTORICAL"))
					statement = ParseHistoricalView();
				else
				{
					Expect("VIEW");
					ViewStatement view = new ViewStatement();
					view.Name = Name();
					Expect("AS");
					Expect("SELECT");
					Expect("*");
					Expect("FROM");
					Expect("FILE");
					view.FileName = StringLiteral();
					statement = view;
				}
			}
			else if (Accept("RUN"))
			{
				Expect("METASCRIPT");
				statement = new RunStatement { FileName = StringLiteral() };
			}
			else if (Accept("INSERT"))
			{
				Expect("INTO");
				InsertStatement insert = new InsertStatement();
				insert.Entity = Name();
				Expect("FIELDS");
				do
					insert.Fields.Add(FieldName());
				while (Accept(","));
				Expect("VALUES");
				do
					insert.Values.Add(ParseExpression());
				while (Accept(","));
				if (insert.Fields.Count != insert.Values.Count)
					throw new ScriptError("The INSERT names " + insert.Fields.Count + " fields but gives " + insert.Values.Count + " values.", first.Line, first.Column);
				statement = insert;
			}
			else if (Accept("FETCH"))
			{
				Expect("ABSOLUTE");
				FetchStatement fetch = new FetchStatement();
				fetch.Index = ParseExpression();
				Expect("OF");
				fetch.Entity = Name();
				statement = fetch;
			}
			else if (Accept("UPDATE"))
			{
				UpdateStatement update = new UpdateStatement();
				update.Entity = Name();
				Expect("SET");
				do
				{
					update.Fields.Add(FieldName());
					Expect("=");
					update.Values.Add(ParseExpression());
				}
				while (Accept(","));
				Expect("WHERE");
				Expect("CURRENT");
				statement = update;
			}
			else if (Accept("DELETE"))
			{
				Expect("FROM");
				DeleteStatement delete = new DeleteStatement();
				delete.Entity = Name();
				Expect("WHERE");
				Expect("CURRENT");
				statement = delete;
			}
			else
				throw Error("a statement");
			statement.Line = first.Line;
			statement.Column = first.Column;
			Expect(";");
			return statement;
		}

		/// <summary>
		/// CREATE HISTORICAL VIEW v AS SELECT col = E.A, ... WITH UNITS(n) KIND [WHERE TIME &gt;= a [AND TIME &lt;= b]]
		/// </summary>
		private Statement ParseHistoricalView()
		{
			Expect("VIEW");
			HistoricalViewStatement view = new HistoricalViewStatement();
			view.Name = Name();
			Expect("AS");
			Expect("SELECT");
			do
			{
				string column = Name();
				Expect("=");
				string entity = Name();
				Expect(".");
				view.Columns.Add(new[] { column, entity + "." + Name() });
			}
			while (Accept(","));
			Expect("WITH");
			string units = Name().ToUpperInvariant();
			Expect("(");
			Token count = Current;
			if (count.Kind != 'N')
				throw Error("a number");
			Next();
			Expect(")");
			int n = int.Parse(count.Text, CultureInfo.InvariantCulture);
			if (units.StartsWith("SECOND")) view.Sample = TimeSpan.FromSeconds(n);
			else if (units.StartsWith("MINUTE")) view.Sample = TimeSpan.FromMinutes(n);
			else if (units.StartsWith("HOUR")) view.Sample = TimeSpan.FromHours(n);
			else if (units.StartsWith("DAY")) view.Sample = TimeSpan.FromDays(n);
			else
				throw new ScriptError("Unknown sample units '" + units + "'.", count.Line, count.Column);
			Token kind = Current;
			view.Kind = Name().ToUpperInvariant();
			if (view.Kind != "SAMPLES" && view.Kind != "AVERAGES" && view.Kind != "MAXIMUMS" && view.Kind != "MINIMUMS")
				throw new ScriptError("Unknown historical data type '" + view.Kind + "'.", kind.Line, kind.Column);
			if (Accept("WHERE"))
			{
				do
				{
					Expect("TIME");
					if (Accept(">="))
						view.From = ParseExpression();
					else if (Accept("<="))
						view.To = ParseExpression();
					else
						throw Error("'>=' or '<='");
				}
				while (Accept("AND"));
			}
			return view;
		}

		private Expression ParseExpression()
		{
			Expression left = ParseTerm();
			while (Current.Is("+") || Current.Is("-"))
			{
				Token op = Next();
				left = new BinaryExpression { Operator = op.Text[0], Left = left, Right = ParseTerm(), Line = op.Line, Column = op.Column };
			}
			return left;
		}

		private Expression ParseTerm()
		{
			Expression left = ParseFactor();
			while (Current.Is("*") || Current.Is("/"))
			{
				Token op = Next();
				left = new BinaryExpression { Operator = op.Text[0], Left = left, Right = ParseFactor(), Line = op.Line, Column = op.Column };
			}
			return left;
		}

		private Expression ParseFactor()
		{
			Token token = Current;
			Expression expression;
			if (Accept("-"))
				expression = new BinaryExpression { Operator = '-', Left = new LiteralExpression { Value = Value.Of(0m) }, Right = ParseFactor() };
			else if (Accept("("))
			{
				expression = ParseExpression();
				Expect(")");
			}
			else if (token.Kind == 'N')
			{
				Next();
				decimal number;
				if (!decimal.TryParse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					throw new ScriptError("'" + token.Text + "' is not a number.", token.Line, token.Column);
				expression = new LiteralExpression { Value = Value.Of(number) };
			}
			else if (token.Kind == 'S')
			{
				Next();
				expression = new LiteralExpression { Value = Value.Of(token.Text) };
			}
			else if (Accept("@"))
				expression = new NameExpression { Name = Name(), IsParameter = true };
			else if (token.Kind == 'I')
			{
				string name = Next().Text;
				if (Accept("("))
				{
					CallExpression call = new CallExpression { Function = name.ToUpperInvariant() };
					if (!Current.Is(")"))
					{
						do
							call.Arguments.Add(ParseExpression());
						while (Accept(","));
					}
					Expect(")");
					if (call.Function != "DATE" && call.Function != "DURATION")
						throw new ScriptError("Unknown function '" + name + "'.", token.Line, token.Column);
					expression = call;
				}
				else if (Accept("."))
					expression = new NameExpression { Name = name, Attribute = Name() };
				else
					expression = new NameExpression { Name = name };
			}
			else
				throw Error("a value");
			expression.Line = token.Line;
			expression.Column = token.Column;
			return expression;
		}
	}
}

// Stand-in for the RallaVik meta server: runs the metascript statements it has read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// What one run sees: the shared data, this client's views, the variables and the output.
	/// </summary>
	internal class ScriptContext
	{
		public ServerData Data;
		public Dictionary<string, EntityData> Views;
		public string DefaultEntity;
		public readonly Dictionary<string, Value> Variables = new Dictionary<string, Value>(StringComparer.OrdinalIgnoreCase);
		public readonly StringBuilder Output = new StringBuilder();
		public readonly Dictionary<string, int> CurrentRows = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		public Value Result = Value.Of(string.Empty);
		public bool Returned;
		public int Depth;

		/// <summary>
		/// A view of this client first, then an entity of the data file. Call under the data lock.
		/// </summary>
		public EntityData FindEntity(string name)
		{
			EntityData entity;
			if (Views.TryGetValue(name, out entity) || Data.Entities.TryGetValue(name, out entity))
				return entity;
			return null;
		}

		public void Run(List<Statement> statements)
		{
			foreach (Statement statement in statements)
			{
				try
				{
					statement.Execute(this);
				}
				catch (ScriptError)
				{
					throw;
				}
				catch (Exception exception)
				{
					throw new ScriptError(exception.Message, statement.Line, statement.Column);
				}
				if (Returned)
					return;
			}
		}
	}

	internal abstract class Statement
	{
		public int Line, Column;
		public abstract void Execute(ScriptContext context);

		protected static EntityData Table(ScriptContext context, string name)
		{
			EntityData entity = context.FindEntity(name);
			if (entity == null)
				throw new InvalidOperationException("Unknown entity '" + name + "'.");
			return entity;
		}

		protected static int FieldIndex(EntityData entity, string field)
		{
			int index = entity.Attributes.FindIndex(a => string.Equals(a.Name, field, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
				throw new InvalidOperationException("The entity " + entity.Name + " has no field '" + field + "'.");
			return index;
		}

		/// <summary>
		/// A value stored in a row: null for no value, else the data file's text form.
		/// </summary>
		protected static string Cell(Value value)
		{
			return value.Type == 'N' ? null : value.ToString();
		}

		protected static int CurrentRow(ScriptContext context, EntityData entity)
		{
			int row;
			if (!context.CurrentRows.TryGetValue(entity.Name, out row) || row < 0 || row >= entity.Rows.Count)
				throw new InvalidOperationException("No current row of " + entity.Name + ": FETCH one first.");
			return row;
		}
	}

	internal class ReturnStatement : Statement
	{
		public Expression Expression;

		public override void Execute(ScriptContext context)
		{
			context.Result = Expression == null ? Value.Of(string.Empty) : Expression.Evaluate(context);
			context.Returned = true;
		}
	}

	internal class DeclareStatement : Statement
	{
		public readonly List<string> Names = new List<string>();

		public override void Execute(ScriptContext context)
		{
			foreach (string name in Names)
				if (!context.Variables.ContainsKey(name))
					throw new InvalidOperationException("The argument '" + name + "' was not given.");
		}
	}

	internal class LetStatement : Statement
	{
		public string Name;
		public Expression Expression;

		public override void Execute(ScriptContext context)
		{
			context.Variables[Name] = Expression.Evaluate(context);
		}
	}

	internal class PrintStatement : Statement
	{
		public readonly List<Expression> Expressions = new List<Expression>();

		public override void Execute(ScriptContext context)
		{
			// The client shows the run's text as it is: lines are separated, the last is not ended.
			if (context.Output.Length > 0)
			{
				context.Output.AppendLine();
			}
			context.Output.Append(string.Join(" ", Expressions.Select(e => e.Evaluate(context).ToString())));
		}
	}

	/// <summary>
	/// CREATE VIEW v AS SELECT * FROM FILE 'f': a table read from a file under the root.
	/// </summary>
	internal class ViewStatement : Statement
	{
		public string Name, FileName;

		public override void Execute(ScriptContext context)
		{
			string path = context.Data.MapPath(FileName);
			if (path == null || !File.Exists(path))
				throw new InvalidOperationException("The file '" + FileName + "' does not exist.");
			EntityData view = TableFile.Read(path);
			view.Name = Name.ToUpperInvariant();
			view.TypeName = "VIEW";
			view.Description = FileName;
			lock (context.Data)
				context.Views[view.Name] = view;
		}
	}

	/// <summary>
	/// RUN METASCRIPT 'f': runs a script file under the root with the same variables; a RETURN
	/// in it ends that file only.
	/// </summary>
	internal class RunStatement : Statement
	{
		public string FileName;

		public override void Execute(ScriptContext context)
		{
			string path = context.Data.MapPath(FileName);
			if (path == null || !File.Exists(path))
				throw new InvalidOperationException("The metascript '" + FileName + "' does not exist.");
			if (context.Depth > 16)
				throw new InvalidOperationException("RUN METASCRIPT nests too deep.");
			List<Statement> statements;
			try
			{
				statements = ScriptParser.Parse(File.ReadAllText(path));
			}
			catch (ScriptError error)
			{
				throw new InvalidOperationException(FileName + "(" + error.Line + "," + error.Column + "): " + error.Message);
			}
			context.Depth++;
			try
			{
				context.Run(statements);
			}
			catch (ScriptError error)
			{
				throw new InvalidOperationException(FileName + "(" + error.Line + "," + error.Column + "): " + error.Message);
			}
			finally
			{
				context.Depth--;
				context.Returned = false;
			}
		}
	}

	internal class InsertStatement : Statement
	{
		public string Entity;
		public readonly List<string> Fields = new List<string>();
		public readonly List<Expression> Values = new List<Expression>();

		public override void Execute(ScriptContext context)
		{
			List<Value> values = Values.Select(v => v.Evaluate(context)).ToList();
			lock (context.Data)
			{
				EntityData entity = Table(context, Entity);
				string[] row = new string[entity.Attributes.Count];
				for (int i = 0; i < Fields.Count; i++)
					row[FieldIndex(entity, Fields[i])] = Cell(values[i]);
				entity.Rows.Add(row);
			}
		}
	}

	/// <summary>
	/// FETCH ABSOLUTE n OF e: makes row n (counted from 0, as the data adapter counts) current.
	/// </summary>
	internal class FetchStatement : Statement
	{
		public Expression Index;
		public string Entity;

		public override void Execute(ScriptContext context)
		{
			Value index = Index.Evaluate(context);
			if (index.Type != 'F')
				throw new InvalidOperationException("FETCH ABSOLUTE needs a number.");
			lock (context.Data)
			{
				EntityData entity = Table(context, Entity);
				int row = (int)index.Number;
				if (row < 0 || row >= entity.Rows.Count)
					throw new InvalidOperationException("Row " + row + " of " + entity.Name + " does not exist.");
				context.CurrentRows[entity.Name] = row;
			}
		}
	}

	internal class UpdateStatement : Statement
	{
		public string Entity;
		public readonly List<string> Fields = new List<string>();
		public readonly List<Expression> Values = new List<Expression>();

		public override void Execute(ScriptContext context)
		{
			List<Value> values = Values.Select(v => v.Evaluate(context)).ToList();
			lock (context.Data)
			{
				EntityData entity = Table(context, Entity);
				string[] row = entity.Rows[CurrentRow(context, entity)];
				if (row.Length < entity.Attributes.Count)
					Array.Resize(ref row, entity.Attributes.Count);
				for (int i = 0; i < Fields.Count; i++)
					row[FieldIndex(entity, Fields[i])] = Cell(values[i]);
				entity.Rows[CurrentRow(context, entity)] = row;
			}
		}
	}

	internal class DeleteStatement : Statement
	{
		public string Entity;

		public override void Execute(ScriptContext context)
		{
			lock (context.Data)
			{
				EntityData entity = Table(context, Entity);
				entity.Rows.RemoveAt(CurrentRow(context, entity));
				context.CurrentRows.Remove(entity.Name);
			}
		}
	}

	/// <summary>
	/// CREATE HISTORICAL VIEW: one row per sample period, a TIME column and one column per value,
	/// each the average, maximum or minimum of the history in that period, or for SAMPLES the
	/// last value at or before the period's start. A period without data is null.
	/// </summary>
	internal class HistoricalViewStatement : Statement
	{
		public string Name, Kind;
		public readonly List<string[]> Columns = new List<string[]>();
		public TimeSpan Sample;
		public Expression From, To;

		public override void Execute(ScriptContext context)
		{
			Value from = From == null ? null : From.Evaluate(context);
			Value to = To == null ? null : To.Evaluate(context);
			if ((from != null && from.Type != 'T') || (to != null && to.Type != 'T'))
				throw new InvalidOperationException("TIME is compared with a time stamp.");
			EntityData view = new EntityData { Name = Name.ToUpperInvariant(), TypeName = "HISTORICAL VIEW" };
			view.Attributes.Add(new AttributeData { Name = "TIME", Type = 'T' });
			List<List<KeyValuePair<DateTime, decimal>>> histories = new List<List<KeyValuePair<DateTime, decimal>>>();
			lock (context.Data)
			{
				foreach (string[] column in Columns)
				{
					List<KeyValuePair<DateTime, decimal>> history;
					if (!context.Data.History.TryGetValue(column[1], out history))
						throw new InvalidOperationException("No history is kept for " + column[1] + ".");
					histories.Add(history.OrderBy(h => h.Key).ToList());
					view.Attributes.Add(new AttributeData { Name = column[0], Type = 'F' });
				}
			}
			List<DateTime> times = histories.SelectMany(h => h.Select(p => p.Key)).ToList();
			if (times.Count == 0)
				return;
			DateTime start = from != null ? from.Time : new DateTime(times.Min().Ticks - times.Min().Ticks % Sample.Ticks);
			DateTime end = to != null ? to.Time : times.Max();
			for (DateTime period = start; period <= end; period += Sample)
			{
				string[] row = new string[view.Attributes.Count];
				row[0] = period.ToString(ServerData.TimeFormat, CultureInfo.InvariantCulture);
				for (int i = 0; i < histories.Count; i++)
				{
					DateTime periodEnd = period + Sample;
					List<decimal> inPeriod = histories[i].Where(p => p.Key >= period && p.Key < periodEnd).Select(p => p.Value).ToList();
					decimal? value = null;
					if (Kind == "SAMPLES")
					{
						List<KeyValuePair<DateTime, decimal>> before = histories[i].Where(p => p.Key <= period).ToList();
						if (before.Count > 0)
							value = before.Last().Value;
					}
					else if (inPeriod.Count > 0)
						value = Kind == "MAXIMUMS" ? inPeriod.Max() : Kind == "MINIMUMS" ? inPeriod.Min() : inPeriod.Average();
					row[i + 1] = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : null;
				}
				view.Rows.Add(row);
			}
			lock (context.Data)
				context.Views[view.Name] = view;
		}
	}

	internal abstract class Expression
	{
		public int Line, Column;
		public abstract Value Evaluate(ScriptContext context);
	}

	internal class LiteralExpression : Expression
	{
		public Value Value;

		public override Value Evaluate(ScriptContext context)
		{
			return Value;
		}
	}

	/// <summary>
	/// @p is a parameter; a plain name is a variable or argument, else an attribute of the
	/// default entity, else a named constant (e.g. a colour such as Black) standing for its name;
	/// E.A is the value of attribute A of entity E.
	/// </summary>
	internal class NameExpression : Expression
	{
		public string Name, Attribute;
		public bool IsParameter;

		public override Value Evaluate(ScriptContext context)
		{
			Value value;
			if (Attribute == null && context.Variables.TryGetValue(Name, out value))
				return value;
			if (IsParameter)
				throw new ScriptError("The parameter @" + Name + " was not given.", Line, Column);
			string entityName = Attribute == null ? context.DefaultEntity : Name;
			string attributeName = Attribute ?? Name;
			lock (context.Data)
			{
				EntityData entity = string.IsNullOrEmpty(entityName) ? null : context.FindEntity(entityName);
				AttributeData attribute = entity == null ? null : entity.Find(attributeName);
				if (attribute != null)
					return Value.FromData(attribute.Type, attribute.Value);
			}
			if (Attribute != null)
				throw new ScriptError("Unknown value " + Name + "." + Attribute + ".", Line, Column);
			return Value.Of(Name);
		}
	}

	internal class BinaryExpression : Expression
	{
		public char Operator;
		public Expression Left, Right;

		public override Value Evaluate(ScriptContext context)
		{
			Value left = Left.Evaluate(context), right = Right.Evaluate(context);
			try
			{
				if (Operator == '+' || Operator == '-')
					return Value.Add(left, right, Operator == '-');
				if (left.Type != 'F' || right.Type != 'F')
					throw new InvalidOperationException("Only numbers can be multiplied or divided.");
				return Value.Of(Operator == '*' ? left.Number * right.Number : left.Number / right.Number);
			}
			catch (ScriptError)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw new ScriptError(exception.Message, Line, Column);
			}
		}
	}

	/// <summary>
	/// DATE(year, month, day) and DURATION(hours, minutes, seconds).
	/// </summary>
	internal class CallExpression : Expression
	{
		public string Function;
		public readonly List<Expression> Arguments = new List<Expression>();

		public override Value Evaluate(ScriptContext context)
		{
			List<Value> values = Arguments.Select(argument => argument.Evaluate(context)).ToList();
			if (values.Count != 3 || values.Any(v => v.Type != 'F'))
				throw new ScriptError(Function + " takes three numbers.", Line, Column);
			int a = (int)values[0].Number, b = (int)values[1].Number, c = (int)values[2].Number;
			try
			{
				if (Function == "DATE")
					return Value.Of(new DateTime(a, b, c));
				return Value.Of(new TimeSpan(a, b, c));
			}
			catch (ArgumentException exception)
			{
				throw new ScriptError(exception.Message, Line, Column);
			}
		}
	}
}

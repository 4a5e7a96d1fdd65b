/*
 * Carries a script's result as text together with a type byte and the text the script printed.
 * AcceptVisitor writes the base fields first and then the type, the result and the output, in that
 * order. Process turns the result text into a typed value on the Metascript, chosen by the type
 * byte, and then hands the output to it. Equality and hashing take in all three fields and the
 * base message.
 */
using System;
using System.Globalization;

using RallaVik.Common;
using RallaVik.Serialization;


namespace RallaVik.Data.Messages {
	/// <summary>
	/// Script result sent as text, with a type byte that says how to parse it.
	/// </summary>
	internal class MetascriptExecutionResult: MetaMessage, IMetascriptMessage {
		/// <summary>
		/// Kept as a raw byte, so a value with no MetascriptResultType member still serializes and
		/// reaches the default branch of Process.
		/// </summary>
		private byte resultType;
		private string resultString;
		private string outputString;

		public MetascriptExecutionResult()   {
			TypeID = (uint) MetaObjectType.MetascriptExecutionResultType;
		}

		public byte ResultType	{
			get	{
				return this.resultType;
				}
			set	{
				this.resultType = value;
				}
		}

		public string ResultString	{
			get	{
				return this.resultString;
				}
			set	{
				this.resultString = value;
				}
		}

		public string OutputString	{
			get	{
				return this.outputString;
				}
			set	{
				this.outputString = value;
				}
		}

		public override bool Equals (object o) {
			if (o == null)	{
				return false;
				}
			// Comparing exact types means a subclass instance never equals a plain instance with
			// the same fields.
			if (this.GetType() != o.GetType())	{
				return false;
				}
			MetascriptExecutionResult information = (MetascriptExecutionResult) o;
			if (this.resultType != information.resultType)	{
				return false;
				}
			// String != compares by value, so two null strings count as equal here.
			if (this.resultString != information.resultString)	{
				return false;
				}
			if (this.outputString != information.outputString)	{
				return false;
				}
			return base.Equals(information);
			}

		/// <summary>
		/// A null string hashes as zero.
		/// </summary>
		public override int GetHashCode()	{
			// XOR means swapping the result and output strings gives the same hash, which is
			// allowed but collides.
			int result = resultType.GetHashCode();
			result ^= (resultString == null ? 0 : resultString.GetHashCode());
			result ^= (outputString == null ? 0 : outputString.GetHashCode());
			result ^= base.GetHashCode();
			return result;
			}

		#region Serialization Processing
		public override void AcceptVisitor (IVisitor visitor, MetaFieldInfo field)	{
			if (visitor.StartType(typeof(MetascriptExecutionResult), field))	{
			
				// The base fields must come first, because the field order written here is the
				// wire order.
				base.AcceptVisitor(visitor, null);
				visitor.Process8(MetaInfo.RESULT_TYPE, ref this.resultType);
				visitor.ProcessString(MetaInfo.RESULT_STRING, ref this.resultString);
				visitor.ProcessString(MetaInfo.OUTPUT_STRING, ref this.outputString);
				
				// If this message subtype terminates the length block in the header message, terminate it here.
				if (GetType() == typeof(MetascriptExecutionResult))	{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
					}
				visitor.EndType(typeof(MetascriptExecutionResult), field);
				}
		}
		#endregion
		#region Utility Methods
		
		public MetascriptResultType ExecutionResultType	{
			get	{
				return (MetascriptResultType) this.ResultType;
				}
			set	{
				this.ResultType = (byte) value;
				}
		}

		/// <summary>
		/// Doubles are read with the invariant culture. Time stamps must match "yyyy-MM-dd
		/// HH:mm:ss.fff" exactly, or a FormatException is thrown. Unknown types fall back to a
		/// string. Completion is signalled only after the result is set.
		/// </summary>
		public void Process (Metascript script, IObjectSession session)	{
			switch (this.ExecutionResultType)	{
				case MetascriptResultType.DoubleResultType:
					decimal value;
					// The value is parsed as decimal, not double. AllowThousands accepts "1,234.5"
					// as 1234.5, while text such as "NaN" or values beyond the decimal range fail
					// and are kept as a string.
					if (decimal.TryParse(this.ResultString, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value))	{
						script.SetDecimalResult(value);
						}
					else	{
						script.SetStringResult(this.ResultString);
						}
					break;
				case MetascriptResultType.DurationResultType:
					// Unlike the double case, this has no fallback: bad or null text throws, and
					// TimeSpan.Parse uses the current culture.
					TimeSpan timeSpan = TimeSpan.Parse(this.ResultString);
					script.SetTimeSpanResult(timeSpan);
					break;
				case MetascriptResultType.TimeStampResultType:
					DateTime timeStamp = DateTime.ParseExact(this.ResultString, "yyyy-MM-dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
					script.SetDateTimeResult(timeStamp);
					break;
				case MetascriptResultType.StringResultType:
				default:
					script.SetStringResult(this.ResultString);
					break;
				}
			// This is reached only if parsing did not throw, so a bad duration or time stamp skips
			// completion.
			script.HandleRunCompletion(this.OutputString);
			}
		#endregion

		#region Meta information
		/// <summary>
		/// Hides the base MetaInfo so that BODY_LENGTH stays reachable alongside this type's field
		/// descriptors.
		/// </summary>
		internal new class MetaInfo: MetaMessage.MetaInfo {
			public MetaInfo()	{}

			// Fields
			public readonly static MetaFieldInfo RESULT_TYPE = new MetaFieldInfo(typeof(MetascriptExecutionResult), "resultType", FieldPurpose.Normal, 0);
			public readonly static MetaFieldInfo RESULT_STRING = new MetaFieldInfo(typeof(MetascriptExecutionResult), "resultString", FieldPurpose.Normal, 0);
			public readonly static MetaFieldInfo OUTPUT_STRING = new MetaFieldInfo(typeof(MetascriptExecutionResult), "outputString", FieldPurpose.Normal, 0);

		}
		#endregion
    }
}

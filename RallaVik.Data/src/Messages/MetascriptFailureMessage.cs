/*
 * Extends the server failure with script details: whether it was a syntax error, the line and
 * column it points at, and any output the script produced. The visit appends these four fields
 * after the FailureMessage fields. Because GetType differs from FailureMessage, the inherited
 * visit skips closing the body length, and this class closes it once after its own fields. Process
 * routes the message into the script's conversation as either a syntax error or a runtime error.
 */
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  /// <summary>
  /// Failure raised by a script, either while parsing or while running.
  /// </summary>
  internal class MetascriptFailureMessage : FailureMessage, IMetascriptMessage
  {
    public MetascriptFailureMessage() : base()
    {
      TypeID = (uint)MetaObjectType.MetascriptFailureMessageType;
    }

    bool syntaxError;

    public bool SyntaxError
    {
      get { return syntaxError; }
      set { syntaxError = value; }
    }

    uint lineNumber;

    public uint LineNumber
    {
      get { return lineNumber; }
      set { lineNumber = value; }
    }

    uint columnNumber;

    public uint ColumnNumber
    {
      get { return columnNumber; }
      set { columnNumber = value; }
    }

    string outputString;

    public string OutputString
    {
      get { return outputString; }
      set { outputString = value; }
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      // Because of the exact type check, this never equals a plain FailureMessage that carries the
      // same code and text.
      if (GetType() != o.GetType())
        return false;

      MetascriptFailureMessage other = (MetascriptFailureMessage)o;

      if (this.syntaxError != other.syntaxError)
        return false;

      if (this.lineNumber != other.lineNumber)
        return false;

      if (this.columnNumber != other.columnNumber)
        return false;

      if (this.outputString != other.outputString)
        return false;

      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = syntaxError.GetHashCode()
      ^ lineNumber.GetHashCode()
      ^ columnNumber.GetHashCode()
      ^ (outputString == null ? 0 : outputString.GetHashCode())
      ^ base.GetHashCode();

      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(MetascriptFailureMessage), field))
      {
        // Field order here defines the wire layout after the FailureMessage fields; reordering
        // breaks compatibility with the server.
        base.AcceptVisitor(visitor, null);
        visitor.ProcessBoolean(MetaInfo.SYNTAX_ERROR, ref syntaxError);
        visitor.Process32(MetaInfo.LINE_NUMBER, ref lineNumber);
        visitor.Process32(MetaInfo.COLUMN_NUMBER, ref columnNumber);
        visitor.ProcessString(MetaInfo.OUTPUT_STRING, ref outputString);
        if (GetType() == typeof(MetascriptFailureMessage))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(MetascriptFailureMessage), field);
      }
    }

    public void Process(Metascript script, IObjectSession session)
    {
      // A syntax error ends parsing; any other failure ends the run, and the script output is
      // still handed on.
      if (SyntaxError)
      {
        // The error is stored on the conversation before the script is notified, so that record is
        // already set when SetHasBeenParsed or HandleRunCompletion runs.
        script.Conversation.SyntaxError = this;
        script.SetHasBeenParsed();
      }
      else
      {
        script.Conversation.RuntimeError = this;
        script.HandleRunCompletion(OutputString);
      }
    }

    new internal class MetaInfo : FailureMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }

      /// <summary>
      /// ERROR_CODE, ERROR_MESSAGE and BODY_LENGTH are inherited through FailureMessage.MetaInfo.
      /// These four descriptors add the script fields.
      /// </summary>
      public static readonly MetaFieldInfo SYNTAX_ERROR = new MetaFieldInfo(typeof(MetascriptFailureMessage), "syntaxError");
      public static readonly MetaFieldInfo LINE_NUMBER = new MetaFieldInfo(typeof(MetascriptFailureMessage), "lineNumber");
      public static readonly MetaFieldInfo COLUMN_NUMBER = new MetaFieldInfo(typeof(MetascriptFailureMessage), "columnNumber");
      public static readonly MetaFieldInfo OUTPUT_STRING = new MetaFieldInfo(typeof(MetascriptFailureMessage), "outputString");
    }
  }
}

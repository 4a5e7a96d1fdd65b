using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Tools;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Class which allows reading of DGT objects from an input stream.
    /// </summary>
    public class DgtReader
    {
        /// <summary>
        /// A header has the form "type:label:id". Splitting into at most three parts keeps any
        /// further ':' inside the ID.
        /// </summary>
        private const int NumberOfItemsInObjectHeaderLine = 3;
        /// <summary>
        /// The dictionary is static and lazily filled, so it is shared by all readers, and the
        /// reflection scan runs only once per process.
        /// </summary>
        private static Hashtable dgtDictionary;
        private readonly List<DgtRecoverableException> errors;
        private readonly TextReader reader;
        private readonly char[] objectHeaderSeparators = new[] { ':' };
        private IDgtObject cachedObject;
        private DgtModel dgtModel;
        /// <summary>
        /// The layer is 1-based. Each "END SUB GROUP" line moves on to the next layer, and a line
        /// with an unknown type resets it to 1.
        /// </summary>
        private int currentShapeLayer = 1;
        private int lineNumber;
        /// <summary>
        /// This holds one pushed-back line. When set, it is returned before the stream is read
        /// again.
        /// </summary>
        private string nextLineToRead;

        /// <summary>
        /// Constructs a DGT reader using the specified stream.
        /// </summary>
        /// <param name="input">Source of data.</param>
        public DgtReader(Stream input)
        {
            // Closing or disposing the StreamReader created here closes the caller's stream.
            this.reader = new StreamReader(input);
            this.errors = new List<DgtRecoverableException>();
        }


        /// <summary>
        /// Get the current line number in the file.
        /// </summary>
        public int LineNumber
        {
            get { return this.lineNumber; }
        }


        /// <summary>
        /// Get the list of recoverable errors that have occured while reading data.
        /// </summary>
        public List<DgtRecoverableException> RecoverableErrors
        {
            get { return this.errors; }
        }


        /// <summary>
        /// Read a saved DGT image from the stream and populate the supplied DGT model with the data.
        /// </summary>
        /// <param name="model">Model to read data and populate.</param>
        public void Read(DgtModel model)
        {
            this.dgtModel = model;
            // The model is cleared and the layer and pushed-back line are reset, so the same
            // reader can populate a new model without carrying over state.
            model.Clear();
            this.currentShapeLayer = 1;
            nextLineToRead = null;
            IDgtObject firstObject = ReadObjectHeader();
            // A file may begin without a model header. In that case the first object is loaded now
            // and cached for Read, and the model is told to skip its own header read.
            if (firstObject is DgtModel)
            {
                model.CopyHeaderInfo((DgtModel)firstObject);
            }
            else
            {
                this.cachedObject = firstObject;
                // Unlike Read, a recoverable error from this first load is not caught here and
                // propagates to the caller.
                this.cachedObject.Load(this);
                model.SkipHeaderRead = true;
            }
            model.Load(this);
        }


        /// <summary>
        /// Read a DGT object from the stream and return it.
        /// </summary>
        /// <returns>DGT object that was read or null if stream is empty.</returns>
        public IDgtObject Read()
        {
            IDgtObject nextObject;
            // An object cached by Read(DgtModel) is already loaded. Returning it here keeps it
            // from being loaded twice.
            if (this.cachedObject != null)
            {
                nextObject = this.cachedObject;
                this.cachedObject = null;
            }
            else
            {
                nextObject = ReadObjectHeader();
                if (nextObject != null)
                {
                    try
                    {
                        // Recoverable errors are recorded with the object and line number, and the
                        // object is still returned. Other exceptions propagate.
                        nextObject.Load(this);
                    }
                    catch (DgtRecoverableException ex)
                    {
                        ex.AssociatedObject = nextObject;
                        ex.LineNumber = this.lineNumber;
                        RecoverableErrors.Add(ex);
                    }
                }
            }
            return nextObject;
        }


        private IDgtObject ReadObjectHeader()
        {
            string line;
            bool reinitializeshapeLayer;
            do
            {
                line = ReadRawStringLine();
                if (line == null)
                {
                    return null;
                }
                // These lines only separate sub-groups. They are consumed and counted, and reading
                // goes on to the next header.
                reinitializeshapeLayer = line.IndexOf("END SUB GROUP") >= 0;
                if (reinitializeshapeLayer)
                {
                    currentShapeLayer++;
                }
            }
            while (reinitializeshapeLayer);

            string[] tokens = line.Split(this.objectHeaderSeparators, NumberOfItemsInObjectHeaderLine);
            Type type = GetType(tokens[0]);
            // An unknown type ends the group if the line has "END GROUP", which returns null and
            // stops ReadGroup. Otherwise it is a fatal format error.
            if (type == null)
            {
                currentShapeLayer = 1;
                if (line.IndexOf("END GROUP") >= 0)
                {
                    return null;
                }
                throw new DgtException("Line " + this.lineNumber + ": Unknown DGT type '" + tokens[0] + "' encountered.");
            }

            string label = (tokens.Length > 1) ? tokens[1] : string.Empty;
            string id = (tokens.Length > 2) ? tokens[2] : string.Empty;

            IDgtObject newObject;
            if (type == typeof(DgtModel))
            {
                // The model header fills the model being read instead of creating a new one.
                newObject = this.dgtModel;
            }
            else
            {
                newObject = (IDgtObject)Activator.CreateInstance(type);
                // The model is attached before Label and ID are set, because those setters call
                // the model's CheckLabel and CheckID.
                newObject.RallaVikModel = this.dgtModel;
            }
            newObject.Label = label;
            newObject.ID = id;
            return newObject;
        }

        private Type GetType(string dgtTypeName)
        {
            if (dgtDictionary == null)
            {
                InitializeDgtDictionary();
            }
            return dgtDictionary[dgtTypeName] as Type;
        }


        private static void InitializeDgtDictionary()
        {
            dgtDictionary = new Hashtable();
            Type[] types = Assembly.GetExecutingAssembly().GetTypes();
            foreach (Type t in types)
            {
                // Only concrete IDgtObject classes from this assembly that have a public
                // DgtTypeName are registered. A duplicate name makes Hashtable.Add throw.
                if (t.IsClass && (t.IsAbstract == false) && typeof(IDgtObject).IsAssignableFrom(t))
                {
                    // see if 'DgtTypeName' const has been defined
                    FieldInfo field = t.GetField("DgtTypeName");
                    if (field != null && field.IsPublic)
                    {
                        // see if there is a value
                        var value = field.GetValue(null) as string;
                        if (value != null)
                        {
                            dgtDictionary.Add(value, t);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Read a sequence of comma separted integers from the stream. The number of
        /// values must equal the specified length.
        /// </summary>
        /// <param name="length">The exact number of integers expected.</param>
        /// <returns>Sequence of values read from stream.</returns>
        public int[] ReadIntegers(int length)
        {
            return ReadIntegers(length, length);
        }


        /// <summary>
        /// Read a sequence of comma separted integers from the stream. The number of
        /// values read must be no less than the minimum specified and no greater than the maximum specified.
        /// </summary>
        /// <param name="minimumLength">The minimum number of integers expected.</param>
        /// <param name="maximumLength">The maximum number of integers expected.</param>
        /// <returns>Sequence of values read from stream.</returns>
        public int[] ReadIntegers(int minimumLength, int maximumLength)
        {
            // The array has maximumLength slots. When fewer values are read, the remaining slots
            // stay 0.
            int[] result = new int[maximumLength];
            string line = ReadRawStringLine();
            // A blank line splits into one empty value, which Int32.Parse rejects. At end of
            // stream, line is null and Split throws.
            string[] values = line.Split(',');

            if (values.Length < minimumLength)
            {
                throw new DgtException("Line " + this.lineNumber + ": " + values.Length + " integers were read when at least " + minimumLength + " were expected.");
            }
            if (values.Length > maximumLength)
            {
                throw new DgtException("Line " + this.lineNumber + ": " + values.Length + " integers were read when no more than " + maximumLength + " were expected.");
            }
            for (int i = 0; i < values.Length; i++)
            {
                // Parsing uses the current culture. A non-numeric or overflowing value throws a
                // FormatException or OverflowException, which is not a DgtException.
                result[i] = Int32.Parse(values[i]);
            }
            return result;
        }


        /// <summary>
        /// Read a sequence of comma separted integers from the stream. The number of
        /// values read can be anything.
        /// </summary>
        /// <returns>Sequence of values read from stream.</returns>
        public int[] ReadIntegers()
        {
            string line = ReadRawStringLine();
            string[] values = line.Split(',');
            int[] result = new int[values.Length];
            for(int i = 0; i < values.Length; i++)
            {
                result[i] = Int32.Parse(values[i]);
            }
            return result;
        }

        #region ReadString()

        /// <summary>
        /// Reads a string from the stream. Supports writing string continuation, in which the supplied string
        /// ends with one or more blanks, followed by a backslash character. Any lines in which the final non-blank
        /// character is a backslash will be continued on the next line as if it was part of the original string. The
        /// backslash and blanks before it are not included in the returned string. So for example, 'deep \' will be
        /// interpreted as the string 'deep '.
        /// </summary>
        /// <returns>String read from  stream.</returns>
        public string ReadString()
        {
            string line;
            StringBuilder stringBuilder = null;
            bool continueNextLine;
            do
            {
                line = ReadRawStringLine();
                int continuationCharPosition = GetContinuationCharPosition(line);
                if (continuationCharPosition >= 0)
                {
                    continueNextLine = true;
                    line = line.Substring(0, continuationCharPosition);
                }
                else
                {
                    continueNextLine = false;
                }
                if (continueNextLine || stringBuilder != null)
                {
                    if (stringBuilder == null)
                    {
                        stringBuilder = new StringBuilder(line);
                    }
                    else
                    {
                        stringBuilder.Append(line);
                    }
                    // Every line of a continued string gets a '\n', including the last one. For
                    // example, "a \" followed by "b" gives "a b\n", while a single line gets no
                    // newline.
                    stringBuilder.Append('\n');
                }
            }
            while (continueNextLine);
            // A string without continuation is returned as read, and is null at end of stream.
            return stringBuilder != null ? stringBuilder.ToString() : line;
        }

        /// <summary>
        /// Read a complete line (i.e. CRLF) from the input stream. If a line buffer has been stored it will service the read
        /// instead of reading from the stream.
        /// </summary>
        /// <returns>The string read from the stream.</returns>
        public string ReadRawStringLine()
        {
            string line;
            if (this.nextLineToRead != null)
            {
                line = this.nextLineToRead;
                this.nextLineToRead = null;
            }
            else
            {
                line = this.reader.ReadLine();
                // The count only goes up for physical reads, so a line that was pushed back is not
                // counted twice.
                this.lineNumber++;
            }
            return line;
        }


        /// <summary>
        /// Save the supplied line in a local buffer. Using this method alerts the reader that on the next call to
        /// 'ReadRawStringLine', the reader should return the supplied string rather than read from the input stream.
        /// </summary>
        /// <param name="line">The line to save in the reader's line buffer.</param>
        public void UndoReadRawStringLine(string line)
        {
            this.nextLineToRead = line;
        }


        /// <summary>
        /// Check whether the final non-blank character in a line is a backslash. If so return the position of the
        /// backslash.
        /// </summary>
        /// <param name="line">The line to check.</param>
        /// <returns>The position of the continuation (backslash) character, or -1 if there is none.</returns>
        private int GetContinuationCharPosition(string line)
        {
            if( line != null && line.Length > 0 )
            {
                int index = line.Length - 1;
                // The scan goes back over trailing whitespace only. The first non-blank character
                // decides the result.
                do
                {
                    char lastChar = line[index];
                    if( lastChar == '\\')
                    {
                        return index;
                    }
                    if( char.IsWhiteSpace(lastChar) == false )
                    {
                        return -1;
                    }
                    index--;
                }
                while( index >= 0);
            }
            return -1;
        }
        #endregion


        /// <summary>
        /// Internal method only
        /// </summary>
        /// <param name="group">Group to read.</param>
        public void ReadGroup(Group group)
        {
            IDgtObject obj;
            do
            {
                // Reading stops at the first null, which comes from "END GROUP" or end of stream.
                obj = Read();
                IDgtStaticObject staticObject = obj as IDgtStaticObject;
                if (staticObject != null)
                {
                    group.AppendChild((INode)staticObject);
                    // The layer is applied after the child is appended. It overrides the value
                    // loaded from the file with the layer counted by the reader.
                    staticObject.ShapeLayer = this.currentShapeLayer;
                }
                else if (obj != null)
                {
                    // locate and relate to proper dynamic object
                    DgtRecoverableException ex = new DgtRecoverableException("Failed to add object " + obj.GetType().Name + " to DGT group " + group + ".");
                    ex.AssociatedObject = obj;
                    ex.LineNumber = this.lineNumber;
                    this.errors.Add(ex);
                }
            }
            while (obj != null);
            // An empty group cannot be selected, so it cannot be picked as an invisible shape.
            if (group.ChildCount == 0)
            {
                group.EditStyle.AllowSelect = false;
            }
        }
    }
}

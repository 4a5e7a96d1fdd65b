using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RallaVik.Common;
using RallaVik.Data;

namespace RallaVik.Script
{
    /// <summary>
    /// Edits one metascript, from a file or from a Metascript property of an object, in a text
    /// box with an output panel below it, and runs it on the server.
    /// </summary>
    public class MetascriptEditControl : UserControl
    {
        /// <summary>
        /// The owning editor form, or null when the control stands on its own; it is the sender
        /// of MetascriptSaved and provides Server Save As.
        /// </summary>
        internal MetascriptEditor metascriptEditor;

        private RichTextBox textBox;
        private Splitter splitter;
        private TextBox outputBox;
        private Timer runTimer;
        private FindReplaceForm findReplaceForm;

        private IRallaVikConnectionHost connectionHost;
        private IFile editedFile;
        private object editedObject;
        private PropertyDescriptor editedProperty;
        private bool isModified;
        private bool outputPanelVisible;

        // Undo keeps whole earlier texts; lastText is the text as it stood after the last change.
        // Selections are measured by SelectedText, as Mono's SelectionLength counts each line
        // break in the selection twice.
        private Stack<string> undoStack = new Stack<string>();
        private Stack<string> redoStack = new Stack<string>();
        private string lastText = string.Empty;
        private bool changingText;

        private List<int> bookmarks = new List<int>();

        private RallaVik.Data.Metascript runningScript;
        private bool runRequested;

        private string[] printLines;
        private int printLine;

        public MetascriptEditControl()
        {
            textBox = new RichTextBox();
            textBox.Dock = DockStyle.Fill;
            textBox.AcceptsTab = true;
            textBox.WordWrap = false;
            textBox.DetectUrls = false;
            textBox.Font = new Font(FontFamily.GenericMonospace, 10F);
            textBox.TextChanged += new EventHandler(HandleTextChanged);

            splitter = new Splitter();
            splitter.Dock = DockStyle.Bottom;

            outputBox = new TextBox();
            outputBox.Dock = DockStyle.Bottom;
            outputBox.Multiline = true;
            outputBox.ReadOnly = true;
            outputBox.ScrollBars = ScrollBars.Both;
            outputBox.WordWrap = false;
            outputBox.Height = 120;
            outputBox.Font = textBox.Font;
            outputBox.Visible = false;
            splitter.Visible = false;

            // The fill control goes in first, so the docked panel and splitter take their room
            // before it.
            Controls.Add(textBox);
            Controls.Add(splitter);
            Controls.Add(outputBox);

            runTimer = new Timer();
            runTimer.Interval = 100;
            runTimer.Tick += new EventHandler(HandleRunTimerTick);
        }

        public event EventHandler ParentFormShouldClose;
        public event EventHandler MetascriptSaved;
        public event EventHandler OutputPanelToggled;
        public event EventHandler ShowDataGridRequested;
        public event EventHandler MetascriptRunComplete;

        /// <summary>
        /// Gets or sets the script source, its lines split by "\n". Setting it loads a new text:
        /// the undo history is cleared and the control is not modified.
        /// </summary>
        public override string Text
        {
            get { return textBox.Text; }
            set
            {
                changingText = true;
                textBox.Text = (value ?? string.Empty).Replace("\r\n", "\n");
                changingText = false;
                lastText = textBox.Text;
                undoStack.Clear();
                redoStack.Clear();
                bookmarks.Clear();
                isModified = false;
            }
        }

        public IRallaVikConnectionHost ConnectionHost
        {
            get { return connectionHost; }
            set { connectionHost = value; }
        }

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; }
        }

        /// <summary>
        /// Shows or hides the output panel; a change raises OutputPanelToggled.
        /// </summary>
        public bool OutputPanelVisible
        {
            get { return outputPanelVisible; }
            set
            {
                if (outputPanelVisible == value)
                    return;
                outputPanelVisible = value;
                outputBox.Visible = value;
                splitter.Visible = value;
                if (OutputPanelToggled != null)
                    OutputPanelToggled(this, EventArgs.Empty);
            }
        }

        public IFile EditedFile
        {
            get { return editedFile; }
        }

        public object EditedObject
        {
            get { return editedObject; }
        }

        public PropertyDescriptor EditedProperty
        {
            get { return editedProperty; }
        }

        #region Opening and saving

        /// <summary>
        /// Opens a script file. A local file that does not exist yet is a new, empty script that
        /// Save writes under that name. A failed open throws while the control has no window,
        /// otherwise it is reported and the parent form is asked to close.
        /// </summary>
        public void Edit(IFile file)
        {
            editedFile = file;
            editedObject = null;
            editedProperty = null;
            if (file.IsLocal && !File.Exists(file.FileName))
            {
                Text = string.Empty;
                return;
            }
            file.FileDataReceived += new CommsReplyHandler(HandleFileDataReceived);
            file.StartFileOpen();
        }

        private void HandleFileDataReceived(object sender, CommsReplyArgs args)
        {
            IFile file = (IFile)sender;
            if (file != editedFile || !args.Completed)
                return;
            file.FileDataReceived -= new CommsReplyHandler(HandleFileDataReceived);
            if (!args.Succeeded)
            {
                if (!IsHandleCreated)
                    throw new RallaVikException(args.ErrorMessage);
                MessageBox.Show(args.ErrorMessage, "Metascript File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (ParentFormShouldClose != null)
                    ParentFormShouldClose(this, EventArgs.Empty);
                return;
            }
            Text = new StreamReader(file.FileContents, Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// Edits the Metascript held by the property of the instance; Save writes it back.
        /// </summary>
        public void Edit(object instance, PropertyDescriptor property)
        {
            editedFile = null;
            editedObject = instance;
            editedProperty = property;
            Text = ((Metascript)property.GetValue(instance)).SourceCode;
        }

        /// <summary>
        /// Writes the script into the edited object, or into the edited file as UTF-8 text.
        /// A file save finishes in HandleFileDataSent, at once for a local file, and when the
        /// server replies for a remote one. With neither, it asks for a local file.
        /// </summary>
        public void Save()
        {
            if (editedObject != null)
            {
                editedProperty.SetValue(editedObject, new Metascript(Text));
                OnMetascriptSaved();
            }
            else if (editedFile != null)
            {
                editedFile.FileDataSent += new CommsReplyHandler(HandleFileDataSent);
                editedFile.StartFileSave(new MemoryStream(new UTF8Encoding(false).GetBytes(Text)));
            }
            else
            {
                LocalSaveAs();
            }
        }

        private void HandleFileDataSent(object sender, CommsReplyArgs args)
        {
            IFile file = (IFile)sender;
            if (!args.Completed)
                return;
            file.FileDataSent -= new CommsReplyHandler(HandleFileDataSent);
            if (!args.Succeeded)
            {
                MessageBox.Show(args.ErrorMessage, "Metascript Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (file == editedFile)
                OnMetascriptSaved();
        }

        private void OnMetascriptSaved()
        {
            isModified = false;
            if (MetascriptSaved != null)
                MetascriptSaved(metascriptEditor != null ? (object)metascriptEditor : this, EventArgs.Empty);
        }

        public void LocalSaveAs()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Metascripts (*.ms)|*.ms";
                dialog.DefaultExt = Metascript.Extension;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                editedObject = null;
                editedFile = new LocalFile(dialog.FileName);
            }
            Save();
        }

        /// <summary>
        /// Saves on the server under the path the owning editor asks for; only editors that
        /// support it offer this.
        /// </summary>
        public void ServerSaveAs()
        {
            if (metascriptEditor == null || !metascriptEditor.SupportsServerSaveAs)
                return;
            string path = metascriptEditor.ShowServerSaveAsDialog();
            if (path == null)
                return;
            editedObject = null;
            editedFile = new RemoteFile(connectionHost.Connection, path);
            Save();
        }

        /// <summary>
        /// Asks whether to save a modified script; false means the caller should not go on
        /// (Cancel, or a save that has not finished).
        /// </summary>
        public bool SaveChanges()
        {
            if (!isModified)
                return true;
            string name = editedFile != null ? editedFile.Title : "the metascript";
            DialogResult result = MessageBox.Show("Save the changes to " + name + "?", "Metascript",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                Save();
                return !isModified;
            }
            return result == DialogResult.No;
        }

        public void ExportHTML(string path)
        {
            File.WriteAllText(path, "<html><body><pre>" + WebUtility.HtmlEncode(Text) + "</pre></body></html>");
        }

        public void ExportRTF(string path)
        {
            textBox.SaveFile(path, RichTextBoxStreamType.RichText);
        }

        #endregion

        #region Editing

        private void HandleTextChanged(object sender, EventArgs e)
        {
            if (changingText || textBox.Text == lastText)
                return;
            undoStack.Push(lastText);
            redoStack.Clear();
            lastText = textBox.Text;
            isModified = true;
        }

        /// <summary>
        /// Puts in a whole new text as one undoable change, unless it is the same, and selects
        /// the given range.
        /// </summary>
        private void ChangeText(string text, int selectionStart, int selectionLength)
        {
            if (text != lastText)
            {
                undoStack.Push(lastText);
                redoStack.Clear();
                RestoreText(text);
            }
            textBox.Select(selectionStart, selectionLength);
        }

        private void RestoreText(string text)
        {
            changingText = true;
            textBox.Text = text;
            changingText = false;
            lastText = textBox.Text;
            isModified = true;
        }

        public void Undo()
        {
            if (undoStack.Count == 0)
                return;
            redoStack.Push(lastText);
            RestoreText(undoStack.Pop());
        }

        public void Redo()
        {
            if (redoStack.Count == 0)
                return;
            undoStack.Push(lastText);
            RestoreText(redoStack.Pop());
        }

        public void Cut()
        {
            textBox.Cut();
        }

        public void Copy()
        {
            textBox.Copy();
        }

        public void Paste()
        {
            textBox.Paste();
        }

        /// <summary>
        /// Deletes the selection, or the character after the caret when nothing is selected.
        /// </summary>
        public void Delete()
        {
            int start = textBox.SelectionStart;
            int length = Math.Max(textBox.SelectedText.Length, Math.Min(1, Text.Length - start));
            ChangeText(Text.Remove(start, length), start, 0);
        }

        /// <summary>
        /// Applies the change to every line the selection touches, as one undoable change, and
        /// selects the changed lines. A selection ending at the start of a line leaves that line
        /// alone.
        /// </summary>
        private void ChangeSelectedLines(Converter<string, string> change)
        {
            string text = Text;
            int start = textBox.SelectionStart;
            int end = start + textBox.SelectedText.Length;
            if (end > start && text[end - 1] == '\n')
                end--;
            int first = start == 0 ? 0 : text.LastIndexOf('\n', start - 1) + 1;
            int last = text.IndexOf('\n', end);
            if (last < 0)
                last = text.Length;
            string[] lines = text.Substring(first, last - first).Split('\n');
            string changed = string.Join("\n", Array.ConvertAll(lines, change));
            ChangeText(text.Substring(0, first) + changed + text.Substring(last), first, changed.Length);
        }

        public void IncreaseIndent()
        {
            ChangeSelectedLines(delegate(string line) { return "\t" + line; });
        }

        /// <summary>
        /// Removes one tab, or up to four spaces, from the start of each line.
        /// </summary>
        public void DecreaseIndent()
        {
            ChangeSelectedLines(delegate(string line)
            {
                if (line.StartsWith("\t"))
                    return line.Substring(1);
                int spaces = 0;
                while (spaces < 4 && spaces < line.Length && line[spaces] == ' ')
                    spaces++;
                return line.Substring(spaces);
            });
        }

        public void Comment()
        {
            ChangeSelectedLines(delegate(string line) { return "//" + line; });
        }

        /// <summary>
        /// Removes the first "//" of each line that starts with one after its indentation.
        /// </summary>
        public void Uncomment()
        {
            ChangeSelectedLines(delegate(string line)
            {
                int index = line.Length - line.TrimStart().Length;
                return string.CompareOrdinal(line, index, "//", 0, 2) == 0 ? line.Remove(index, 2) : line;
            });
        }

        /// <summary>
        /// Selects the next occurrence after the selection, going round to the start; false when
        /// there is none.
        /// </summary>
        internal bool FindNext(string find, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int index = Text.IndexOf(find, Math.Min(textBox.SelectionStart + textBox.SelectedText.Length, Text.Length), comparison);
            if (index < 0)
                index = Text.IndexOf(find, comparison);
            if (index < 0)
                return false;
            textBox.Select(index, find.Length);
            textBox.ScrollToCaret();
            return true;
        }

        /// <summary>
        /// Replaces the selection when it is an occurrence, then finds the next one.
        /// </summary>
        internal bool Replace(string find, string replacement, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int start = textBox.SelectionStart;
            if (string.Equals(textBox.SelectedText, find, comparison))
                ChangeText(Text.Remove(start, textBox.SelectedText.Length).Insert(start, replacement), start + replacement.Length, 0);
            return FindNext(find, matchCase);
        }

        /// <summary>
        /// Replaces every occurrence as one undoable change and returns how many there were.
        /// </summary>
        internal int ReplaceAll(string find, string replacement, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            StringBuilder result = new StringBuilder();
            string text = Text;
            int count = 0;
            int from = 0;
            int index;
            while ((index = text.IndexOf(find, from, comparison)) >= 0)
            {
                result.Append(text, from, index - from).Append(replacement);
                from = index + find.Length;
                count++;
            }
            if (count > 0)
                ChangeText(result.Append(text, from, text.Length - from).ToString(), 0, 0);
            return count;
        }

        public void Find()
        {
            ShowFindReplace(false);
        }

        public void FindAndReplace()
        {
            ShowFindReplace(true);
        }

        private void ShowFindReplace(bool replace)
        {
            if (findReplaceForm == null || findReplaceForm.IsDisposed)
                findReplaceForm = new FindReplaceForm(this);
            findReplaceForm.Open(replace, textBox.SelectedText);
        }

        /// <summary>
        /// Asks for a line number and puts the caret at the start of that line.
        /// </summary>
        public void Goto()
        {
            string[] line = Ask("Go To Line", new string[] { "Line number:" }, new string[] { (CurrentLine + 1).ToString() });
            int number;
            if (line != null && int.TryParse(line[0], out number))
                GotoLine(number - 1);
        }

        /// <summary>
        /// Asks for one value per label in a small modal window; null when it is cancelled.
        /// </summary>
        private string[] Ask(string title, string[] labels, string[] values)
        {
            using (Form form = new Form())
            {
                TextBox[] boxes = new TextBox[labels.Length];
                for (int i = 0; i < labels.Length; i++)
                {
                    Label label = new Label();
                    label.Text = labels[i];
                    label.SetBounds(10, 13 + 28 * i, 100, 20);
                    boxes[i] = new TextBox();
                    boxes[i].SetBounds(115, 10 + 28 * i, 150, 20);
                    boxes[i].Text = values[i];
                    form.Controls.Add(label);
                    form.Controls.Add(boxes[i]);
                }
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(190, 10 + 28 * labels.Length, 75, 24);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(275, 44 + 28 * labels.Length);
                if (form.ShowDialog(this) != DialogResult.OK)
                    return null;
                return Array.ConvertAll(boxes, delegate(TextBox box) { return box.Text; });
            }
        }

        private int CurrentLine
        {
            get { return textBox.GetLineFromCharIndex(textBox.SelectionStart); }
        }

        /// <summary>
        /// Puts the caret at the start of the zero-based line; the selection covers the line
        /// when select is set.
        /// </summary>
        private void GotoLine(int line, bool select = false)
        {
            int start = textBox.GetFirstCharIndexFromLine(line);
            if (start < 0)
                return;
            int end = Text.IndexOf('\n', start);
            textBox.Select(start, select ? (end < 0 ? Text.Length : end) - start : 0);
            textBox.ScrollToCaret();
            textBox.Focus();
        }

        #endregion

        #region Bookmarks

        public void BookmarkToggle()
        {
            int line = CurrentLine;
            if (!bookmarks.Remove(line))
            {
                bookmarks.Add(line);
                bookmarks.Sort();
            }
        }

        /// <summary>Goes to the first bookmark below the caret's line, or round to the first.</summary>
        public void NextBookmark()
        {
            if (bookmarks.Count == 0)
                return;
            int line = CurrentLine;
            int next = bookmarks.FindIndex(delegate(int bookmark) { return bookmark > line; });
            GotoLine(bookmarks[next < 0 ? 0 : next]);
        }

        /// <summary>Goes to the last bookmark above the caret's line, or round to the last.</summary>
        public void PreviousBookmark()
        {
            if (bookmarks.Count == 0)
                return;
            int line = CurrentLine;
            int previous = bookmarks.FindLastIndex(delegate(int bookmark) { return bookmark < line; });
            GotoLine(bookmarks[previous < 0 ? bookmarks.Count - 1 : previous]);
        }

        public void ClearBookmarks()
        {
            bookmarks.Clear();
        }

        #endregion

        #region Printing

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument document = new PrintDocument();
            document.DocumentName = editedFile != null ? editedFile.Title : "Metascript";
            document.BeginPrint += delegate { printLines = Text.Split('\n'); printLine = 0; };
            document.PrintPage += new PrintPageEventHandler(PrintPage);
            return document;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            float y = e.MarginBounds.Top;
            float height = textBox.Font.GetHeight(e.Graphics);
            while (printLine < printLines.Length && y + height <= e.MarginBounds.Bottom)
            {
                e.Graphics.DrawString(printLines[printLine++].TrimEnd('\r').Replace("\t", "    "), textBox.Font, Brushes.Black, e.MarginBounds.Left, y);
                y += height;
            }
            e.HasMorePages = printLine < printLines.Length;
        }

        public void Print()
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = CreatePrintDocument();
                if (dialog.ShowDialog() == DialogResult.OK)
                    dialog.Document.Print();
            }
        }

        public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = CreatePrintDocument();
                dialog.ShowDialog();
            }
        }

        #endregion

        #region Running

        /// <summary>
        /// Starts the script on the server, logging on first when needed and asking for the
        /// values of the arguments it declares ("DECLARE ARGUMENTS a, b;"). The timer then drives
        /// the connection until the script is parsed (a syntax error ends the run) and has run.
        /// MetascriptRunComplete is raised however the run ends.
        /// </summary>
        public void ExecuteMetascript()
        {
            try
            {
                if (connectionHost == null)
                    throw new RallaVikException("There is no server connection to run the metascript on.");
                if (connectionHost.Connection == null || !connectionHost.Connection.LoggedIn)
                    connectionHost.LoginIfNeeded();
                if (connectionHost.Connection == null || !connectionHost.Connection.LoggedIn)
                    throw new RallaVikException("The metascript was not run: not logged on to a server.");
                // The arguments the script declares are asked for and given as numbers where they
                // read as numbers, else as text.
                string[] arguments = Regex.Match(Text, @"DECLARE\s+ARGUMENTS\s+([^;]*);", RegexOptions.IgnoreCase).Groups[1].Value.Split(new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                string[] values = arguments.Length == 0 ? arguments : Ask("Metascript Arguments", arguments, new string[arguments.Length]);
                if (values == null)
                    throw new RallaVikException("The metascript was not run.");
                ShowOutput("Running...");
                runRequested = false;
                runningScript = connectionHost.Connection.CreateMetascript(Text);
                for (int i = 0; i < arguments.Length; i++)
                {
                    decimal number;
                    runningScript.SetParameter(arguments[i], decimal.TryParse(values[i], NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? (object)number : values[i]);
                }
                runningScript.RunCompleted += new EventHandler(HandleRunCompleted);
                runTimer.Start();
            }
            catch (Exception ex)
            {
                ShowOutput(ex.Message);
                FinishRun();
            }
        }

        private void HandleRunTimerTick(object sender, EventArgs e)
        {
            try
            {
                connectionHost.Connection.CommunicateIfNeeded();
                if (runningScript == null || runRequested || !runningScript.HasBeenParsed)
                    return;
                if (runningScript.HasSyntaxError)
                {
                    ShowOutput("Syntax error on line " + runningScript.SyntaxErrorLine + ": " + runningScript.SyntaxError);
                    GotoLine(runningScript.SyntaxErrorLine - 1, true);
                    FinishRun();
                    return;
                }
                runRequested = true;
                runningScript.Run();
            }
            catch (Exception ex)
            {
                ShowOutput(ex.Message);
                FinishRun();
            }
        }

        private void HandleRunCompleted(object sender, EventArgs e)
        {
            RallaVik.Data.Metascript script = (RallaVik.Data.Metascript)sender;
            if (script != runningScript)
                return;
            string output = script.TextOutput.TrimEnd('\r', '\n');
            string result = script.HasError
                ? "Error on line " + script.ErrorLine + ": " + script.Error
                : "Result: " + script.Result;
            ShowOutput(output + (output.Length > 0 ? Environment.NewLine : string.Empty) + result);
            FinishRun();
        }

        /// <summary>
        /// Stops a running script; its output so far is dropped.
        /// </summary>
        public void CancelMetascript()
        {
            if (runningScript == null)
                return;
            ShowOutput("The metascript was cancelled.");
            FinishRun();
        }

        private void FinishRun()
        {
            runTimer.Stop();
            if (runningScript != null)
            {
                runningScript.Dispose();
                runningScript = null;
            }
            if (MetascriptRunComplete != null)
                MetascriptRunComplete(this, EventArgs.Empty);
        }

        private void ShowOutput(string text)
        {
            outputBox.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            OutputPanelVisible = true;
        }

        /// <summary>
        /// The output panel's text: the last run's output and result or error.
        /// </summary>
        internal string OutputText
        {
            get { return outputBox.Text; }
        }

        #endregion

        internal void OnShowDataGridRequested(object sender, EventArgs e)
        {
            if (ShowDataGridRequested != null)
                ShowDataGridRequested(sender, e);
        }
    }
}

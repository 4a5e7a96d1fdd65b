using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using RallaVik.Desktop.Framework;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// Form-based implementation of <see cref="IDesktopModule"/>.
    /// </summary>
    /// <remarks>
    /// Inherit from <see cref="DesktopModule"/> to create a new shell module.
    /// </remarks>
    public class DesktopModule : Form, IDesktopModule
    {
        #region Member fields

        /// <summary>
        /// Set only by the shell-taking constructor and never reassigned, so it stays null for
        /// forms created by the designer constructor.
        /// </summary>
        private IDesktopShell shell;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for use by Windows Forms serializer only. (Do not use this constructor directly.)
        /// </summary>
        public DesktopModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor that gets a reference to the Desktop Shell.
        /// </summary>
        /// <param name="desktopShell">Reference to the Desktop Shell.</param>
        public DesktopModule(IDesktopShell desktopShell)
        {
            InitializeComponent();
            this.shell = desktopShell;
        }

        #endregion

        /// <summary>
        /// Gets a reference to the Desktop Shell. This property is only
        /// available while the module is loaded.
        /// </summary>
        /// <returns>The current shell.</returns>
        public IDesktopShell Shell
        {
            get { return shell; }
        }

        /// <summary>
        /// Get the form that should be used as source for tool strip items.
        /// </summary>
        /// <returns>Form for tool strip items.</returns>
        public System.Windows.Forms.Form GetToolStripSourceForm()
        {
            // Toolbar items are taken from this module's own form.
            return this;
        }

        #region IDesktopModules implementation

        /// <summary>
        /// Gets the name (or short string) used to refer to the module.
        /// </summary>
        /// <returns>The module name.</returns>
        /// <remarks>
        /// Name should be unique and should correspond to the proper
        /// name of the module assembly.
        /// </remarks>
        public virtual string ModuleName
        {
            get { return this.EmptyString; }
        }

        /// <summary>
        /// Gets the module title (a more descriptive string intended for long messages).
        /// </summary>
        /// <returns>The module title.</returns>
        public virtual string Title
        {
            get { return this.EmptyString; }
        }

        /// <summary>
        /// Gets the module version.
        /// </summary>
        /// <returns>The version number as a string. (Example: "1.5.3.341")</returns>
        public virtual string Version
        {
            get { return this.EmptyString; }
        }

        /// <summary>
        /// Gets a descriptive string about the module.
        /// </summary>
        /// <returns>The module description.</returns>
        public virtual string Description
        {
            get { return this.EmptyString; }
        }

        /// <summary>
        /// Process messages sent to this module by another module or the Desktop Shell.
        /// </summary>
        /// <param name="message">The DesktopMessage to process.</param>
        /// <returns>Boolean success (true) or failure (false) of message processing.</returns>
        public virtual bool ProcessDesktopMessage(DesktopMessage message)
        {
            // Needs a shell. A module built with the parameterless constructor has a null Shell,
            // and a null message also fails here before anything is noted.
            Shell.Note("The '" + this.ModuleName + "' module received a " +
                message.ModuleName + " message but does not support message processing.");
            return true;
        }

        /// <summary>
        /// Process the command line parameters sent to the shell.
        /// </summary>
        /// <param name="parameters">String array with command line parameters.</param>
        public virtual void ProcessCommandLine(string[] parameters)
        {
        }

        /// <summary>
        /// Called on a module by the Desktop Shell as a notification. 
        /// </summary>
        public virtual void HandleShellLoaded()
        {
        }

        /// <summary>
        /// Backing value for the four identity properties. In design mode it returns an empty
        /// string, so the designer can host a derived form that lacks overrides. At run time, any
        /// of these properties left un-overridden throws ModuleException.
        /// </summary>
        private string EmptyString
        {
            get
            {
                // Reads DesignMode, which stays false until the form is sited. A derived class
                // that reads these properties in its own constructor therefore throws even inside
                // the designer.
                if (this.DesignMode)
                    return string.Empty;
                else
                    throw new ModuleException("IDesktopModule properties must be overridden in classes deriving from DesktopModule.");
            }
        }

        /// <summary>
        /// Gets the help (.chm) file that appears when F1 is pressed while module is active.
        /// </summary>
        /// <returns>File name with extension.</returns>
        public virtual string HelpFile
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the help topic that appears when F1 is pressed while module is active.
        /// </summary>
        /// <returns>Topic name.</returns>
        public virtual string TopicName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Display the help from HelpFile and Topic properties. 
        /// </summary>
        public virtual void ShowHelp()
        {
            // An empty or null HelpFile makes F1 do nothing. Without a topic, the help opens at
            // its table of contents.
            if (!string.IsNullOrEmpty(this.HelpFile))
            {
                if (string.IsNullOrEmpty(this.TopicName))
                    Help.ShowHelp(this, this.HelpFile, HelpNavigator.TableOfContents);
                else
                    Help.ShowHelp(this, this.HelpFile, HelpNavigator.Topic, this.TopicName);
            }
        }
        #endregion

        /// <summary>
        /// Overriden to insure dispose is called correctly.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on the explicit Dispose path, never when
            // finalizing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always creates the container that Dispose releases. Both constructors must call this
        /// before anything else.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "DesktopModuleForm";
        }
    }
}

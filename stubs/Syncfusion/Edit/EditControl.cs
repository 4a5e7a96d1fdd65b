// Stand-in for Syncfusion Windows Forms: Syncfusion.Windows.Forms.Edit.EditControl, a source text
// editor, here a plain multi-line TextBox that edits text without colouring.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;

namespace Syncfusion.Windows.Forms.Edit
{
    public class EditControl : TextBox, ISupportInitialize
    {
        private Config configurator = new Config();
        private StatusBarSettings statusBarSettings = new StatusBarSettings();
        private XmlElement language;

        public EditControl()
        {
            Multiline = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new Font(FontFamily.GenericMonospace, 9F);
        }

        public Config Configurator
        {
            get { return configurator; }
            set { configurator = value; }
        }

        /// <summary>The configuration element of the language applied last, or null.</summary>
        public XmlElement Language
        {
            get { return language; }
        }

        /// <summary>Selects the named language of the Configurator; throws when it has none of that name.</summary>
        public void ApplyConfiguration(string languageName)
        {
            XmlElement found = configurator.GetLanguage(languageName);
            if (found == null)
                throw new ArgumentException("The configuration has no language named " + languageName + ".");
            language = found;
        }

        public StatusBarSettings StatusBarSettings
        {
            get { return statusBarSettings; }
        }

        public Color LineNumbersColor { get; set; }
        public Font LineNumbersFont { get; set; }
        public bool ShowOutliningCollapsers { get; set; }
        public int VisualColumn { get; set; }
        public bool SaveOnClose { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

// Stand-in for DataDynamics ActiveReports: Section, a band of a report, and the report's sections.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace DataDynamics.ActiveReports
{
    public enum SectionType
    {
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        GroupFooter,
        PageFooter,
        ReportFooter,
    }

    /// <summary>
    /// A band of the report; Format is raised each time the band is about to be drawn, after its
    /// bound controls have their values.
    /// </summary>
    public class Section
    {
        private readonly ControlCollection controls;

        public Section(SectionType type, string name)
        {
            Type = type;
            Name = name;
            Height = type == SectionType.Detail ? 1f : 0.25f;
            Visible = true;
            BackColor = Color.Transparent;
            DataField = string.Empty;
            controls = new ControlCollection(this);
        }

        public string Name { get; set; }

        [Browsable(false)]
        public SectionType Type { get; private set; }

        public float Height { get; set; }
        public bool Visible { get; set; }
        public Color BackColor { get; set; }

        /// <summary>
        /// For a group header: the field whose change starts a new group.
        /// </summary>
        public string DataField { get; set; }

        [Browsable(false)]
        public ControlCollection Controls
        {
            get { return controls; }
        }

        public event EventHandler Format;

        internal void OnFormat()
        {
            if (Format != null)
            {
                Format(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class SectionCollection : Collection<Section>
    {
        /// <summary>
        /// The first section of the type, or null.
        /// </summary>
        internal Section Find(SectionType type)
        {
            foreach (Section section in this)
            {
                if (section.Type == type)
                {
                    return section;
                }
            }
            return null;
        }
    }
}

// Stand-in for DataDynamics ActiveReports: the designer's actions, events and selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Design
{
    /// <summary>
    /// The commands a host runs on the designer with Designer.ExecuteAction.
    /// </summary>
    public enum DesignerAction
    {
        PageSetup,
        ReportSettings,
        RefreshLayout,
        ViewGrid,
        EditUndo,
        EditRedo,
        EditCut,
        EditCopy,
        EditPaste,
        EditDelete,
        ReorderGroups,
        InsertReportHF,
        InsertPageHF,
        InsertGroupHF,
        FormatAlignLeft,
        FormatAlignCenter,
        FormatAlignRight,
        FormatAlignTop,
        FormatAlignMiddle,
        FormatAlignBottom,
        FormatAlignToGrid,
        FormatSizeSameWidth,
        FormatSizeSameHeight,
        FormatSizeBoth,
        FormatSpaceEquallyHorizontal,
        FormatSpaceIncreaseHorizontal,
        FormatSpaceDecreaseHorizontal,
        FormatSpaceRemoveHorizontal,
        FormatSpaceEquallyVertical,
        FormatSpaceIncreaseVertical,
        FormatSpaceDecreaseVertical,
        FormatSpaceRemoveVertical,
        FormatFontBold,
        FormatFontItalic,
        FormatFontUnderline,
        FormatTextAlignLeft,
        FormatTextAlignCenter,
        FormatTextAlignRight,
        FormatTextAlignJustify,
        FormatRTFBullets,
        FormatRTFIndent,
        FormatRTFOutdent,
        FormatOrderBringToFront,
        FormatOrderSendToBack,
        FormatBorder,
    }

    public enum LayoutChangeType
    {
        /// <summary>
        /// A layout was loaded, or controls were inserted or pasted into it.
        /// </summary>
        New,
        ControlDelete,
        ControlChange,
        SectionChange,
    }

    public class LayoutChangedArgs : EventArgs
    {
        public LayoutChangedArgs(LayoutChangeType type)
        {
            Type = type;
        }

        public LayoutChangeType Type { get; private set; }
    }

    public delegate void LayoutChangedEventHandler(object sender, LayoutChangedArgs e);

    public delegate void SelectionChangedEventHandler();

    /// <summary>
    /// Raised when the data source icon of the detail section is clicked; Cancel stops the
    /// designer's own handling, which is none.
    /// </summary>
    public class DataSourceIconClickEventArgs : CancelEventArgs
    {
    }

    public delegate void DataSourceIconClickEventHandler(object sender, DataSourceIconClickEventArgs e);

    /// <summary>
    /// The selected objects: report controls, a section or the report.
    /// </summary>
    public class Selection : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        internal List<object> Items
        {
            get { return items; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

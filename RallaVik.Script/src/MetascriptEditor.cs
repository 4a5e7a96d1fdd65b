/*
 * Hosts a MetascriptEditControl inside a form whose Syncfusion menus and toolbars forward each
 * command to that control. The control is not built in the constructor but on the first read of
 * EditControl. Until then, an object-property Edit pair, one pending MetascriptSaved add and one
 * remove, and the connection host are held in temp fields. The allowEditControlToLoad flag
 * switches the proxy members from storing into those fields to forwarding to the control. Running
 * a script flips the menu into a running state that is undone when the control reports completion,
 * and closing asks the control to save changes.
 */
using System;
using System.Windows.Forms;
using RallaVik.Data;

namespace RallaVik.Script
{
    /// <summary>
    /// Edits Metascripts using a Syncfusion edit control.
    /// </summary>
    public class MetascriptEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the image list, which is created with this container, and is disposed in Dispose
        /// when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Owns all five bars and every menu item; each item's CategoryIndex indexes the Categories
        /// list, filled in the order Main Menu, File, Edit, Text, View, Export, so CategoryIndex 5
        /// files the export items under Export.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager childBarManager;
        /// <summary>
        /// Supplies item icons by ImageIndex from the form's resources; for example, ImageIndex 26
        /// on runScriptItem selects the entry keyed "runScript.png".
        /// </summary>
        private System.Windows.Forms.ImageList barImageList;
        /// <summary>
        /// Main menu bar holding File, Edit, View (parentBarItem1) and Text, in that order.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar2;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem fileItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem editItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem undoItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem redoItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem cutItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem copyItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem pasteItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem deleteItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem selectAllItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem findReplaceItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem gotoItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem printItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem printPreviewItem;
        /// <summary>
        /// Toolbar repeating the eight items of the Text menu.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar3;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem commentSelectionItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem uncommentSelectionItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem toggleBookmarkItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem nextBookmarkItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem previousBookmarkItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem clearBookmarksItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem textItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem increaseIndentItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem decreaseIndentItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem findItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem saveItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem saveAsItem;
        /// <summary>
        /// Toolbar with save, save as, print and print preview.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar fileBar;
        /// <summary>
        /// The View menu, holding the data grid and output panel items.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem1;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem showDataGridItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem serverItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem serverSaveAsItem;
        /// <summary>
        /// The Export submenu placed under File, holding the HTML and RTF export items.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem2;
        /// <summary>
        /// Toolbar repeating the two export items.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar4;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem exportHTMLItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem exportRTFItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem runScriptItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem outputPanelItem;
        /// <summary>
        /// Starts hidden and is shown only between PerformRun and RunFinished.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem cancelScriptItem;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // True when called through Dispose(); false on the finalizer path, where other managed
            // objects must not be touched.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs on both paths; the base Form disposes the child controls in its Controls
            // collection.
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetascriptEditor));
            this.childBarManager = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this);
            this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childBarManager, "Main Menu");
            this.fileItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.serverItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.serverSaveAsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.saveItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.saveAsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.parentBarItem2 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.exportHTMLItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.exportRTFItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.printItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.printPreviewItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.runScriptItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.cancelScriptItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.editItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.undoItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.redoItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.cutItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.copyItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.pasteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.deleteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.findItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.findReplaceItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.gotoItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.parentBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.showDataGridItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.outputPanelItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.textItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.increaseIndentItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.decreaseIndentItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.commentSelectionItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.uncommentSelectionItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.toggleBookmarkItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.nextBookmarkItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.previousBookmarkItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.clearBookmarksItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.bar2 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childBarManager, "Edit");
            this.bar3 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childBarManager, "Text");
            this.fileBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childBarManager, "File");
            this.bar4 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childBarManager, "Export");
            this.barImageList = new System.Windows.Forms.ImageList(this.components);
            this.selectAllItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            ((System.ComponentModel.ISupportInitialize)(this.childBarManager)).BeginInit();
            this.SuspendLayout();
            // 
            // childBarManager
            // 
            this.childBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("childBarManager.BarPositionInfo")));
            this.childBarManager.Bars.Add(this.bar1);
            this.childBarManager.Bars.Add(this.bar2);
            this.childBarManager.Bars.Add(this.bar3);
            this.childBarManager.Bars.Add(this.fileBar);
            this.childBarManager.Bars.Add(this.bar4);
            this.childBarManager.Categories.Add("Main Menu");
            this.childBarManager.Categories.Add("File");
            this.childBarManager.Categories.Add("Edit");
            this.childBarManager.Categories.Add("Text");
            this.childBarManager.Categories.Add("View");
            this.childBarManager.Categories.Add("Export");
            this.childBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
            this.childBarManager.Form = this;
            this.childBarManager.ImageList = this.barImageList;
            this.childBarManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.increaseIndentItem,
            this.decreaseIndentItem,
            this.commentSelectionItem,
            this.fileItem,
            this.uncommentSelectionItem,
            this.toggleBookmarkItem,
            this.nextBookmarkItem,
            this.editItem,
            this.previousBookmarkItem,
            this.clearBookmarksItem,
            this.undoItem,
            this.redoItem,
            this.cutItem,
            this.copyItem,
            this.pasteItem,
            this.deleteItem,
            this.selectAllItem,
            this.findReplaceItem,
            this.gotoItem,
            this.printItem,
            this.printPreviewItem,
            this.textItem,
            this.findItem,
            this.saveItem,
            this.saveAsItem,
            this.parentBarItem1,
            this.showDataGridItem,
            this.serverItem,
            this.serverSaveAsItem,
            this.parentBarItem2,
            this.exportHTMLItem,
            this.exportRTFItem,
            this.runScriptItem,
            this.outputPanelItem,
            this.cancelScriptItem});
            // 
            // bar1
            // 
            this.bar1.BarName = "Main Menu";
            this.bar1.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(115));
            this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.fileItem,
            this.editItem,
            this.parentBarItem1,
            this.textItem});
            this.bar1.Manager = this.childBarManager;
            // 
            // fileItem
            // 
            this.fileItem.CategoryIndex = 0;
            this.fileItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.fileItem.ID = "&File";
            this.fileItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.serverItem,
            this.saveItem,
            this.saveAsItem,
            this.parentBarItem2,
            this.printItem,
            this.printPreviewItem,
            this.runScriptItem,
            this.cancelScriptItem});
            this.fileItem.SeparatorIndices.AddRange(new int[] {
            0,
            1,
            4,
            6});
            this.fileItem.Text = "&File";
            // 
            // serverItem
            // 
            this.serverItem.CategoryIndex = 1;
            this.serverItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.serverItem.ID = "Server";
            this.serverItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.serverSaveAsItem});
            this.serverItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
            this.serverItem.Text = "Server";
            // 
            // serverSaveAsItem
            // 
            this.serverSaveAsItem.CategoryIndex = 1;
            this.serverSaveAsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.serverSaveAsItem.ID = "Save As...";
            this.serverSaveAsItem.ImageIndex = 23;
            this.serverSaveAsItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
            this.serverSaveAsItem.Text = "Save As...";
            this.serverSaveAsItem.Tooltip = "Save on Server as...";
            this.serverSaveAsItem.Click += new System.EventHandler(this.PerformServerSaveAs);
            // 
            // saveItem
            // 
            this.saveItem.CategoryIndex = 1;
            this.saveItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.saveItem.ID = "&Save";
            this.saveItem.ImageIndex = 19;
            this.saveItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.saveItem.Text = "&Save";
            this.saveItem.Click += new System.EventHandler(this.PerformSave);
            // 
            // saveAsItem
            // 
            this.saveAsItem.CategoryIndex = 1;
            this.saveAsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.saveAsItem.ID = "Save &As ...";
            this.saveAsItem.ImageIndex = 20;
            this.saveAsItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.saveAsItem.Text = "Save &As...";
            this.saveAsItem.Click += new System.EventHandler(this.PerformSaveAs);
            // 
            // parentBarItem2
            // 
            this.parentBarItem2.CategoryIndex = 0;
            this.parentBarItem2.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.parentBarItem2.ID = "Export_1";
            this.parentBarItem2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.exportHTMLItem,
            this.exportRTFItem});
            this.parentBarItem2.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
            this.parentBarItem2.Text = "Export";
            // 
            // exportHTMLItem
            // 
            this.exportHTMLItem.CategoryIndex = 5;
            this.exportHTMLItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.exportHTMLItem.ID = "Save as HTML";
            this.exportHTMLItem.ImageIndex = 24;
            this.exportHTMLItem.Text = "Save As HTML...";
            this.exportHTMLItem.Click += new System.EventHandler(this.ExportButtonsClicked);
            // 
            // exportRTFItem
            // 
            this.exportRTFItem.CategoryIndex = 5;
            this.exportRTFItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.exportRTFItem.ID = "Save as RTF";
            this.exportRTFItem.ImageIndex = 25;
            this.exportRTFItem.Text = "Save As RTF...";
            this.exportRTFItem.Click += new System.EventHandler(this.ExportButtonsClicked);
            // 
            // printItem
            // 
            this.printItem.CategoryIndex = 1;
            this.printItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.printItem.ID = "&Print...";
            this.printItem.ImageIndex = 8;
            this.printItem.Text = "&Print...";
            this.printItem.Click += new System.EventHandler(this.PerformPrint);
            // 
            // printPreviewItem
            // 
            this.printPreviewItem.CategoryIndex = 1;
            this.printPreviewItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.printPreviewItem.ID = "Print Preview...";
            this.printPreviewItem.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("printPreviewItem.Image")));
            this.printPreviewItem.Text = "Print Preview...";
            this.printPreviewItem.Click += new System.EventHandler(this.PerformPrintPreview);
            // 
            // runScriptItem
            // 
            this.runScriptItem.CategoryIndex = 1;
            this.runScriptItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.runScriptItem.ID = "&Run Metascript";
            this.runScriptItem.ImageIndex = 26;
            this.runScriptItem.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.runScriptItem.Text = "&Run Metascript";
            this.runScriptItem.Click += new System.EventHandler(this.PerformRun);
            // 
            // cancelScriptItem
            // 
            this.cancelScriptItem.CategoryIndex = 1;
            this.cancelScriptItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cancelScriptItem.ID = "&Cancel Metascript";
            this.cancelScriptItem.ImageIndex = 2;
            this.cancelScriptItem.Text = "&Cancel Metascript";
            this.cancelScriptItem.Visible = false;
            this.cancelScriptItem.Click += new System.EventHandler(this.PerformCancelRun);
            // 
            // editItem
            // 
            this.editItem.CategoryIndex = 0;
            this.editItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.editItem.ID = "Edit";
            this.editItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.undoItem,
            this.redoItem,
            this.cutItem,
            this.copyItem,
            this.pasteItem,
            this.deleteItem,
            this.findItem,
            this.findReplaceItem,
            this.gotoItem});
            this.editItem.SeparatorIndices.AddRange(new int[] {
            2,
            6});
            this.editItem.Text = "Edit";
            // 
            // undoItem
            // 
            this.undoItem.CategoryIndex = 2;
            this.undoItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.undoItem.ID = "Undo";
            this.undoItem.ImageIndex = 6;
            this.undoItem.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.undoItem.Text = "Undo";
            this.undoItem.Click += new System.EventHandler(this.PerformUndo);
            // 
            // redoItem
            // 
            this.redoItem.CategoryIndex = 2;
            this.redoItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.redoItem.ID = "Redo";
            this.redoItem.ImageIndex = 7;
            this.redoItem.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.redoItem.Text = "Redo";
            this.redoItem.Click += new System.EventHandler(this.PerformRedo);
            // 
            // cutItem
            // 
            this.cutItem.CategoryIndex = 2;
            this.cutItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cutItem.ID = "Cut";
            this.cutItem.ImageIndex = 1;
            this.cutItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.cutItem.Text = "Cut";
            this.cutItem.Click += new System.EventHandler(this.PerformCut);
            // 
            // copyItem
            // 
            this.copyItem.CategoryIndex = 2;
            this.copyItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.copyItem.ID = "Copy";
            this.copyItem.ImageIndex = 0;
            this.copyItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.copyItem.Text = "Copy";
            this.copyItem.Click += new System.EventHandler(this.PerformCopy);
            // 
            // pasteItem
            // 
            this.pasteItem.CategoryIndex = 2;
            this.pasteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.pasteItem.ID = "Paste";
            this.pasteItem.ImageIndex = 4;
            this.pasteItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.pasteItem.Text = "Paste";
            this.pasteItem.Click += new System.EventHandler(this.PerformPaste);
            // 
            // deleteItem
            // 
            this.deleteItem.CategoryIndex = 2;
            this.deleteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.deleteItem.ID = "Delete";
            this.deleteItem.ImageIndex = 2;
            this.deleteItem.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.deleteItem.Text = "Delete";
            this.deleteItem.Click += new System.EventHandler(this.PerformDelete);
            // 
            // findItem
            // 
            this.findItem.CategoryIndex = 2;
            this.findItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.findItem.ID = "Find";
            this.findItem.ImageIndex = 3;
            this.findItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.findItem.Text = "Find";
            this.findItem.Click += new System.EventHandler(this.PerformFind);
            // 
            // findReplaceItem
            // 
            this.findReplaceItem.CategoryIndex = 2;
            this.findReplaceItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.findReplaceItem.ID = "Find and Replace";
            this.findReplaceItem.ImageIndex = 18;
            this.findReplaceItem.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
            this.findReplaceItem.Text = "Find and Replace";
            this.findReplaceItem.Click += new System.EventHandler(this.PerformFindAndReplace);
            // 
            // gotoItem
            // 
            this.gotoItem.CategoryIndex = 2;
            this.gotoItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.gotoItem.ID = "Goto";
            this.gotoItem.ImageIndex = 5;
            this.gotoItem.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            this.gotoItem.Text = "Goto";
            this.gotoItem.Click += new System.EventHandler(this.PerformGoto);
            // 
            // parentBarItem1
            // 
            this.parentBarItem1.CategoryIndex = 0;
            this.parentBarItem1.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.parentBarItem1.ID = "View";
            this.parentBarItem1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.showDataGridItem,
            this.outputPanelItem});
            this.parentBarItem1.SeparatorIndices.AddRange(new int[] {
            0});
            this.parentBarItem1.Text = "View";
            // 
            // showDataGridItem
            // 
            this.showDataGridItem.CategoryIndex = 4;
            this.showDataGridItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.showDataGridItem.ID = "Show &Data Grid";
            this.showDataGridItem.ImageIndex = 21;
            this.showDataGridItem.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
            this.showDataGridItem.Text = "Show &Data Grid";
            this.showDataGridItem.Click += new System.EventHandler(this.ShowDataGrid);
            // 
            // outputPanelItem
            // 
            this.outputPanelItem.CategoryIndex = 4;
            this.outputPanelItem.Checked = false;
            this.outputPanelItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.outputPanelItem.ID = "&Output Panel";
            this.outputPanelItem.ImageIndex = 27;
            this.outputPanelItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.outputPanelItem.Text = "&Output Panel";
            this.outputPanelItem.Click += new System.EventHandler(this.ToggleOutputPanel);
            // 
            // textItem
            // 
            this.textItem.CategoryIndex = 0;
            this.textItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textItem.ID = "Text";
            this.textItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.increaseIndentItem,
            this.decreaseIndentItem,
            this.commentSelectionItem,
            this.uncommentSelectionItem,
            this.toggleBookmarkItem,
            this.nextBookmarkItem,
            this.previousBookmarkItem,
            this.clearBookmarksItem});
            this.textItem.SeparatorIndices.AddRange(new int[] {
            2,
            4});
            this.textItem.Text = "Text";
            // 
            // increaseIndentItem
            // 
            this.increaseIndentItem.CategoryIndex = 3;
            this.increaseIndentItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.increaseIndentItem.ID = "Increase Indent";
            this.increaseIndentItem.ImageIndex = 13;
            this.increaseIndentItem.Text = "Increase Indent";
            this.increaseIndentItem.Click += new System.EventHandler(this.PerformIncreaseIndent);
            // 
            // decreaseIndentItem
            // 
            this.decreaseIndentItem.CategoryIndex = 3;
            this.decreaseIndentItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.decreaseIndentItem.ID = "Decrease Indent";
            this.decreaseIndentItem.ImageIndex = 12;
            this.decreaseIndentItem.Text = "Decrease Indent";
            this.decreaseIndentItem.Click += new System.EventHandler(this.PerformDecreaseIndent);
            // 
            // commentSelectionItem
            // 
            this.commentSelectionItem.CategoryIndex = 3;
            this.commentSelectionItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.commentSelectionItem.ID = "Comment Selection";
            this.commentSelectionItem.ImageIndex = 11;
            this.commentSelectionItem.Text = "Comment Selection";
            this.commentSelectionItem.Click += new System.EventHandler(this.PerformComment);
            // 
            // uncommentSelectionItem
            // 
            this.uncommentSelectionItem.CategoryIndex = 3;
            this.uncommentSelectionItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.uncommentSelectionItem.ID = "Uncomment Selection";
            this.uncommentSelectionItem.ImageIndex = 17;
            this.uncommentSelectionItem.Text = "Uncomment Selection";
            this.uncommentSelectionItem.Click += new System.EventHandler(this.PerformUncomment);
            // 
            // toggleBookmarkItem
            // 
            this.toggleBookmarkItem.CategoryIndex = 3;
            this.toggleBookmarkItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.toggleBookmarkItem.ID = "Toggle Bookmark";
            this.toggleBookmarkItem.ImageIndex = 14;
            this.toggleBookmarkItem.Text = "Toggle Bookmark";
            this.toggleBookmarkItem.Click += new System.EventHandler(this.PerformBookmarkToggle);
            // 
            // nextBookmarkItem
            // 
            this.nextBookmarkItem.CategoryIndex = 3;
            this.nextBookmarkItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.nextBookmarkItem.ID = "Next Bookmark";
            this.nextBookmarkItem.ImageIndex = 15;
            this.nextBookmarkItem.Text = "Next Bookmark";
            this.nextBookmarkItem.Click += new System.EventHandler(this.PerformNextBookmark);
            // 
            // previousBookmarkItem
            // 
            this.previousBookmarkItem.CategoryIndex = 3;
            this.previousBookmarkItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.previousBookmarkItem.ID = "Previous Bookmark";
            this.previousBookmarkItem.ImageIndex = 16;
            this.previousBookmarkItem.Text = "Previous Bookmark";
            this.previousBookmarkItem.Click += new System.EventHandler(this.PerformPreviousBookmark);
            // 
            // clearBookmarksItem
            // 
            this.clearBookmarksItem.CategoryIndex = 3;
            this.clearBookmarksItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.clearBookmarksItem.ID = "Clear Bookmarks";
            this.clearBookmarksItem.ImageIndex = 10;
            this.clearBookmarksItem.Text = "Clear Bookmarks";
            this.clearBookmarksItem.Click += new System.EventHandler(this.PerformClearBookmarks);
            // 
            // bar2
            // 
            this.bar2.BarName = "Edit";
            this.bar2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.undoItem,
            this.redoItem,
            this.cutItem,
            this.copyItem,
            this.pasteItem,
            this.findItem,
            this.findReplaceItem,
            this.gotoItem});
            this.bar2.Manager = this.childBarManager;
            // 
            // bar3
            // 
            this.bar3.BarName = "Text";
            this.bar3.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.increaseIndentItem,
            this.decreaseIndentItem,
            this.commentSelectionItem,
            this.uncommentSelectionItem,
            this.toggleBookmarkItem,
            this.nextBookmarkItem,
            this.previousBookmarkItem,
            this.clearBookmarksItem});
            this.bar3.Manager = this.childBarManager;
            // 
            // fileBar
            // 
            this.fileBar.BarName = "File";
            this.fileBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.saveItem,
            this.saveAsItem,
            this.printItem,
            this.printPreviewItem});
            this.fileBar.Manager = this.childBarManager;
            // 
            // bar4
            // 
            this.bar4.BarName = "Export";
            this.bar4.Caption = "Export";
            this.bar4.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.exportHTMLItem,
            this.exportRTFItem});
            this.bar4.Manager = this.childBarManager;
            // 
            // barImageList
            // 
            this.barImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("barImageList.ImageStream")));
            this.barImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.barImageList.Images.SetKeyName(0, "");
            this.barImageList.Images.SetKeyName(1, "");
            this.barImageList.Images.SetKeyName(2, "");
            this.barImageList.Images.SetKeyName(3, "");
            this.barImageList.Images.SetKeyName(4, "");
            this.barImageList.Images.SetKeyName(5, "");
            this.barImageList.Images.SetKeyName(6, "");
            this.barImageList.Images.SetKeyName(7, "");
            this.barImageList.Images.SetKeyName(8, "");
            this.barImageList.Images.SetKeyName(9, "");
            this.barImageList.Images.SetKeyName(10, "");
            this.barImageList.Images.SetKeyName(11, "");
            this.barImageList.Images.SetKeyName(12, "");
            this.barImageList.Images.SetKeyName(13, "");
            this.barImageList.Images.SetKeyName(14, "");
            this.barImageList.Images.SetKeyName(15, "");
            this.barImageList.Images.SetKeyName(16, "");
            this.barImageList.Images.SetKeyName(17, "");
            this.barImageList.Images.SetKeyName(18, "");
            this.barImageList.Images.SetKeyName(19, "");
            this.barImageList.Images.SetKeyName(20, "");
            this.barImageList.Images.SetKeyName(21, "");
            this.barImageList.Images.SetKeyName(22, "");
            this.barImageList.Images.SetKeyName(23, "");
            this.barImageList.Images.SetKeyName(24, "html.png");
            this.barImageList.Images.SetKeyName(25, "rtf.png");
            this.barImageList.Images.SetKeyName(26, "runScript.png");
            this.barImageList.Images.SetKeyName(27, "outputWindow.png");
            // 
            // selectAllItem
            // 
            this.selectAllItem.CategoryIndex = 2;
            this.selectAllItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.selectAllItem.ID = "Select All";
            this.selectAllItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.selectAllItem.Text = "Select All";
            // 
            // MetascriptEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(790, 632);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MetascriptEditor";
            this.Activated += new System.EventHandler(this.MetascriptEditor_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.childBarManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Instantiates a MetascriptEditor.
        /// </summary>
        public MetascriptEditor()
        {
            // Must come first, because Initialize sets the visibility and enabled state of menu
            // items that InitializeComponent creates.
            InitializeComponent();
            // With a null host, tempHost stays null and the control later receives a null
            // ConnectionHost.
            Initialize(null);
        }

        /// <summary>
        /// Instantiates a MetascriptEditor.
        /// </summary>
        /// <param name="host">A connection host that contains the
        /// information needed to request RallaVik documents from
        /// the server.</param>
        public MetascriptEditor(IRallaVikConnectionHost host)
        {
            InitializeComponent();
            // The host is only stored here; it reaches the control when EditControl is first read.
            Initialize(host);
        }

        // Controls the show data grid check box default state.  
        static bool defaultShowDataGridEnabled;

        /// <summary>
        /// Gets or sets whether the Show Data Grid menu item
        /// is visible for editors opened after the setting 
        /// changes.  Also controls the toolbar button on
        /// MetascriptEditor instances.
        /// </summary>
        /// <remarks>
        /// The default value is false.
        /// </remarks>
        public static bool DefaultShowDataGridEnabled
        { 
            get
            {
                return defaultShowDataGridEnabled;
            }
            set
            {
                defaultShowDataGridEnabled = value;
            }
        }

		///<summary>
		/// Gets or sets whether the Show Data Grid menu is visible.
		/// </summary>
        public bool ShowDataGridEnabled
        {
            get
            {
                return showDataGridEnabled;
            }
            set
            {
                // Visibility and enabled state of the item are always set together from the same
                // value.
                showDataGridEnabled = value;
                showDataGridItem.Visible = value;
                showDataGridItem.Enabled = value;
            }
        }

		///<summary>
		/// Gets the current file that is open in the editor.
		/// </summary>
        public IFile EditedFile
        {
            get
            {
                // Always forwards, so reading this property creates the edit control even before
                // the form has been activated.
                return EditControl.EditedFile;
            }
        }

		///<summary>
		/// Gets the current object that is open in the editor.
		/// </summary>
        public object EditedObject
        {
            get
            {
                // After loading, the control is the only source, because the pending fields are
                // cleared when the deferred Edit is replayed.
                if ( allowEditControlToLoad )
                {
                    return EditControl.EditedObject;
                }
                else 
                {
                    // Before loading, returns the pending instance, which is null until
                    // Edit(instance, property) runs.
                    return tempInstance;
                }
            }
        }

		///<summary>
		/// Gets the property of the object.
		/// </summary>
        public System.ComponentModel.PropertyDescriptor EditedProperty 
        {
            get
            {
                if ( allowEditControlToLoad )
                {
                    return EditControl.EditedProperty;
                }
                else 
                {
                    // Before loading, returns the pending property, null until Edit(instance,
                    // property) runs.
                    return tempProperty;
                }
            }
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        protected internal virtual bool SupportsServerSaveAs 
        {
            get 
            {
                // Base implementation reports no server save-as support, consistent with
                // ShowServerSaveAsDialog throwing below.
                return false;
            }
        }
        /// <summary>
        /// Raised by the control when it wants the form closed; Close still goes through OnClosing,
        /// so SaveChanges can cancel it.
        /// </summary>
        void editControl_ParentFormShouldClose(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Subscribed in the EditControl getter.
        /// </summary>
        void editControl_MetascriptSaved(object sender, EventArgs e)
        {
            // The caption and modified flag are updated only when a file is being edited;
            // object-property edits leave them unchanged.
            if(null != EditControl.EditedFile)
            {
                Text = EditControl.EditedFile.Title;
                EditControl.IsModified = false;
            }
        }
        void editControl_OutputPanelToggled(object sender, EventArgs e)
        {
            // Keeps the View menu check mark in step when the control changes its output panel
            // visibility itself.
            outputPanelItem.Checked = EditControl.OutputPanelVisible;
        }

        // Sub-Control that this form holds
        MetascriptEditControl editControl;

        /// <summary>
        /// Gets the metascript edit control.
        /// </summary>
        public MetascriptEditControl EditControl
        {
            get 
            {
                // The control is created on first read, not in the constructor. Any member that
                // touches EditControl (OnClosing, Edit(IFile), the event accessors, every menu
                // handler) forces creation and the replay of the deferred Edit, handlers and host.
                if(null == editControl)
                {
					// Created at most once per form, because the getter only enters this block
					// while the field is null; the three subscriptions below therefore happen a
					// single time.
					editControl = new MetascriptEditControl();
					// Gives the control a reference back to its hosting form.
					editControl.metascriptEditor = this;
					editControl.Dock = System.Windows.Forms.DockStyle.Fill;
					editControl.Location = new System.Drawing.Point(0, 0);
					editControl.Name = "editControl";
					editControl.OutputPanelVisible = false;
					// Matches the form's designer ClientSize of 790 by 632; Dock Fill resizes it
					// with the form afterwards.
					editControl.Size = new System.Drawing.Size(790, 632);
					editControl.TabIndex = 4;
					editControl.ParentFormShouldClose += new System.EventHandler(this.editControl_ParentFormShouldClose);
					editControl.MetascriptSaved += new System.EventHandler(this.editControl_MetascriptSaved);
					editControl.OutputPanelToggled += new System.EventHandler(this.editControl_OutputPanelToggled);
					// Parenting the control to the form makes it part of the form's layout, and
					// the form's Dispose disposes it.
					this.Controls.Add(editControl);

                    // The flag is raised before the pending state is replayed, so the proxy
                    // members below now forward straight to this control instead of storing into
                    // the temp fields again.
                    allowEditControlToLoad = true;
                    // A deferred Edit is replayed only when both the instance and the property
                    // were supplied.
                    if (null != tempInstance && null != tempProperty)
                    {
                        editControl.Edit(tempInstance, tempProperty);
                        // Cleared so the form drops its references to the edited object once the
                        // control has them.
                        tempInstance = null;
                        tempProperty = null;
                    }
                    if (null != tempEventHandlerAdd)
                    {
                        editControl.MetascriptSaved += tempEventHandlerAdd;
                    }
                    if (null != tempEventHandlerRemove)
                    {
                        // The pending remove is applied after the pending add, so a handler both
                        // added and removed before loading ends up unsubscribed.
                        editControl.MetascriptSaved -= tempEventHandlerRemove;
                    }
                    if (null != tempHost)
                    {
                        editControl.ConnectionHost = tempHost;
                        tempHost = null;
                    }
                    else
                    {
                        // With no pending host, the control is given a null host explicitly.
                        editControl.ConnectionHost = null;
                    }
                }
                return editControl;
            }
        }

        /// <summary>
        /// Gets a RallaVikConnection object, or null if no editor control or if
        /// editor control's connection host is null.
        /// </summary>
        protected RallaVikConnection Connection
        {
            get
            {
                // Tests the field first so that reading the connection never creates the edit
                // control.
                if (null != editControl && null != EditControl.ConnectionHost)
                {
                    // Reached only after the field check, so EditControl here returns the existing
                    // control without creating one.
                    return EditControl.ConnectionHost.Connection;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Throws an exception.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// The subclass did not override this method.
        /// </exception>
        protected internal virtual string ShowServerSaveAsDialog() 
        {
            // Reached whenever a subclass does not override this method.
            throw new NotSupportedException(
                "ShowServerSaveAsDialog() not supported.");
        }

        /// <summary>
        /// The init call made by all constructors.
        /// </summary>
        /// <param name="host">A host containing a connection.</param>
        void Initialize(IRallaVikConnectionHost host)
        {
            // Each editor copies the static default once at construction; changing
            // DefaultShowDataGridEnabled later does not affect editors already open.
            ShowDataGridEnabled = DefaultShowDataGridEnabled;

            // Without a save licence, all three save commands, local and server, start disabled.
            if (!Metascript.LicensedForSaves)
            {
                // LicensedForSaves is read once, at construction; the items are only disabled
                // here, never re-enabled in this class.
                saveItem.Enabled = false;
                saveAsItem.Enabled = false;
                serverSaveAsItem.Enabled = false;
            }

            // During construction the flag is normally still false, so the host is stored and
            // handed over when EditControl is first created.
            if(allowEditControlToLoad)
            {
                EditControl.ConnectionHost = host;
                tempHost = null;
            }
            else
            {
                // May be null; the getter then gives the control a null host explicitly.
                tempHost = host;
            }
        }



        //
        // PROXIES FOR EDITCONTROL
        //
        /* 
         * These methods either let the EditControl handle things after it has been created,
         * or save the arguments and pass them on when it is created.  This allows the actual
         * loading of the EditControl to be delayed until after the form is visible, which is
         * much more aesthetically pleasing.
         */

        // Plainly speaking, this means the edit control has been loaded, so we can safely
        // begin setting properties.  This could be trouble if controls are accessed while
        // they are being loaded.
        public bool allowEditControlToLoad;
        // If allowEditControlToLoad == true, and the user tries to call Edit, it is executed right away.
        // Otherwise, just temporarily stored it.  Once EditControl is loaded, that instance and property
        // are passed on.
        System.EventHandler tempEventHandlerAdd;
        /// <summary>
        /// Single pending MetascriptSaved unsubscribe, applied after tempEventHandlerAdd when the
        /// control is created.
        /// </summary>
        System.EventHandler tempEventHandlerRemove;
        /// <summary>
        /// Backing field for ShowDataGridEnabled; written only through the property setter, so it
        /// always matches the item's Visible and Enabled state.
        /// </summary>
        private bool showDataGridEnabled;
        /// <summary>
        /// Pending host, cleared once it has been handed to the control.
        /// </summary>
        IRallaVikConnectionHost tempHost;
        /// <summary>
        /// Pending object for a deferred Edit; EditedObject and GetScript read it until the control
        /// exists.
        /// </summary>
        object tempInstance;
        /// <summary>
        /// Pending property for a deferred Edit; replayed together with tempInstance only when both
        /// are non-null.
        /// </summary>
        System.ComponentModel.PropertyDescriptor tempProperty;


        /// <summary>
        /// Did the form get activated?  If so, load.  If not, don't load.  Did
        /// this bc. the location was getting overwritten.
        /// </summary>
        public bool allowLoad = false; 

        /// <summary>
        /// Wired to the form's Activated event in InitializeComponent.
        /// </summary>
        private void MetascriptEditor_Activated(object sender, System.EventArgs e)
        {
            // The first activation only arms the flag. The control is made visible, and created if
            // needed, from the second activation on.
            if(allowLoad)
            {
                // Setting Visible reads EditControl, so this is normally where the control is
                // created and all pending state is replayed, after the form is already on screen.
                EditControl.Visible = true;
            }
            allowLoad = true;
        }

		/// <summary>
		/// Opens the editor to the given object-property pair
		/// </summary>
		/// <param name="instance">The object to be edited</param>
		/// <param name="property">The property of the object to be edited.  Must be
		/// of type RallaVik.Script.Metascript.</param>
        public void Edit( object instance, System.ComponentModel.PropertyDescriptor property )
        {
            if(allowEditControlToLoad)
            {
                // Once loaded, pending values are cleared so they cannot be replayed later.
                tempProperty = null;
                tempInstance = null;
                // Forwarded directly; nothing is stored for replay.
                EditControl.Edit(instance, property);
            }
            else
            {
                // Only the latest pair is kept; a later call before loading replaces an earlier
                // pending pair.
                tempProperty = property;
                tempInstance = instance;
            }
        }

        /// <summary>
        /// Opens the editor to the given RallaVik file
        /// </summary>
		/// <param name="file">The file to open.</param>
        public void Edit(IFile file)
        {
				// Not deferred; creates the edit control immediately. file must be non-null
				// because its Title becomes the window caption.
				EditControl.Edit(file);
				this.Text = file.Title;
        }

		///<summary>
		/// Gets the Metascript associated with the editor.
		///</summary>
		/// <returns>A Metascript object.</returns>
        public Metascript GetScript()
        {
            if(allowEditControlToLoad)
            {
                // After loading, the script comes from the control's current Text rather than from
                // the pending property.
                return ((Metascript) EditControl.Text);
            }
            else
            {
                // Before loading, this reads through the pending pair, so Edit(instance, property)
                // must have been called first; otherwise tempProperty is null and the call throws.
                Metascript temp = (Metascript) tempProperty.GetValue(tempInstance);
                // Reads the value held by the pending object through the property descriptor, not
                // the control's text, since no control exists yet.
                return (Metascript) temp.SourceCode;
            }
        }
        protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
        {
            // Raises the form's Closing event first.
            base.OnClosing(e);
            // Assigned after base.OnClosing, so this result replaces any Cancel value set by
            // Closing subscribers. Reading EditControl here creates the control if the form never
            // loaded it. Closing is cancelled when SaveChanges returns false.
            e.Cancel = !EditControl.SaveChanges();
        }

		/// <summary>
		/// Each time a metascript is saved, this event is triggered.
		/// </summary>
        public event System.EventHandler MetascriptSaved
        {
            add
            {
                if(allowEditControlToLoad)
                {
                    tempEventHandlerAdd = null;
                    // Forwarded straight to the control once it is loaded; clearing the pending
                    // add keeps it from being attached a second time.
                    EditControl.MetascriptSaved += value;
                }
                else
                {
                    // Only one handler is held while deferred; a second add before loading
                    // replaces the first.
                    tempEventHandlerAdd = value;
                }
            }
            remove
            {
                if(allowEditControlToLoad)
                {
                    tempEventHandlerRemove = null;
                    // Forwarded straight to the control once it is loaded, with any pending remove
                    // dropped.
                    EditControl.MetascriptSaved -= value;
                }
                else
                {
                    // Likewise holds a single pending remove; a later remove before loading
                    // replaces an earlier one.
                    tempEventHandlerRemove = value;
                }
            }
        }

		/// <summary>
		/// Occurs when the "Show Datagrid" button is pressed.
		/// </summary>
        public event System.EventHandler ShowDataGridRequested
        {
            add
            {
                // Unlike MetascriptSaved, this is not deferred: subscribing or unsubscribing
                // creates the edit control at once.
                EditControl.ShowDataGridRequested += value;
            }
            remove
            {
                // Also creates the control if it does not exist yet.
                EditControl.ShowDataGridRequested -= value;
            }
        }


        //
        // FILE MENU
        //
        private void PerformUndo(object sender, System.EventArgs e)
        {
            // Undo and Redo are bound to Ctrl+Z and Ctrl+Y in InitializeComponent.
            EditControl.Undo();
        }

        private void PerformRedo(object sender, System.EventArgs e)
        {
            EditControl.Redo();
        }

        private void PerformCut(object sender, System.EventArgs e)
        {
            EditControl.Cut();
        }

        private void PerformCopy(object sender, System.EventArgs e)
        {
            EditControl.Copy();
        }

        private void PerformPaste(object sender, System.EventArgs e)
        {
            EditControl.Paste();
        }

        private void PerformDelete(object sender, System.EventArgs e)
        {
            EditControl.Delete();
        }

        private void PerformFindAndReplace(object sender, System.EventArgs e)
        {
            // Bound to Ctrl+H; Find is bound to Ctrl+F and Goto to Ctrl+G.
            EditControl.FindAndReplace();
        }

        private void PerformGoto(object sender, System.EventArgs e)
        {
            EditControl.Goto();
        }
        private void PerformIncreaseIndent(object sender, System.EventArgs e)
        {
            EditControl.IncreaseIndent();
        }

        private void PerformDecreaseIndent(object sender, System.EventArgs e)
        {
            EditControl.DecreaseIndent();
        }

        private void PerformComment(object sender, System.EventArgs e)
        {
            // Comment, Uncomment, the indent commands and the four bookmark commands have no
            // shortcuts and are reached from the Text menu or toolbar.
            EditControl.Comment();
        }

        private void PerformUncomment(object sender, System.EventArgs e)
        {
            EditControl.Uncomment();
        }

        private void PerformBookmarkToggle(object sender, System.EventArgs e)
        {
            EditControl.BookmarkToggle();
        }

        private void PerformNextBookmark(object sender, System.EventArgs e)
        {
            EditControl.NextBookmark();
        }

        private void PerformPreviousBookmark(object sender, System.EventArgs e)
        {
            EditControl.PreviousBookmark();
        }

        private void PerformClearBookmarks(object sender, System.EventArgs e)
        {
            EditControl.ClearBookmarks();
        }

        private void PerformFind(object sender, System.EventArgs e)
        {
            EditControl.Find();
        }

        private void PerformPrint(object sender, System.EventArgs e)
        {
            // Print and Print Preview appear both in the File menu and on the File toolbar.
            EditControl.Print();
        }

        private void PerformPrintPreview(object sender, System.EventArgs e)
        {
            EditControl.PrintPreview();
        }

        private void PerformSave(object sender, System.EventArgs e)
        {
            // The item is bound to Ctrl+S and starts disabled when the save licence is missing.
            EditControl.Save();
        }

        private void PerformSaveAs(object sender, System.EventArgs e)
        { 
            EditControl.LocalSaveAs();
        }

        private void PerformServerSaveAs(object sender, System.EventArgs e)
        {
            // Reached from the Server submenu under File, bound to Ctrl+Shift+A.
            EditControl.ServerSaveAs();
        }

        private void ShowDataGrid(object sender, System.EventArgs e)
        {
            // Passes the form, not the menu item, as the sender.
            EditControl.OnShowDataGridRequested(this, e);
        }

        private void ToggleOutputPanel(object sender, System.EventArgs e)
        {
            // The old check state is captured first because setting OutputPanelVisible can raise
            // OutputPanelToggled, whose handler rewrites Checked. The final assignment then
            // decides the check mark.
            bool temp = outputPanelItem.Checked;
            EditControl.OutputPanelVisible = !temp;
            outputPanelItem.Checked = !temp;
        }

        private void ExportButtonsClicked(object sender, System.EventArgs e)
        {
            // A new dialog is created on each click, so the filter set below applies only to this
            // use.
            System.Windows.Forms.SaveFileDialog SaveAsDialog = new System.Windows.Forms.SaveFileDialog();
            // Both export items share this handler; the sender picks the filter and the export
            // format.
            if (sender == exportHTMLItem)
            {
                SaveAsDialog.Filter = "HTML Documents (*.html)|*.html" ;
                // Export happens only when the user confirms; Cancel leaves the document
                // untouched.
                if(SaveAsDialog.ShowDialog() == DialogResult.OK)
                {
                    EditControl.ExportHTML(SaveAsDialog.FileName);
                }
            }
            else if (sender == exportRTFItem)
            {
                SaveAsDialog.Filter = "Rich Text Format (*.rtf)|*.rtf" ;
                if(SaveAsDialog.ShowDialog() == DialogResult.OK)
                {
                    // The RTF branch mirrors the HTML branch, differing only in the filter and the
                    // export call.
                    EditControl.ExportRTF(SaveAsDialog.FileName);
                }
            }
            // Reached on both branches, so the dialog is disposed whether or not the user
            // confirmed.
            SaveAsDialog.Dispose();
        }

        /// <summary>
        /// Bound to F5 through runScriptItem.
        /// </summary>
        void PerformRun(object sender, System.EventArgs e)
        {
            // Subscribes once per editor so that RunFinished runs a single time per completed run,
            // not once for every run started.
            if(!metascriptRunSubscribed)
            {
                // Adding the handler inside the flag check keeps RunFinished attached exactly
                // once, however many runs are started.
                EditControl.MetascriptRunComplete += new EventHandler(RunFinished);
                metascriptRunSubscribed = true;
            }
            // The menu is switched to its running state before execution starts, so a completion
            // event raised during ExecuteMetascript is not overwritten afterwards.
            runScriptItem.Enabled = false;
            cancelScriptItem.Visible = true;
            // The run item stays disabled until MetascriptRunComplete invokes RunFinished.
            EditControl.ExecuteMetascript();
        }

        /// <summary>
        /// Set on the first run; the subscription is never removed by this class.
        /// </summary>
        private bool metascriptRunSubscribed = false;

        /// <summary>
        /// Invoked through the MetascriptRunComplete subscription added in PerformRun.
        /// </summary>
        void RunFinished(object sender, System.EventArgs e)
        {
            // Restores the idle menu state that PerformRun set aside.
            runScriptItem.Enabled = true;
            cancelScriptItem.Visible = false;
        }

        void PerformCancelRun(object sender, System.EventArgs e)
        {
            // Only asks the control to cancel; the menu returns to its idle state only when the
            // control raises MetascriptRunComplete and RunFinished runs.
            EditControl.CancelMetascript();
        }

    }// END Class MetascriptEditor : Form
}// END Namespace RallaVik.Script

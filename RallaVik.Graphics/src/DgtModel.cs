using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;

using Syncfusion.Windows.Forms.Diagram;

using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Script;
using RallaVik.Graphics.Design;
using System.Windows.Forms;
using RallaVik.Graphics.Tools;

namespace RallaVik.Graphics
{
  /// <summary>
  /// Represents a dynamic graphic metafile header.
  /// </summary>
  [
  TypeConverterAttribute(typeof(DgtTypeConverter)),
  LicenseProviderAttribute(typeof(DeployLX.Licensing.v3.SecureLicenseManager))
  ]
  [Serializable]
  public class DgtModel : Model, IDgtObject
  {
    #region Private Data

    public const string DgtTypeName = "HEADER";
    private string id;
    private string label;

    // The format used to save the last modification date.
    private const string LastModificationTimeFormat = "yyyy MM dd HH mm ss";

    private static bool licensedForSaves;
    private static bool retainMetafileOrder;

    // The last known file this header was loaded from. May be null.
    private IFile loadedFile = null;

    private int   metafileVersionNumber;
    private int   majorRevisionNumber;
    private int   minorRevisionNumber;
    private bool  loadFailed = false;
    private bool  skipHeaderRead = false;

    private DgtColor    backBrushForeColor;
    private DgtColor    backBrushBackColor;
    private DgtBrushType backgroundPattern;

    private bool  graphicBuffering = true;
    private bool  modalWindow = false;
    private int   maximumWidth;
    private int   maximumHeight;
    private int   minimumWidth;
    private int   minimumHeight;
    private int   aspectRatioWidth;
    private int   aspectRatioHeight;
    private int   updateRateHundredths = 100;
    private int   visibleShapeLayer;

    // The title and documentation text of this header.
    private string title = "Dynamic Graphic Metafile";
    private string documentation = "Documentation Section (unused).";

    // The last modification date of time. Only accurate down to the second.
    private DateTime lastModification = DateTime.Now;

    // The file name. For display purposes only. Does not need to be correct. Not the full path.
    private string metafileName = "Untitled.dgt";

    // Used during deserialization to adjust uploaded files.
    private System.Drawing.Rectangle adjustedVdcBounds;
    private bool useAdjustedVdc = false;

    // Used to handle grouping operations.
    private IDgtObject lastUngroupedObject;
    private readonly TypedBindingList nonVisuals = new TypedBindingList(typeof(DgtNonVisual));

    // Used in the design environment to post notification to dialog boxes.
    private NodeCollectionEventArgs lastChildInsertEvent;

    private DgtColorTable colorTable;

    #endregion

    /// <summary>
    /// Initializes a new instance of the DgtModel class.
    /// </summary>
    public DgtModel()
    {
      MeasurementUnits     = GraphicsUnit.World;
      BackgroundPattern    = DgtBrushType.None;
      // The background defaults to color index 8, set through the properties so the background
      // style is applied.
      BackgroundColor      = DgtColor.Grey;
      BackBrushForegroundColor  = DgtColor.Grey;

      // The handler is attached after the defaults are set, so setting them up does not mark the
      // model modified.
      nonVisuals.ListChanged += new ListChangedEventHandler(this.HandleNonVisualsChange);
    }

    /// <summary>
    /// Gets the data type of this object for property display.
    /// </summary>
    [
    DgtProperty(),
    Description("The type of dynamic graphic object."),
    Category("Misc")
    ]
    public string DgtType
    {
      get { return DgtTypeName; }
    }

    /// <summary>
    /// Gets or sets the label used to identify this object in metascript SEND message commands.
    /// </summary>
    [
    DgtProperty(),
    Description("A label used to identify this object in metascript SEND message commands."),
    Category("Misc"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string Label
    {
      get { return label; }
      set { label = RallaVikModel.CheckLabel(label, value); }
    }

    /// <summary>
    /// Gets or sets the unique name of this header for ezEng.
    /// </summary>
    [
    DgtProperty(),
    Description("A unique ID used by EzEng to interact with this object in a dgt file. This ID is not required to be set for Studio functionality."),
    Category("Misc"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string ID
    {
      get { return id; }
      set { id = RallaVikModel.CheckID(id, value); }
    }

    /// <summary>
    /// The last known file this header was loaded from, as of the
    /// header.Load() call or the last time header.SaveToMemory() was called.
    /// May be null.
    /// </summary>
    [Browsable(false)]
    public IFile LoadedFile
    {
      get
      {
        return this.loadedFile;
      }
    }

    /// <summary>
    /// Gets the name of this file for internal storage purposes.
    /// This is not the original file name. This is for display
    /// purposes and does not include the full path.
    /// </summary>
    [Browsable(false)]
    public string MetaFileName
    {
      get
      {
        return this.metafileName;
      }
    }

    /// <summary>
    /// Gets or sets the shape layer that is visible.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)
    ]
    public int VisibleShapeLayer
    {
      get { return visibleShapeLayer; }
      set
      {
        visibleShapeLayer = value;
        SetVisibleShapeLayer(this);
      }
    }

    /// <summary>
    /// Handles coding of visible shape layers.
    /// </summary>
    /// <param name="composite">The composite element containing all the objects.</param>
    private void SetVisibleShapeLayer(ICompositeNode composite)
    {
      int visible = VisibleShapeLayer;

      for (int index = 0; index < composite.ChildCount; index++)
      {
        INode node = composite.GetChild(index);
        IDgtStaticObject staticObj = node as IDgtStaticObject;
        if (staticObj != null)
        {
          // Layer 0 means every shape is shown, whatever its own layer.
          if (visible == Dgt.AllShapeLayers)
          {
            staticObj.Visible = true;                 // ensure shape is visible
          }
          else
          {
            staticObj.Visible = (staticObj.ShapeLayer == visible);  // otherwise use shape layer visibility
          }
        }
        else
        {
          DgtGroup group = node as DgtGroup;      // handle groups
          if (group != null)
          {
            // Groups are searched recursively. Shapes inside a group follow the same layer rule.
            SetVisibleShapeLayer(group);
          }
        }
      }
    }

    /// <summary>
    /// Called when child nodes are added or removed from the tree.
    /// </summary>
    /// <param name="e">The event args.</param>
    protected override void OnChildrenChangeComplete(NodeCollectionEventArgs e)
    {
      // Removals leave lastChildInsertEvent unchanged. Other change types clear it, and only an
      // Insert sets it again.
      if (e.ChangeType == CollectionExChangeType.Remove || e.ChangeType == CollectionExChangeType.Clear)
      {
        return;
      }

      lastChildInsertEvent = null;

      if (e.ChangeType == CollectionExChangeType.Insert)
      {
        foreach (INode node in e.Nodes)
        {
          IDgtObject dgtObject = node as IDgtObject;

          if (dgtObject != null)
          {
            dgtObject.RallaVikModel = this;

            IDgtStaticObject staticObj = node as IDgtStaticObject;
            if (staticObj != null)
            {
              // Sets shape layer to header value. This may not be what it stored in the file.
              staticObj.ShapeLayer = VisibleShapeLayer;
            }
          }
        }

        lastChildInsertEvent = e;
      }
    }

    #region class properties

    [
    DgtProperty(),
    Description("The major revision number of the metafile format used for this drawing."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MajorRevisionNumber
    {
      get { return majorRevisionNumber; }
    }

    [
    DgtProperty(),
    Description("The minor revision number of the metafile format used for this drawing."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MinorRevisionNumber
    {
      get { return minorRevisionNumber; }
    }

    [
    DgtProperty(),
    Description("The version number of this graphic metafile."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MetafileVersionNumber
    {
      get { return metafileVersionNumber; }
    }

    [
    DgtProperty(),
    Category("Appearance"),
    Description("The pattern to use to fill in the background of the metafile area. Note that hatch patterns are not displayed by the graphic editor."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public DgtBrushType BackgroundPattern
    {
      get { return backgroundPattern; }
      set
      {
        backgroundPattern = value;
        UpdateBackgroundStyle();
      }
    }

    [
    DgtProperty(),
    Category("Appearance"),
    Description("The foreground color of the background brush. This is only used when the background brush is a pattern."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public DgtColor BackBrushForegroundColor
    {
      get { return backBrushForeColor; }
      set
      {
        backBrushForeColor = value;
        UpdateBackgroundStyle();
      }
    }

    [
    DgtProperty(),
    Category("Appearance"),
    Description("The color of the background brush. This is also the background color when the background brush is a pattern."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public DgtColor BackgroundColor
    {
      get { return backBrushBackColor; }
      set
      {
        backBrushBackColor = value;
        UpdateBackgroundStyle();
      }
    }

    [
    DgtProperty(),
    Description("Whether graphic double buffering is enabled for the metafile dynamic display. This improves the smoothness of dynamic changes at a slight cost in memory and processor time."),
    Category("Behavior"),
    DefaultValue(true),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public bool GraphicBuffering
    {
      get { return graphicBuffering; }
      set
      {
        Set("GraphicBuffering", ref graphicBuffering, value);
      }
    }

    [
    DgtProperty(),
    Description("Whether metafile window is display as a modal window or a normal window. This only applies when the metafile is displayed in a new window. A modal window is one that does not allow the keyboard focus to move to another of the applications windows until the modal window has been closed."),
    Category("Behavior"),
    DefaultValue(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public bool ModalWindow
    {
      get { return modalWindow; }
      set
      {
        Set("ModalWindow", ref modalWindow, value);
      }
    }

    [
    DgtProperty(),
    Description("The maximum allowed width in pixels of the metafile window. This setting is only used in top level metafile windows."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MaximumWidth
    {
      get { return maximumWidth; }
      set
      {
        Set("MaximumWidth", ref maximumWidth, Dgt.CheckSetVdcUnits(maximumWidth, value));
      }
    }

    [
    DgtProperty(),
    Description("The maximum allowed height in pixels of the metafile window. This setting is only used in top level metafile windows."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MaximumHeight
    {
      get { return maximumHeight; }
      set
      {
        Set("MaximumHeight", ref maximumHeight, Dgt.CheckSetVdcUnits(maximumHeight, value));
      }
    }

    [
    DgtProperty(),
    Description("The minimum allowed width in pixels of the metafile window. This setting is only used in top level metafile windows."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MinimumWidth
    {
      get { return minimumWidth; }
      set
      {
        Set("MinimumWidth", ref minimumWidth, Dgt.CheckSetVdcUnits(minimumWidth, value));
      }
    }

    [
    DgtProperty(),
    Description("The minimum allowed height in pixels of the metafile window. This setting is only used in top level metafile windows."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int MinimumHeight
    {
      get { return minimumHeight; }
      set
      {
        Set("MinimumHeight", ref minimumHeight, Dgt.CheckSetVdcUnits(minimumHeight, value));
      }
    }

    [
    DgtProperty(),
    Description("Together with the AspectRatioHeight, this value defines a required aspect ratio for the metafile window. This information is only used for top level windows and ignored in embedded windows. Leave the value as zero to disable enforced aspect ratios."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int AspectRatioWidth
    {
      get { return aspectRatioWidth; }
      set
      {
        Set("AspectRatioWidth", ref aspectRatioWidth, Dgt.CheckSetVdcUnits(aspectRatioWidth, value));
      }
    }

    [
    DgtProperty(),
    Description("Together with the AspectRatioWidth, this value defines a required aspect ratio for the metafile window. This information is only used for top level windows and ignored in embedded windows. Leave the value as zero to disable enforced aspect ratios."),
    Category("Behavior"),
    DefaultValue(0),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int AspectRatioHeight
    {
      get { return aspectRatioHeight; }
      set
      {
        Set("AspectRatioHeight", ref aspectRatioHeight, Dgt.CheckSetVdcUnits(aspectRatioHeight, value));
      }
    }

    [
    DgtProperty(),
    Description("Defines how often in hundredths of a second the display scans the entity values for changes. "),
    Category("Behavior"),
    DefaultValue(100),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public int UpdateRateHundredths
    {
      get { return updateRateHundredths; }
      set
      {
        Set("UpdateRateHundredths", ref updateRateHundredths, value);
      }
    }

    [
    DgtProperty(),
    Description("A title for this graphic metafile."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string Title
    {
      get { return title; }
      set
      {
        Set("Title", ref title, value);
      }
    }

    [
    DgtProperty(),
    Description("The date/time this metafile was last modified."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public DateTime LastModificationDate
    {
      get { return lastModification; }
    }

    [
    DgtProperty(),
    Description("The name of this metafile."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string FileName
    {
      get { return String.Concat(metafileName, "(EDITABLE)"); }
    }

    [
    DgtProperty(),
    Description("Documentation on this metafile."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Editor(typeof(DgtTextEditor), typeof(UITypeEditor))
    ]
    public string Documentation
    {
      get { return documentation; }
      set { Set("Documentation", ref documentation, value); }
    }

    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public IDgtObject LastUngroupedObject
    {
      get { return lastUngroupedObject; }
      set { lastUngroupedObject = value; }
    }

    [
    DgtProperty(),
    Editor(typeof(DgtNonVisualsCollectionEditor), typeof(UITypeEditor)),
    Description("A list of non-visual objects contained in this metafile."),
    Category("Behavior"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public TypedBindingList NonVisuals
    {
      get { return nonVisuals; }
    }

    [
    Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public NodeCollectionEventArgs LastChildInsertEvent
    {
      get { return lastChildInsertEvent; }
      set { lastChildInsertEvent = value; }
    }

    /// <summary>
    /// Gets the width of one pixel in vdc units.
    /// </summary>
    public int VdcPixelWidth
    {
      // This is the number of VDC units covered by one pixel, rounded to the nearest whole number.
      // With Width 800, 32767 / 800 = 40.96, which becomes 41.
      get { return (int)(32767.0F / Width + 0.5F); }
    }

    /// <summary>
    /// Gets the height of one pixel in vdc units.
    /// </summary>
    public int VdcPixelHeight
    {
      get { return (int)(32767.0F / Height + 0.5F); }
    }
    #endregion

    #region Old DgtHeader code

    /// <summary>
    /// Sets whether we are allowed to save GFZ/GFX files.
    /// </summary>
    public static bool LicensedForSaves
    {
      get { return licensedForSaves; }
      set { licensedForSaves = value; }
    }

    /// <summary>
    /// Sets whether we should always preserve the order of the objects in the file we've loaded.
    /// </summary>
    public static bool RetainMetafileOrder
    {
      get { return retainMetafileOrder; }
      set { retainMetafileOrder = value; }
    }

    /// <summary>
    /// If set, the models can be loaded and saved without having to read or write the
    /// actual header itself.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public bool SkipHeaderRead
    {
      get { return skipHeaderRead; }
      set { Set("SkipHeaderRead", ref skipHeaderRead, value); }
    }

    /// <summary>
    /// Whether the load attempt failed to read all objects in the file.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public bool LoadFailed
    {
      get { return loadFailed; }
    }

    #endregion

    #region Old Class Methods

    /// <summary>
    /// Raises the property changed event.
    /// </summary>
    /// <param name="evtArgs">The property event args.</param>
    protected override void OnPropertyChanged(PropertyEventArgs evtArgs)
    {
      bool wasModified = Modified;
      base.OnPropertyChanged(evtArgs);

      // ignore visibility changes as modification (Syncfusion sets IsVisible on several property changes)
      if ((evtArgs.PropertyName == "Visible") && !wasModified && (wasModified != Modified))
      {
        Modified = false;
      }
    }


    /// <summary>
    /// Saves the header to a writer.
    /// </summary>
    public void Save(DgtWriter writer)
    {
      writer.WriteHeader(this);

      // The order of these values is the file format. Load reads them back by index, so both sides
      // must change together.
      writer.Write(new int[] {
        MajorRevisionNumber,
        MinorRevisionNumber,
        MetafileVersionNumber,
        (int) BackBrushForegroundColor,
        (int) BackgroundColor,
        (int) BackgroundPattern,
        Convert.ToInt32(GraphicBuffering),
        Convert.ToInt32(ModalWindow),
        MaximumWidth,
        MaximumHeight,
        MinimumWidth,
        MinimumHeight,
        (int) Width,
        (int) Height,
        UpdateRateHundredths });

      writer.Write(Title);
      writer.Write(LastModificationDate.ToString(LastModificationTimeFormat));
      // FileName carries the "(EDITABLE)" suffix that Load strips off.
      writer.Write(FileName);
      writer.Write(Documentation);

      // Save all non-visual objects not already saved below.
      foreach (DgtNonVisual nonVisual in NonVisuals)
      {
        // A non-visual with no parent is written here, because the node walk below will not reach
        // it.
        if (nonVisual.Parent == null)
        {
          nonVisual.Save(writer);
        }
      }

      IDgtObject rallaVikObj;
      foreach (object nodeObj in Dgt.GetOrderedNodes(this))
      {
        rallaVikObj = nodeObj as IDgtObject;

        // A non-visual that is a child node but has been removed from NonVisuals is skipped, so
        // deleted non-visuals are not written.
        if (rallaVikObj is DgtNonVisual && !NonVisuals.Contains(rallaVikObj))
        {
          continue;
        }

        if (rallaVikObj != null)
        {
          rallaVikObj.Save(writer);
        }
      }

      // Flush the writer.
      writer.Flush();
    }

    /// <summary>
    /// Loads the header from a reader. Non fatal errors are thrown as
    /// DgtRecoverableExceptions. A failure while reading the objects
    /// is reported to the user and marks the load as failed.
    /// </summary>
    public void Load(DgtReader reader)
    {
      if (!SkipHeaderRead)
      {
        // Read header.
        int[] intData = reader.ReadIntegers(12, 15);
        majorRevisionNumber = intData[0];
        minorRevisionNumber = intData[1];
        metafileVersionNumber = intData[2];
        BackBrushForegroundColor = (DgtColor) intData[3];
        BackgroundColor = (DgtColor) intData[4];
        BackgroundPattern = (DgtBrushType) intData[5];
        GraphicBuffering = Convert.ToBoolean(intData[6]);
        ModalWindow = Convert.ToBoolean(intData[7]);
        // These four fields are set directly, bypassing CheckSetVdcUnits and the change events
        // raised by their property setters.
        maximumWidth = intData[8];
        maximumHeight = intData[9];
        minimumWidth = intData[10];
        minimumHeight = intData[11];

        // Sometimes the VDC Resolution is too high for this and will
        // scroll off the canvas.
        if (Dgt.IsReasonablePixelLength(intData[12]) && Dgt.IsReasonablePixelLength(intData[13]))
        {
          // Width and Height must be set before CreateDesignerObject calls are done.
          Width = intData[12];
          Height = intData[13];
        }
        // Indexes 12 and 13 hold the Width and Height that Save writes; the aspect ratio
        // properties are not stored in the file.
        UpdateRateHundredths = intData[14];

        Title = reader.ReadString();
        string modDate = reader.ReadString();
        metafileName = reader.ReadString();
        Documentation = reader.ReadString();

        // Save appends "(EDITABLE)" to the name through FileName. The marker is cut off here, so
        // repeated save and load cycles do not stack it.
        int suffixIndex = metafileName.IndexOf("(EDITABLE)");
        if (suffixIndex >= 0)
        {
          metafileName = metafileName.Substring(0, suffixIndex).Trim();
        }

        try
        {
          // The date is parsed with the current culture and the same format Save uses. If the text
          // cannot be parsed, the current time is used instead.
          this.lastModification = DateTime.ParseExact(modDate, LastModificationTimeFormat, CultureInfo.CurrentCulture);
        }
        catch
        {
          this.lastModification = DateTime.Now;
        }
      }

      // Let's set up the collection.
      NodeCollection collection = new NodeCollection();
      NodeCollection visuals = new NodeCollection();

      // Don't need to update UI when loading a file.
      BoundaryConstraintsEnabled = false;

      try
      {
        for (IDgtObject obj = reader.Read(); obj != null; obj = reader.Read())
        {
          INode node = obj as INode;
          if (node == null)
          {
            continue;
          }

          IDgtObject rallaVikObj = node as IDgtObject;
          if (rallaVikObj == null)   // should never happen, since all nodes are IDgtObjects
          {
            collection.Add(node);
            continue;
          }

          if (rallaVikObj.Category == DgtCategory.NonVisual)
          {
            DgtNonVisual nonVisual = node as DgtNonVisual;
            if (nonVisual != null)
            {
              // Only non visual objects can modify the header.
              IDgtHeaderModifier modifier = nonVisual as IDgtHeaderModifier;
              if (modifier != null)
              {
                modifier.ModifyHeader(this);
              }

              // With RetainMetafileOrder set, a non-visual also goes into the child collection so
              // its place in the file is kept. This only happens once the model already has
              // children.
              if (RetainMetafileOrder && this.ChildCount > 0)
              {
                collection.Add(nonVisual);
              }
              NonVisuals.Add(nonVisual);
            }
          }
          else
          {
            // Without RetainMetafileOrder, static objects keep file order and every other visual
            // is held back to be appended last.
            if (RetainMetafileOrder || rallaVikObj.Category == DgtCategory.Static)
            {
              collection.Add(node);
            }
            else
            {
              visuals.Add(node);
            }
          }
        }

        int newChildIndex;

        if (visuals.Count > 0)
        {
          // Dynamics should go on top (after) all others.
          collection.Add(visuals, out newChildIndex);
        }
        // And now finally, add them all to the diagram.
        AppendChildren(collection, out newChildIndex);

        loadFailed = false;
      }
      catch (Exception e)
      {
        // A read failure does not propagate. It is reported in a message box and recorded in
        // LoadFailed, and Reload checks that flag to roll back.
        loadFailed = true;
        MessageBox.Show("Failed to fully load the dynamic graphic metafile." + Environment.NewLine + "Line " + reader.LineNumber + ": " + e.Message, "Load Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Raises an event in the DgtHeader.
    /// Generally, you should not call this method.
    /// </summary>
    public void RaiseEvent(PropertyEventArgs e)
    {
      OnPropertyChanged(e);
    }

    /// <summary>
    /// Copies key header information from an older header to this one.
    /// </summary>
    ///	<param name="header">The header whose data is to be copied.</param>
    public void CopyHeaderInfo(DgtModel header)
    {
      majorRevisionNumber = header.MajorRevisionNumber;
      minorRevisionNumber = header.MinorRevisionNumber;
      metafileVersionNumber = header.MetafileVersionNumber;
      BackBrushForegroundColor = header.BackBrushForegroundColor;
      BackgroundColor = header.BackgroundColor;
      BackgroundPattern = header.BackgroundPattern;
      GraphicBuffering = header.GraphicBuffering;
      ModalWindow = header.ModalWindow;
      maximumWidth = header.MaximumWidth;
      maximumHeight = header.MaximumHeight;
      UpdateRateHundredths = header.UpdateRateHundredths;
      Title = header.Title;
      this.lastModification = header.LastModificationDate;
      Documentation = header.Documentation;
    }

    private void UpdateBackgroundStyle()
    {
      Color foreColor = Dgt.GetColor(backBrushForeColor, this);
      Color backColor = Dgt.GetColor(backBrushBackColor, this);
      backgroundPattern.SetStyle(BackgroundStyle, foreColor, backColor);
    }

    /// <summary>
    /// Loads a file into this header.
    /// </summary>
    /// <param name="file">The file to load.</param>
    public void Load(IFile file)
    {
      // Make sure that objects get deleted first.
      base.Clear();

      NonVisuals.Clear();

      DgtReader reader = new DgtReader(file.FileContents);

      // Don't store the loaded file unless
      // the read completes successfully.
      this.loadedFile = null;

      reader.Read(this);

      // Loaded file is stored after the read completes.
      this.loadedFile = file;

      if (reader.RecoverableErrors.Count > 0)
      {
        StringWriter writer = new StringWriter();
        writer.WriteLine("Errors were encountered while opening the file.");
        writer.WriteLine("The file can still be opened but some data might be lost if saved.");
        writer.WriteLine();
        foreach (DgtRecoverableException e in reader.RecoverableErrors)
        {
          writer.WriteLine(e.Message);
        }
        writer.WriteLine();
        writer.WriteLine("Click OK to continue opening the file.");

        DgtMessageBox.ShowDialog(writer.ToString(), "Error Loading DGT File");
      }
    }

    /// <summary>
    /// Reloads a string into this header.
    /// </summary>
    /// <param name="contents">The string to reload.</param>
    public void Reload(string contents)
    {
      StringBuilder b = new StringBuilder();
      DgtWriter w = new DgtWriter(b);
      Save(w);
      // The current model is serialized first, both to skip a reload when nothing changed and to
      // keep a copy for rollback.
      string original = b.ToString();

      if (contents == original)
      {
        return;
      }

      base.Clear();
      NonVisuals.Clear();

      // StreamWriter encodes as UTF-8. The capacity given here is only a starting size, and the
      // stream grows when multibyte characters need more room.
      MemoryStream dataStream = new MemoryStream(contents.Length);
      StreamWriter writer = new StreamWriter(dataStream);
      writer.Write(contents);
      writer.Flush();
      dataStream.Position = 0;

      DgtReader reader = new DgtReader(dataStream);

      // Preserve the loaded file, since it's the one we're reloading
      IFile oldFile = this.loadedFile;
      this.loadedFile = null;
      reader.Read(this);
      this.loadedFile = oldFile;

      // If this attempt to reload failed, reload the original contents we had before.
      if (this.LoadFailed)
        Reload(original);

      if(reader.RecoverableErrors.Count > 0)
      {
        StringWriter eWriter = new StringWriter();
        eWriter.WriteLine("Errors were encountered while reloading the file.");
        eWriter.WriteLine("The file can still be opened but some data might be lost if saved.");
        eWriter.WriteLine();
        foreach (DgtRecoverableException e in reader.RecoverableErrors)
        {
          eWriter.WriteLine(e.Message);
        }
        eWriter.WriteLine();

        eWriter.WriteLine("Click OK to continue opening the file.");

        DgtMessageBox.ShowDialog(eWriter.ToString(), "Error Loading DGT File");
      }
    }

    /// <summary>
    /// Saves to an underlying memory stream.
    /// </summary>
    /// <returns>A stream of the serialized dgt header.</returns>
    public MemoryStream SaveToMemory(IFile file)
    {
      // Without a save license this returns null instead of a stream, and callers must handle
      // that.
      if (!LicensedForSaves)
      {
        return null;
      }

      IFile oldFile = loadedFile;
      string oldMetaFileName = this.metafileName;

      try
      {
        // The name and file are switched before Save, because Save writes FileName. Both are
        // restored if writing throws.
        this.metafileName = Path.GetFileName(file.FileName);
        this.loadedFile = file;

        MemoryStream stream = new MemoryStream();
        DgtWriter writer = new DgtWriter(stream);
        Save(writer);

        // The stream is rewound so the caller reads from the start.
        stream.Position = 0;
        return stream;
      }
      catch
      {
        this.metafileName = oldMetaFileName;
        this.loadedFile = oldFile;
        throw;
      }
    }

    /// <summary>
    /// Gets the category of this Dynamic Graphic object.
    /// </summary>
    public DgtCategory Category
    {
      get { return DgtCategory.NonVisual; }
    }
    #endregion

    #region IDgtObject Members

    /// <summary>
    /// Gets or sets the dynamic graphic model that this object belongs to.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DgtModel RallaVikModel
    {
      get
      {
        return this;
      }
      set
      {
        // A model always belongs to itself. Assigning any other model is an error.
        if (value != this)
        {
          throw new DgtException("Internal error: DgtModel setting");
        }
      }
    }

    #endregion

    #region RallaVik vdc - PIXEL CONVERSION METHODS

    /// <summary>
    /// Converts an x,y point to RallaVik coods,
    /// the integer in the range -32768..32767 range.
    /// </summary>
    /// <param name="point">The point to convert.</param>
    /// <returns>A value from -32768..32767.</returns>
    public int GetVdcX(PointF point)
    {
      return GetVdcX(point.X, 0);
    }

    /// <summary>
    /// Converts an x,y point to RallaVik coods,
    /// the integer in the range -32768..32767.
    /// </summary>
    /// <param name="point">The point to convert.</param>
    /// <param name="loadedPoint">The original point to retrieve the current vdc value from.</param>
    /// <returns>A value from -32768..32767 slightly adjusted so that rounding and floating point errors
    /// won't make the image go off by 1-2 pixels.</returns>
    public int GetVdcX(PointF point, Point loadedPoint)
    {
      return GetVdcX(point.X, loadedPoint.X);
    }

    /// <summary>
    /// Converts an x,y point to RallaVik coods,
    /// the integer in the range -32768..32767 range.
    /// </summary>
    /// <param name="point">The point to convert.</param>
    /// <returns>A value from -32768..32767.</returns>
    public int GetVdcY(PointF point)
    {
      return GetVdcY(point.Y, 0);
    }


    /// <summary>
    /// Converts an x,y point to RallaVik coods,
    /// the integer in the range -32768..32767.
    /// </summary>
    /// <param name="point">The point to convert.</param>
    /// <param name="loadedPoint">The original point to retrieve the current vdc value from.</param>
    /// <returns>A value from -32768..32767 slightly adjusted so that rounding and floating point errors
    /// won't make the image go off by 1-2 pixels.</returns>
    public int GetVdcY(PointF point, Point loadedPoint)
    {
      return GetVdcY(point.Y, loadedPoint.Y);
    }

    /// <summary>
    /// Converts an x-value in pixels to a RallaVik vdc,
    /// an integer in the range -32768..32767.
    /// </summary>
    /// <param name="x">The x point to convert.</param>
    /// <param name="currentVdcX">The original loaded vdcX.</param>
    /// <returns>A value from -32768..32767 slightly adjusted so that rounding and floating point errors
    /// won't make the image go off by 1-2 pixels.</returns>
    public int GetVdcX(float x, int currentVdcX)
    {
      CheckVdcInRange(currentVdcX, "currentVdcX");

      // Scales pixels to the 0..32767 range with rounding. With Width 800, x 400 gives (int)(400 *
      // 32767 / 800 + 0.5) = 16384. The "0 / Width" term adds nothing to the result.
      int newVdcX = (int)((x * 32767.0F / Width) + (0 / Width) + 0.5F);

      // If we are within 1 pixel just use the current value.
      if (Math.Abs(newVdcX - currentVdcX) <= VdcPixelWidth)
      {
        return currentVdcX;
      }

      return newVdcX;
    }


    /// <summary>
    /// Converts a y-value in pixels to a RallaVik vdc,
    /// an integer in the range -32768..32767.
    /// </summary>
    /// <param name="y">The y point to convert.</param>
    /// <param name="currentVdcY">The original loaded vdcY.</param>
    /// <returns>A value from -32768..32767 slightly adjusted so that rounding and floating point errors
    /// won't make the image go off by 1-2 pixels.</returns>
    public int GetVdcY(float y, int currentVdcY)
    {
      CheckVdcInRange(currentVdcY, "currentVdcY");

      int newVdcY = (int)((y * 32767.0F / Height) + (0 / Height) + 0.5F);

      // If we are within 1 pixel just use the current value.
      if (Math.Abs(newVdcY - currentVdcY) <= VdcPixelHeight)
      {
        return currentVdcY;
      }

      return newVdcY;
    }

    /// <summary>
    /// Converts a y-value in pixels to a RallaVik vdc,
    /// an integer in the range -32768..32767.
    /// </summary>
    /// <param name="y">The y point to convert.</param>
    /// <param name="currentVdcY">The original loaded vdcY.</param>
    /// <param name="minimumVdcChange">The minimum vdc adjustment allowed, otherwise the current vdc will be used.</param>
    /// <returns>A value from -32768..32767 slightly adjusted so that rounding and floating point errors
    /// won't make the image go off by 1-2 pixels.</returns>
    public int GetVdcY(float y, int currentVdcY, int minimumVdcChange)
    {
      CheckVdcInRange(currentVdcY, "currentVdcY");

      // This works like the two-argument GetVdcY, but the caller chooses the tolerance instead of
      // the height of one pixel. A tolerance of 0 keeps the current value only when the new value
      // matches it exactly.
      int newVdcY = (int)((y * 32767.0F / Height) + (0 / Height) + 0.5F);

      // If we are within the minimum change just use the current value.
      if (Math.Abs(newVdcY - currentVdcY) <= minimumVdcChange)
      {
        return currentVdcY;
      }

      return newVdcY;
    }

    /// <summary>
    /// Gets the x coordinate in pixels from a RallaVik vdc point.
    /// </summary>
    /// <param name="vdcX">The vdc coordinate as in the range -32768..32767.</param>
    /// <returns>The vdc coordiante in terms of pixels within the header.</returns>
    public int GetPixelX(int vdcX)
    {
      // The integer multiply runs before the divide, so precision is kept until the last step.
      // With vdcX 16384 and Width 800, the result is 16384 * 800 / 32768 = 400. Integer division
      // truncates toward zero, so negative coordinates round toward the origin.
      return vdcX * (int)Width / 32768;   // divide by 32768 for points slightly off-screen (-32768 vs 32767)
    }

    /// <summary>
    /// Gets the y coordinate in pixels from a RallaVik vdc point.
    /// </summary>
    /// <param name="vdcY">The vdc coordinate as in the range -32768..32767.</param>
    /// <returns>The vdc coordiante in terms of pixels within the header.</returns>
    public int GetPixelY(int vdcY)
    {
      return vdcY * (int)Height / 32768;  // divide by 32768 for points slightly off-screen (-32768 vs 32767)
    }

    /// <summary>
    /// Returns the pixel length in pixels of a distance in RallaVik vdc coords.
    /// </summary>
    public int GetPixelLength(int vdcLength)
    {
      // Unlike GetPixelX, this divides by 32767 and always uses Width, so a vertical length is
      // also scaled by the horizontal size.
      return vdcLength * (int)Width / 32767;
    }

    /// <summary>
    /// Checks the new label against the current one and performs any optional processing.
    /// In this case, the value is simply returned.
    /// </summary>
    /// <param name="currentLabel">The current label.</param>
    /// <param name="newLabel">The new label..</param>
    /// <returns>The adjusted new label.</returns>
    public string CheckLabel(string currentLabel, string newLabel)
    {
      return newLabel;
    }

    /// <summary>
    /// Checks the new ID against the current one and performs any optional processing.
    /// In this case, the value is simply returned.
    /// </summary>
    /// <param name="currentID">The current ID.</param>
    /// <param name="newID">The new ID..</param>
    /// <returns>The adjusted new ID.</returns>
    public string CheckID(string currentID, string newID)
    {
      return newID;
    }

    /// <summary>
    /// Gets a chart rectangle relative to the header.
    /// </summary>
    /// <param name="x1">The first coordinate.</param>
    /// <param name="y1">The first y.</param>
    /// <param name="x2">The second x coordinate.</param>
    /// <param name="y2">The second y coordinate.</param>
    /// <returns>A chart rectangle made from the x,y - x2,y2 passed values, unless a shape has
    /// 0 width or 0 height, in which case 1 is used instead.</returns>
    public RectangleF GetPixelRectangle(int x1, int y1, int x2, int y2)
    {
      float sx = GetPixelX(x1);
      float sy = GetPixelY(y1);
      float w = GetPixelX(x2) - sx;
      float h = GetPixelY(y2) - sy;

      // Width and heights can never be 0 in gdi+
      // so this is a conversion to a minimum value of 1.
      if (w <= 0)
      {
        w = 1.0F;         // for handle reasons
      }

      if (h <= 0)
      {
        h = 1.0F;         // for handle reasons
      }

      return new RectangleF(sx, sy, w, h);
    }

    /// <summary>
    /// Gets the current color table being used for editable elements.
    /// </summary>
    /// <returns>A value representing the design time color table. Will be null if no color table is found.</returns>
    public DgtColorTable GetColorTable()
    {
      return colorTable;
    }

    /// <summary>
    /// Gets the color associated with a DgtColor object for this dgt header.
    /// </summary>
    /// <param name="dgtColor">The dynamic graphic color data.</param>
    /// <returns>A value from the color table or a standard color represented by the DgtColor object.</returns>
    public System.Drawing.Color GetColor(DgtColor dgtColor)
    {
      // It's a standard color then just return it.
      if (dgtColor.IsStandardColor)
      {
        return dgtColor.GetColor();
      }

      // If is a color table then look up the color.
      DgtColorTable colorTable = GetColorTable();
      // Only indexes within the table's start..end range are looked up. Indexes outside that range
      // fall through to the color's own value.
      if (colorTable != null && dgtColor.Index >= colorTable.StartColorIndex && dgtColor.Index <= colorTable.EndColorIndex)
      {
        int arrayIndex = dgtColor.Index - colorTable.StartColorIndex;
        DgtColorTableItem colorTableItem = (DgtColorTableItem) colorTable.Colors[arrayIndex];
        return colorTableItem.Color;
      }


      // Fail safe response just in case.
      return dgtColor.GetColor();
    }
    #endregion
    
    #region Private Event Handlers

    private void HandleNonVisualsChange(object sender, ListChangedEventArgs e)
    {
      // Any add, delete or change to NonVisuals marks the model modified.
      Modified = true;
      if (e.ListChangedType == ListChangedType.ItemAdded)
      {
        DgtNonVisual nonVisual = (DgtNonVisual) NonVisuals[e.NewIndex];
        nonVisual.RallaVikModel = this;
      }
      else if (e.ListChangedType == ListChangedType.ItemDeleted)
      {
        // Delete the object from the diagram.
        for (int i = 0; i < ChildCount; i++)
        {
          // The deleted item is no longer in the list, so the child is the non-visual that
          // NonVisuals no longer holds.
          if (GetChild(i) is DgtNonVisual && !NonVisuals.Contains(GetChild(i)))
          {
            RemoveChild(i);
          }
        }
      }


      foreach (DgtNonVisual nonVisual in NonVisuals)
      {

        // This keeps the first color table found, or null if there is none. The background is
        // redrawn when a table exists and at least one background color is standard.
        colorTable = nonVisual as DgtColorTable;
        if (colorTable != null)
        {
          if (!BackBrushForegroundColor.IsStandardColor && !BackgroundColor.IsStandardColor)
          {
            continue;
          }

          UpdateBackgroundStyle();
          break;
        }
      }
    }
    #endregion

    #region RallaVik vdc ONLY METHODS

    protected void Set(string propertyName, ref int value, int newValue)
    {
      if (value != newValue)
      {
        int oldValue = value;
        value = newValue;
        OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
      }
    }

    protected void Set(string propertyName, ref string value, string newValue)
    {
      if (value != newValue)
      {
        string oldValue = value;
        value = newValue;
        OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
      }
    }

    protected void Set(string propertyName, ref bool value, bool newValue)
    {
      if (value != newValue)
      {
        bool oldValue = value;
        value = newValue;
        OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
      }
    }

    /// <summary>
    /// Sets the adjusted vdc to the default value.
    /// </summary>
    public void ResetAdjustedVdcBounds()
    {
      // This restores the full range and turns the adjustment off. Every Get*Adjusted* call then
      // returns its input unchanged.
      adjustedVdcBounds = new System.Drawing.Rectangle(Dgt.MinVdcValue, Dgt.MinVdcValue, Dgt.MaxVdcValue, Dgt.MaxVdcValue);
      useAdjustedVdc = false;
    }

    /// <summary>
    /// Sets the adjusted vdc bounds.
    /// </summary>
    /// <param name="x1">The first point.</param>
    /// <param name="y1">The second point value.</param>
    /// <param name="x2">The second point value.</param>
    /// <param name="y2">The second point value.</param>
    public void SetAdjustedVdcBounds(int x1, int y1, int x2, int y2)
    {
      // x2 and y2 are stored as a width and height measured from x1 and y1. When x2 is not greater
      // than x1, the width is zero or negative.
      adjustedVdcBounds = new System.Drawing.Rectangle(x1, y1, x2 - x1, y2 - y1);
      useAdjustedVdc = true;
    }

    /// <summary>
    /// Returns the adjusted load vdc for an x value.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <returns>The adjusted value or the original.</returns>
    public int GetReadAdjustedX(int x)
    {
      CheckVdcInRange(x, "x");

      if (useAdjustedVdc)
      {
        // This maps a file coordinate from the full 0..32767 range into the adjusted bounds. With
        // bounds X 1000 and Width 16383, x 32767 becomes 32767 * 16383 / 32767 + 1000 = 17383. The
        // product is formed before the division.
        return x * adjustedVdcBounds.Width / 32767 + adjustedVdcBounds.X;
      }
      return x;
    }

    /// <summary>
    /// Returns the adjusted load vdc for a y value.
    /// </summary>
    /// <param name="y">The y value.</param>
    /// <returns>The adjusted value or the original.</returns>
    public int GetReadAdjustedY(int y)
    {
      CheckVdcInRange(y, "y");

      if (useAdjustedVdc)
      {
        return y * adjustedVdcBounds.Height / 32767 + adjustedVdcBounds.Y;
      }
      return y;
    }

    /// <summary>
    /// Returns the adjusted save vdc for an x value.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <returns>The adjusted value or the original.</returns>
    public int GetWriteAdjustedX(int x)
    {
      CheckVdcInRange(x, "x");

      if (useAdjustedVdc)
      {
        // This is the inverse of GetReadAdjustedX. It maps a point inside the adjusted bounds back
        // to 0..32767. A zero-width bounds makes this divide by zero.
        return (x - adjustedVdcBounds.X) * 32767 / adjustedVdcBounds.Width;
      }
      return x;
    }

    /// <summary>
    /// Returns the adjusted save vdc for a y value.
    /// </summary>
    /// <param name="y">The y value.</param>
    /// <returns>The adjusted value or the original.</returns>
    public int GetWriteAdjustedY(int y)
    {
      CheckVdcInRange(y, "y");

      if (useAdjustedVdc)
      {
        return (y - adjustedVdcBounds.Y) * 32767 / adjustedVdcBounds.Height;
      }
      return y;
    }

    /// <summary>
    /// Returns the adjust load vdc width value for original value.
    /// Will only work if the old value is morthogonal to the new value.
    /// </summary>
    /// <param name="w">The old width value.</param>
    /// <returns>The adjusted width.</returns>
    public int GetReadAdjustedWidth(int w)
    {
      CheckVdcInRange(w, "width");
      if (useAdjustedVdc)
      {
        return w * adjustedVdcBounds.Width / 32767;
      }
      return w;
    }

    /// <summary>
    /// Returns the adjust load vdc height value for original value.
    /// Will only work if the old value is morthogonal to the new value.
    /// </summary>
    /// <param name="h">The old height value.</param>
    /// <returns>The adjusted height.</returns>
    public int GetReadAdjustedHeight(int h)
    {
      CheckVdcInRange(h, "height");
      if (useAdjustedVdc)
      {
        return h * adjustedVdcBounds.Height / 32767;
      }
      return h;
    }

    /// <summary>
    /// Returns the adjust save vdc width value for original value.
    /// Will only work if the old value is morthogonal to the new value.
    /// </summary>
    /// <param name="w">The old width value.</param>
    /// <returns>The adjusted width.</returns>
    public int GetWriteAdjustedWidth(int w)
    {
      CheckVdcInRange(w, "width");
      if (useAdjustedVdc)
      {
        return w * 32767 / adjustedVdcBounds.Width;
      }
      return w;
    }

    private void CheckVdcInRange(int x, string description)
    {
      // Coordinates above 32767, up to 65536, are accepted. Anything outside that range raises a
      // recoverable error instead of a fatal one, so the reader can collect it.
      if (x < Dgt.MinVdcOutOfRangeValue || x > Dgt.MaxVdcOutOfRangeValue)
      {
        throw new DgtRecoverableException("Encountered a coordinate " + description + " value that is out of range: " + x);
      }
    }

    /// <summary>
    /// Returns the adjust save vdc height value for original value.
    /// Will only work if the old value is morthogonal to the new value.
    /// </summary>
    /// <param name="h">The old height value.</param>
    /// <returns>The adjusted height.</returns>
    public int GetWriteAdjustedHeight(int h)
    {
      if (useAdjustedVdc)
      {
        return h * 32767 / adjustedVdcBounds.Height;
      }
      return h;
    }

    #endregion

    #region EzEng Public methods

    /// <summary>
    /// Marks all objects in this header for ezEng activation.
    /// </summary>
    /// <param name="count">The number of objects marked for activation from non activation.</param>
    /// <param name="total">The total number of objects.</param>
    public void EzEngActivateAll(out int count, out int total)
    {
      // Children and the NonVisuals list are put into one list. Static objects are left out of
      // activation.
      ArrayList collections = new ArrayList(children);
      collections.AddRange(this.NonVisuals);
      count = 0; total = 0;
      foreach (object obj in collections)
      {
        IEzEngableObject ezObj = obj as IEzEngableObject;
        if (ezObj != null && !(obj is IDgtStaticObject))
        {
          if (ezObj.EzEngable)
          {
            ++total;
          }
          else
          {
            ezObj.EzEngable = true;
            ++count;
            ++total;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Generates a good node name if the one supplied is empty or invalid.
    /// </summary>
    /// <param name="obj">The node in question.</param>
    /// <param name="nodeName">The determined name that should be given to the node.</param>
    /// <returns>True if a new name had to be generated.</returns>
    protected override bool GenerateUniqueNodeName(Syncfusion.Windows.Forms.Diagram.INode obj, out string nodeName)
    {
      string baseName = obj.Name;
      bool generateNewName = false;

      // Generated suffixes start at the child count. The loop stops and throws only if the uint
      // counter reaches its maximum value.
      uint startIndex = (uint)ChildCount;
      if (baseName == null || baseName.Length == 0)
      {
        // An empty or null name is replaced by the type name plus a number, and the result is
        // always reported as newly generated.
        baseName = obj.GetType().Name;
        nodeName = baseName + startIndex;
        generateNewName = true;
        ++startIndex;
      }
      else
      {
        nodeName = baseName;
      }

      while (GetChildByName(nodeName) != null)
      {
        if (startIndex == uint.MaxValue)
        {
          throw new DuplicateNodeNameException(nodeName);
        }

        nodeName = baseName + startIndex;
        generateNewName = true;
        ++startIndex;
      }

      return generateNewName;
    }
  }
}

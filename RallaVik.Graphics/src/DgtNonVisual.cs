using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Script;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Defines a non-visual RallaVik graphic element.
    /// </summary>
    public abstract class DgtNonVisual : IEzEngableObject, IDgtObject, INode, IServiceProvider, ICloneable
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the DgtNonVisual class.
        /// </summary>
        public DgtNonVisual()
        {
            // Routing through the EzEngable setter means a default of true assigns a fresh ID at
            // construction, while false leaves the ID unset.
            EzEngable = DefaultEzEngable;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        public override string ToString()
        {
            // The type name doubles as the display text, so every instance of one subclass shows
            // the same string.
            return DgtType;
        }

        /// <summary>
        /// Whether the nonvisual object will is EzEngable by default.
        /// </summary>
        protected virtual bool DefaultEzEngable
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IDgtObject Members

        /// <summary>
        /// Gets the category of RallaVik.Graphics object.
        /// </summary>
        public DgtCategory Category
        {
            get
            {
                return DgtCategory.NonVisual;
            }
        }

        /// <summary>
        /// Gets or sets the model that is rendering this object.
        /// </summary>
        /// <remarks>
        /// Note that the proper use of this interface is:
        /// <example>
        /// <code>
        /// // Associate an object with a graph.
        /// graph.AddNode(shape);
        /// model = (DGraphModel)shape.Model;
        /// shape.RallaVikModel = myModel;
        /// 
        /// // Dissociate an object from a graph.
        /// shape.RallaVikModel = null;
        /// model.Remove(shape);
        /// </code>
        /// </example>
        /// </remarks>
        [Browsable(false)]
        public DgtModel RallaVikModel
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        /// <summary>
        /// Gets or Sets the label for this object.
        /// </summary>
        [Category("Misc")]
        [Description("A label used to identify this object in metascript SEND message commands.")]
        [DgtProperty()]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public string Label
        {
            get { return label; }
            set
            {
                label = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        /// <summary>
        /// Gets or sets the ID identifying this object.
        /// </summary>
        [Category("Misc")]
        [Description("A unique ID used by EzEng to interact with this object in a dgt file. This ID is not required to be set for Studio functionality.")]
        [DgtProperty()]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public string ID
        {
            get { return id; }
            set
            {
                // EzEngable is derived from whether an ID is defined, so its state is captured
                // before and after the ID change to detect a flip.
                bool oldState = this.EzEngable;
                
                string oldID = this.id;
                this.id = value;
                // The change event and the modification mark are raised only when the value really
                // differs; assigning the same ID is silent.
                if (this.id != oldID)
                {
                    this.OnIDChanged(EventArgs.Empty);
                }

                // Clearing or setting an ID can toggle EzEngable, so its event fires here rather
                // than in the EzEngable setter.
                bool newState = this.EzEngable;
                if (newState != oldState)
                {
                    this.OnEzEngableChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or Sets whether this object is available for direct manipulation by
        /// EzEng.  This ID is not required for Studio functionality.
        /// </summary>
        /// <remarks>
        /// Note that staring this to true will result in a unique ID being automatically assigned.
        /// </remarks>
        [Category("Misc")]
        [Description("Whether this object can be edited in EzEng. Note that setting this to true will result in the ID property being automatically assigned.")]
        [DgtProperty()]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool EzEngable
        {
            get
            {
                // There is no stored flag; an object is EzEngable exactly when it has a defined
                // ID.
                return StringTool.IsDefined(id);
            }
            set
            {
                // Setting the current state again is a no-op, so an existing ID is kept when true
                // is assigned twice.
                if (this.EzEngable != value)
                {
                    // Note - automatically generate an ID when
                    //        the object becomes EzEngable.
                    if (value)
                    {
                        if (!StringTool.IsDefined(id))
                        {
                            // A freshly generated ID goes through the ID setter so the ID and
                            // EzEngable change events both fire.
                            this.ID = Dgt.GetEzEngID();
                        }
                    }
                    else
                    {
                        // Turning EzEngable off discards the ID, so turning it back on later
                        // yields a new ID rather than the old one.
                        this.ID = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Event fired whenever the ID has changed.
        /// </summary>
        public event EventHandler IDChanged;

        /// <summary>
        /// Called when the ID is changing.
        /// </summary>
        /// <param name="e">The arguments data for the event.</param>
        protected void OnIDChanged(EventArgs e)
        {
            // The model is marked modified before listeners run, so handlers see the change
            // already recorded.
            Dgt.SetModification(RallaVikModel);
            if (IDChanged != null)
            {
                IDChanged(this, e);
            }
        }

        /// <summary>
        /// Event fired whenever the EzEnable state changes.
        /// </summary>
        public event EventHandler EzEngableChanged;

        /// <summary>
        /// Called when the EzEnable state is changing.
        /// </summary>
        /// <param name="e">The arguments data for the event.</param>
        protected virtual void OnEzEngableChanged(EventArgs e)
        {
            if (this.EzEngableChanged != null)
            {
                this.EzEngableChanged(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Returns the specified service.
        /// </summary>
        /// <param name="serviceType">Type of service to be returned.</param>
        object IServiceProvider.GetService(Type serviceType)
        {
            // This object offers no services; every request yields null.
            return null;
        }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        [Browsable(false)]
        public ICompositeNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        [Browsable(false)]
        public INode Root
        {
            get
            {
                // Walks up the parent chain recursively; a node with no parent is its own root.
                if (parent != null)
                {
                    return parent.Root;
                }
                return this;
            }
        }

        /// <summary>
        /// Gets or sets the name of node.
        /// </summary>
        /// <remarks>
        /// Name is unique for sibling nodes.
        /// </remarks>
        [Browsable(false)]
        [Category("General")]
        [Description("Unique name of node.")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets the Fully-qualified name of node.
        /// </summary>
        /// <remarks>
        /// Root node has empty complete name.  Path separator ('.') used to separate node names.
        /// </remarks>
        [Description("Fully-qualified name of shape")]
        [Browsable(false)]
        [Category("General")]
        public string FullName
        {
            get
            {
                // Names are joined with '.', so a child "B" under root "A" gives "A.B"; a null
                // name contributes nothing to the text.
                return parent == null ? name : parent.FullName + "." + name; 
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public object Clone()
        {
            // Callers must not rely on cloning at this level; any call throws.
            throw new NotImplementedException("Clone implementation missing.");
        }

        #endregion

        /// <summary>
        /// Defines the RallaVik dgt type of this object.
        /// </summary>
        [Description("The type of non visual object.")]
        abstract public string DgtType
        {
            get;
        }

        /// <summary>
        /// Saves the object to the specified <see cref="DgtWriter">writer</see>.
        /// </summary>
        /// <param name="writer">The writer whom defines where and how the object is saved.</param>
        public abstract void Save(DgtWriter writer);

        /// <summary>
        /// Loads the object from the specified <see cref="DgtReader">reader</see>.
        /// </summary>
        /// <param name="reader">The reader whom defines where and how the object is loaded.</param>
        public abstract void Load(DgtReader reader);

        /// <summary>
        /// Raises an event to all listeners.
        /// </summary>
        /// <param name="e">The arguments data for the event.</param>
        public void RaiseEvent(PropertyEventArgs e)
        {
            // Events are dropped while the object is not attached to a model.
            if (model != null)
            {
                model.RaiseEvent(e);
            }
        }

        private string id;
        private string label;
        private DgtModel model = null;
    	private string		name;
        private ICompositeNode parent;
    }
}

using System;
using System.ComponentModel;
using System.Drawing.Design;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Class that contains a List of of TriggerProgramItems that define periodic actions.
    /// </summary>
    public class DgtTriggerProgram : DgtNonVisual
    {
        /// <summary>
        /// Default timeout for running programs.
        /// </summary>
        public const int DefaultTriggerTimeOutProgram = 60;     // default timeout for running programs

        /// <summary>
        /// The DGT type name of this class.
        /// </summary>
        public const string DgtTypeName = "TRIGGER PROGRAM";

        private readonly TypedBindingList programs = new TypedBindingList(typeof(DgtTriggerProgramItem));
        /// <summary>
        /// The value is in seconds and is not validated, so zero or negative values are stored as
        /// given.
        /// </summary>
        private int programTimeOut = DefaultTriggerTimeOutProgram; // how often in seconds to run program



        /// <summary>
        /// Constructs a cyclic program. A series of these should be in other objects at the highest object level and are the executiable parts of a DGT image. 
        /// </summary>
        public DgtTriggerProgram()
        {
            // The handler is subscribed here so that items added anywhere, including by Load, get
            // the model attached and mark the model as modified.
            this.programs.ListChanged += HandleProgramsListChange;
        }


        #region Properties

        /// <summary>
        /// Default value of the EZ engine flag for this class.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get { return true; }
        }


        /// <summary>
        /// Gets or sets the time in seconds between each run of the trigger program.
        /// </summary>
        [DgtProperty]
        [Description("How often (in seconds) the cylic program is executed.")]
        [DefaultValue(DefaultTriggerTimeOutProgram)]
        public int ProgramTimeOut
        {
            get { return programTimeOut; }
            set 
            { 
                programTimeOut = value;
                // Every assignment marks the model as modified, including the one made during
                // Load.
                Dgt.SetModification(RallaVikModel);
            }
        }


        /// <summary>
        /// Gets an array of DgtTriggerProgramItems.
        /// </summary>
        [DgtProperty]
        [Description("The list of trigger program items defined. This is a list of message and trigger script pairs.")]
        [Editor(typeof(DgtTriggerProgramCollectionEditor), typeof(UITypeEditor))]
        public TypedBindingList Programs
        {
            get { return programs; }
        }
        #endregion


        #region Private Members

        void HandleProgramsListChange(object sender, ListChangedEventArgs e)
        {
            Dgt.SetModification(RallaVikModel);
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // The model is attached only to items that are added. Items inserted before the
                // model is set keep no model.
                DgtTriggerProgramItem programItem = (DgtTriggerProgramItem)this.Programs[e.NewIndex];
                programItem.Model = this.RallaVikModel;
            }
        }

        #endregion

        #region IDgtObject Overridden Members

        /// <summary>
        /// The DGT type. This is a fixed value for this class.
        /// </summary>
        [DgtProperty]
        public override string DgtType
        {
            get { return DgtTypeName; }
        }


        /// <summary>
        ///  Method used by DGT code to save the value of this object. Warning: this method is 
        /// has no error handling and is used by the DGT save methods. Only call this method if you called 
        /// the 'Load' method to initialize this object and did not make changes to it by 
        /// calling the 'Set' method or changing a property. Failure to follow these restrictions may result in ill 
        /// formed files that will not load properly by DGT.
        /// </summary>
        /// <param name="writer">DgtWriter instance.</param>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            // The count comes first, so Load knows how many message and script pairs follow. Each
            // pair is written as two separate strings.
            writer.Write(this.Programs.Count,
                         this.ProgramTimeOut);
            foreach (DgtTriggerProgramItem program in programs)
            {
                writer.Write(program.TriggerMessage);
                writer.Write((string)program.TriggerScript); 
            }
        }


        /// <summary>
        ///  Method used by DGT code to load the value of this object. Warning: this method is 
        /// has no error handling and is used by the DGT load methods. Do not call this method
        /// after you have done any other operations on this object. Failure to follow this 
        /// restriction may result in an unloadable DGT file and unpredictable behavior.
        /// </summary>
        /// <param name="reader">DgtReader instance.</param>
        public override void Load(DgtReader reader)
        {
            // Exactly two integers are read: the item count and the timeout. A negative count
            // reads no items.
            int[] results = reader.ReadIntegers(2);
            int numPrograms = results[0];
            this.ProgramTimeOut = results[1];
            for( int i = 0; i < numPrograms; i++ )
            {
                DgtTriggerProgramItem program = new DgtTriggerProgramItem();
                program.TriggerMessage = reader.ReadString();
                // Both strings use ReadString, so the message and the script can each span lines
                // joined by a trailing backslash.
                program.TriggerScript.SourceCode = reader.ReadString();
                Programs.Add(program);
            }
        }
#endregion

    }
}

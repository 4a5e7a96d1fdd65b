using System.ComponentModel;

using RallaVik.Script;

namespace RallaVik.Graphics
{
  /// <summary>
  /// This class is merely part of a collection of trigger scripts and messages.
  /// </summary>
  [DefaultProperty ("TriggerScript")]
  public class DgtTriggerProgramItem
  {
		/// <summary>
		/// Must be set before either property setter runs, so changes mark the right model as
		/// modified.
		/// </summary>
		DgtModel model;
		string triggerMessage = "unspecified";
		Metascript triggerScript = "RETURN;";

    public DgtTriggerProgramItem ()
    {
    }

		#region Model
		/// <summary>
		/// The <see cref="RallaVik.Graphics.DgtModel">DgtModel</see> containing this object.
		/// </summary>
		[Browsable (false)]
		public DgtModel Model 
		{
			get {return model;}
			set {model = value;}
		}
		#endregion
		#region TriggerMessage
		/// <summary>
		/// A message string which when received within the xops3/ops environment will trigger the execution
		/// of the associated <see cref="TriggerScript"/>. 
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Description ("A message string which when received within the xops3/ops environment will trigger the execution of the associated trigger script.")]
		public string TriggerMessage
		{
			get {return triggerMessage;}
			set 
			{
				triggerMessage = value;
				// Every change marks the owning model as modified, even if the value is the same
				// as before.
				Dgt.SetModification (Model);
			}
		}
		#endregion

		#region TriggerScript
		/// <summary>
		/// The metascript that is executed when the associated trigger message is received.
		/// </summary>
		[Description ("The metascript that is executed when the associated trigger message is received.")]
[RallaVik.Graphics.Design.DgtProperty]
		[DefaultValue ("RETURN;")]
		public Metascript TriggerScript
		{
			get {return triggerScript;}
			set 
			{
				triggerScript = value;
				Dgt.SetModification (Model);
			}
		}
		#endregion

		/// <summary>
		/// Collection editors and lists use this as the item caption, so each item is shown by its
		/// message.
		/// </summary>
		public override string ToString()
		{
			return TriggerMessage;
		}
	}
}

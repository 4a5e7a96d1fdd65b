using System;
using System.ComponentModel;
using System.Windows.Forms;

using RallaVik.Common;

namespace RallaVik.Graphics
{
	#region Documentation

	/// <summary>
	/// A table of key actions.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is used to associate key actions with <b>Enter Zone</b> tool objects.  Each key action is a
	/// <see cref="RallaVik.Graphics.DgtKeyAction">DgtKeyAction</see> instance.
	/// </para>
	/// </remarks>

	#endregion

  public class DgtKeyTable : DgtNonVisual
  {
    public const string DgtTypeName = "KEY TABLE";
		/// <summary>
		/// Readonly: the editor changes the list in place, and the ListChanged handler is attached
		/// only once.
		/// </summary>
		readonly TypedBindingList keyActions = new TypedBindingList (typeof (DgtKeyAction));

    public DgtKeyTable ()
    {
      keyActions.ListChanged += HandleKeyActionsChange;
    }

    #region DefaultEzEngable

    protected override bool DefaultEzEngable
    {
      get {return true;}
    }
    #endregion

    #region DgtType

		[RallaVik.Graphics.Design.DgtProperty]
    public override string DgtType
    {
      get {return DgtTypeName;}
    }
    #endregion

    #region KeyActions

		#region Documentation

		/// <summary>
		/// A collection of <see cref="RallaVik.Graphics.DgtKeyAction">key actions</see> that can be invoked
		/// as a result of an <b>Enter Zone</b> tool.
		/// </summary>
		/// <remarks>
		/// <para>
		/// A <i>key actions</i> is composed of two parts: the key number and a script to execute when the key is pressed.
		/// Key numbers directly supported by the dynamic graphics model are 0 through 9.  Any non-negative integer value
		/// may also be used, but it depends on the external application to enter the keyed value.
		/// </para>
		/// </remarks>

		#endregion

    [Editor (typeof (Design.DgtKeyActionCollectionEditor), typeof (System.Drawing.Design.UITypeEditor))]
    [Description ("A table of key definitions and the scripts to execute when the key is pressed.")]
[RallaVik.Graphics.Design.DgtProperty]
    public TypedBindingList KeyActions
    {
      get {return keyActions;}
    }
    #endregion

    #region Save

    /// <summary>
    /// Writes the action count first, then a key and a script for each action. Load depends on this
    /// order.
    /// </summary>
    public override void Save (DgtWriter writer)
    {
      writer.WriteHeader (this);
      writer.Write (KeyActions.Count);
      foreach (DgtKeyAction keyAction in KeyActions)
      {
        writer.Write (keyAction.Key);
        writer.Write (keyAction.KeyScript);
      }
    }
    #endregion

    #region Load

    public override void Load (DgtReader reader)
    {
      // Load appends to the current list and does not clear it first.
      int[] ints = reader.ReadIntegers (1);
      int upper = ints[0];
      for (int count = 0; count < upper; count++)
      {
        DgtKeyAction keyAction = new DgtKeyAction ();
        keyAction.Key = reader.ReadString ();
        keyAction.KeyScript.SourceCode = reader.ReadString ();
        KeyActions.Add (keyAction);
      }
    }
    #endregion

    /// <summary>
    /// Any change to the list marks the model modified. Newly added actions are bound to this
    /// object's model.
    /// </summary>
    void HandleKeyActionsChange (object sender, ListChangedEventArgs e)
    {
      Dgt.SetModification (RallaVikModel);
      if (e.ListChangedType == ListChangedType.ItemAdded)
      {
        DgtKeyAction keyAction = (DgtKeyAction) KeyActions [e.NewIndex];
        keyAction.Model = RallaVikModel;
      }
    }
  }
}

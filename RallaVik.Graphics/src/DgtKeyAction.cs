/*
 * Binds one key identifier to a metascript run when that key is pressed; Model is hidden from the
 * property grid and is only handed to Dgt.SetModification by the two setters.
 */
using System.ComponentModel;
using RallaVik.Script;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    [DefaultProperty(nameof(KeyScript))]
    public class DgtKeyAction
    {
        string key = "";

        /// <summary>
        /// The default script is just RETURN;, matching the DefaultValue on KeyScript, so an
        /// untouched action shows as unchanged in the grid.
        /// </summary>
        Metascript keyScript = (Metascript)"RETURN;";

        DgtModel model;

        [Browsable(false)]
        public DgtModel Model { get => model; set => model = value; }

        [Description("An identifier for the key stroked whose action is being configured. Use a standard " +
                     "ASCII character e.g. A-Z, a-z, 0-9 for the standard keys. For Control keys prefix " +
                     "with either a ^ or CTRL string e.g. ^A or CTRL-C. Prefix Alt keys with an ALT- prefix. " +
                     "A number of special keys can be referred to by these identifiers: " +
                     "Insert, Backspace, Escape, Delete, Home, Left, Right, Up, Down, End, PageUp and PageDown.")]
        [DgtProperty]
        public string Key
        {
            // When StringTool.IsDefined rejects the stored key it reads back as "unspecified",
            // which ToString also shows, while the field keeps whatever was assigned.
            get => StringTool.IsDefined(key) ? key : "unspecified";
            set
            {
                key = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN;")]
        [Description("The metascript that is executed when the associated key stroke is pressed.")]
        [DgtProperty]
        public Metascript KeyScript
        {
            get => keyScript;
            set
            {
                keyScript = value;
                Dgt.SetModification(Model);
            }
        }

        public override string ToString() => Key;
    }
}

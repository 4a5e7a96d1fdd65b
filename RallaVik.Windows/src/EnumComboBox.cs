/*
 * A drop-down bound by reflection to an enum-typed property of some object, which writes the
 * user's choice back to that property. Bind builds two parallel lists from a name-to-value table:
 * display names become the DataSource and enum values go into valueList at the same indexes. It
 * then selects the entry matching the property's current value. OnSelectedIndexChanged maps the
 * selected index through valueList and sets the property. The isBinding flag stops that write-back
 * while Bind is repopulating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Windows
{
	public class EnumComboBox : ComboBox
	{
        public EnumComboBox()
        {
            // DropDownList stops free text, so a selection is always one of the listed names and
            // its index maps into valueList.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void Bind(object obj, string propertyName)
        {
            Bind(obj, propertyName, null);
        }

        public void Bind(object obj, string property, Enum[] limitedOptionSet)
        {
            if (obj != null && property != null)
            {
                boundProperty = obj.GetType().GetProperty(property);
                boundObject = obj;
                IDictionary table;
                if (limitedOptionSet != null)
                {
                    // use a hand-made table to constrain enum options to a certain set
                    table = new ListDictionary();
                    foreach (Enum apparentValue in limitedOptionSet)
                    {
                        string rawName = Enum.GetName(boundProperty.PropertyType, apparentValue);
                        string nameToShow = StringTool.SpacedTitleCase(rawName);
                        // ListDictionary.Add throws on a duplicate key, so passing the same enum
                        // value twice makes Bind fail.
                        table.Add(nameToShow, apparentValue);
                    }
                }
                else
                {
                    // use the default auto-created table for the whole enum
                    table = EnumTool.GetOptionTable(boundProperty.PropertyType);
                }
                try
                {
                    // Assigning DataSource selects the first item and raises selection-changed.
                    // Without this flag, that first option would overwrite the property before
                    // GetValue reads it on the next lines.
                    isBinding = true;
                    // An IDictionary's Keys and Values enumerate in matching order, so name i and
                    // value i belong together.
                    DataSource = new ArrayList(table.Keys);
                    valueList = new ArrayList(table.Values);
                    object value = boundProperty.GetValue(boundObject, null);
                    // IndexOf compares with Equals, so a boxed enum matches. A value missing from
                    // the list gives -1, leaving nothing selected.
                    SelectedIndex = valueList.IndexOf(value);
                }
                finally
                {
                    isBinding = false;
                }
            }
            else
            {
                boundProperty = null;
                boundObject = null;
                DataSource = null;
                valueList = null;
                SelectedIndex = -1;
            }
        }

        public void Select(Enum value)
        {
            // Setting SelectedIndex fires OnSelectedIndexChanged, which pushes the value to the
            // bound property.
            SelectedIndex = valueList.IndexOf(value);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!isBinding)
            {
                if (boundObject != null && boundProperty != null && valueList != null)
                {
                    // No selection (-1) is treated as the first entry, so it writes valueList[0].
                    // The range check below guards an empty list.
                    int index = SelectedIndex < 0 ? 0 : SelectedIndex;
                    if (index >= 0 && index < valueList.Count)
                    { 
                        object xlateValue = valueList[index];

                        object objValue = boundProperty.GetValue(boundObject, null);
                        // do not compare using == since it doesn't work for enums for some reason
                        if (!objValue.Equals(xlateValue))
                        {
                            // The property is written only on a real change, so setters are not
                            // triggered by reselecting the current value.
                            boundProperty.SetValue(boundObject, xlateValue, null);
                        }
                    }
                }
            }
            // Subscribers are notified in every case, including during Bind.
            base.OnSelectedIndexChanged(e);
        }

        private bool isBinding;
        private IList valueList;
        private PropertyInfo boundProperty;
        private object boundObject;
	}
}

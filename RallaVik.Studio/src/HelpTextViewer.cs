using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using RallaVik.Data;
using RallaVik.Graphics;
using RallaVik.Graphics.Design;
using RallaVik.Common;


namespace RallaVik.Studio
{
	/// <summary>
	/// The HelpTextViewer class is used to display help information about the properties
	/// of an object.
	/// </summary>
	public class HelpTextViewer : Form
	{
		//------------------------------------------------------------------
		// Windows Form Designer Fields
		//------------------------------------------------------------------
		
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.ComboBox subItemCombo;
		private System.ComponentModel.Container components = null;

	    //============================================================
	    // CONSTRUCTOR
	    //============================================================

		//--------------------------------------------------
		/// <summary>
		/// Create a new instance of this class/
		/// </summary>
		//--------------------------------------------------
		public HelpTextViewer() 
		{
			InitializeComponent();
		}

	    //============================================================
	    // HELP TEXT ROUTINES
	    //============================================================

		//--------------------------------------------------
		/// <summary>
		/// Set the help text for display on this page.
		/// </summary>
		/// <param name="target">The target to show help for.</param>
		//--------------------------------------------------
		public void SetHelpText(Object target)
		{
			// Validate parameter.
			if (target == null)
			{
				// HandleSubItemSelection passes SelectedItem, which is null when nothing is
				// selected. Returning here leaves the current text and sub-item list as they are.
				return;
			}

			// Reset combo box.
			subItemCombo.Items.Clear();

			// Get the list of properties for the target.
			PropertyDescriptorCollection propertyItems = TypeDescriptor.GetProperties(target);
			// Maps each category name to an ArrayList of its PropertyDescriptors. Only browsable
			// properties that carry DgtPropertyAttribute get in.
			Hashtable categoryItems = new Hashtable();
			richTextBox.ResetText();
			richTextBox.Font = new Font("Arial", 10);

			// Appending and then selecting from the old end to the new end bolds only the text
			// just added. The same pattern is used for each category heading.
			int controlStart = richTextBox.TextLength;
			// The tab between name and description makes the copied text paste as two columns.
			richTextBox.AppendText("Properties\tDescription");
			richTextBox.Select(controlStart, richTextBox.TextLength - controlStart);
			richTextBox.SelectionFont = new Font(richTextBox.Font, FontStyle.Bold);
			richTextBox.AppendText("\r\n");

			foreach (PropertyDescriptor key in propertyItems)
			{
				// Check if the property is browsible.
				if (key.IsBrowsable)
				{
					// Check if the property has the DgtPropertyAttribute attribute.
					if (key.Attributes[typeof(DgtPropertyAttribute)] != null)
					{
						ArrayList propertyItems2 = ((ArrayList)categoryItems[key.Category]);
						
						// Null means this is the first property seen in this category.
						if (propertyItems2 == null)
						{
							propertyItems2 = new ArrayList();
							categoryItems.Add(key.Category, propertyItems2);
						}

						propertyItems2.Add(key);

						// Check to see if the property is a collection. (has subitem properties).
						// If so, add the subitems to the SubItem drop down menu.
						if (typeof(ICollection).IsAssignableFrom(key.PropertyType))
						{
							// The property's type may be a collection while its value is null, and
							// a null value adds nothing.
							ICollection subItems = key.GetValue(target) as ICollection;
						
							if (subItems != null)
							{
								foreach (Object subItem in subItems)
								{
									subItemCombo.Items.Add(subItem);
								}
							}
						}
					}
				}
			}

			// Sort the helptext by the category
			ArrayList propertyKeys = new ArrayList(categoryItems.Keys);
			// Categories appear in the default string order of their names.
			propertyKeys.Sort();
			PropertyDescriptorSorter sortAlgorithm = new PropertyDescriptorSorter();

			// Append the category and sorted properties to the rich text box.
			foreach (String category in propertyKeys)
			{
				ArrayList propertyItems2 = ((ArrayList)categoryItems[category]);
				// Within a category, properties are ordered by DisplayName through
				// PropertyDescriptorSorter.
				propertyItems2.Sort(sortAlgorithm);
				controlStart = richTextBox.TextLength;
				richTextBox.AppendText(category);
				richTextBox.Select(controlStart, richTextBox.TextLength - controlStart);
				richTextBox.SelectionFont = new Font(richTextBox.Font, FontStyle.Bold);
				richTextBox.AppendText("\r\n");
				foreach(PropertyDescriptor key in propertyItems2)
				{
					richTextBox.AppendText(key.DisplayName);
					richTextBox.AppendText("\t");
					richTextBox.AppendText(key.Description);
					richTextBox.AppendText("\r\n");
				}
			}

			// Copy text in RichTextBox to clipboard
			richTextBox.SelectAll();
			// Every call, including one from a sub-item selection, replaces the clipboard contents
			// with the whole formatted list.
			richTextBox.Copy();

			// Reset selection to zero length.
			richTextBox.SelectionLength = 0;
		}

	    //============================================================
	    // WINDOWS GENERATED CODE
	    //============================================================

		//--------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		//--------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			
			base .Dispose(disposing);
		}

		//--------------------------------------------------
		/// <summary>
		/// Initialize the visual components of this form.
		/// </summary>
		//--------------------------------------------------
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpTextViewer));
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.closeButton = new System.Windows.Forms.Button();
			this.subItemCombo = new System.Windows.Forms.ComboBox();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			
			// richTextBox
			this.richTextBox.AcceptsTab = true;
			this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox.Location = new System.Drawing.Point(0, 0);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.Size = new System.Drawing.Size(538, 422);
			this.richTextBox.TabIndex = 0;
			this.richTextBox.Text = "";
			
			// bottomPanel
			this.bottomPanel.Controls.Add(this.subItemCombo);
			this.bottomPanel.Controls.Add(this.closeButton);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 422);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(538, 36);
			this.bottomPanel.TabIndex = 1;
			
			// closeButton
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(456, 6);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.HandleCloseClick);
			
			// subItemCombo
			this.subItemCombo.Location = new System.Drawing.Point(6, 6);
			this.subItemCombo.Name = "subItemCombo";
			this.subItemCombo.Size = new System.Drawing.Size(246, 21);
			this.subItemCombo.TabIndex = 1;
			this.subItemCombo.SelectedIndexChanged += new System.EventHandler(this.HandleSubItemSelection);
			
			// HelpTextViewer
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(538, 458);
			this.Controls.Add(this.richTextBox);
			this.Controls.Add(this.bottomPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HelpTextViewer";
			this.Text = "HelpTextViewer";
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	    //============================================================
	    // EVENT HANDLERS
	    //============================================================

		//--------------------------------------------------
		/// <summary>
		/// Handle the close button
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The event arguments.</param>
		//--------------------------------------------------
		private void HandleCloseClick(Object sender, EventArgs e)
		{
			this.Close();
		}

		//--------------------------------------------------
		/// <summary>
		/// Handle a selection from the subitem combobox.
		/// Display the help text for whatever subitem was
		/// selected.
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The event arguments.</param>
		//--------------------------------------------------
		private void HandleSubItemSelection(Object sender, EventArgs e)
		{
			SetHelpText(subItemCombo.SelectedItem);
		}

	    //============================================================
	    // SUPPORT CLASSES
	    //============================================================

		//--------------------------------------------------
		/// <summary>
		/// An implementation of the IComparer interface
		/// that will sort a set of PropertyDescriptors by
		/// alphabetic order.
		/// </summary>
		//--------------------------------------------------
		private class PropertyDescriptorSorter : IComparer
		{
			public int Compare( Object x, Object y ) 
			{
				PropertyDescriptor p1 = (PropertyDescriptor) x;
				PropertyDescriptor p2 = (PropertyDescriptor) y;
				// Orders by DisplayName with the culture-sensitive string comparison.
				return p1.DisplayName.CompareTo(p2.DisplayName);
			}
		}
	}
}

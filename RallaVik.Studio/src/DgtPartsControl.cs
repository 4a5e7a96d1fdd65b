using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Tools;

namespace RallaVik.Studio
{
	/// <summary>
	/// Panel that mirrors the parts model: one group bar item per category, whose DgtGroupView Tag
	/// holds the DgtPartCategory, and one view item per part, whose Tag holds the DgtPart. Every
	/// edit updates both sides and then rewrites the whole file.
	/// </summary>
	public class DgtPartsControl : UserControl
	{
		private const string XmlNamespace = "parts.example";
		private string partsFileUsed;
		private bool partsLoadFailed;
		private DgtPartsDefinition parts;
		private XPToolBar xpToolBar;
		private GroupBar groupBar;
		private ImageList imageList;
		private BarItem addPartItem;
		private BarItem deletePartItem;
		private BarItem editPartItem;
		private BarItem addCategoryItem;
		private BarItem deleteCategoryItem;
		private BarItem editCategoryItem;
		private System.Windows.Forms.OpenFileDialog openPartsFileDialog;
		private System.ComponentModel.IContainer components;

		public DgtPartsControl()
		{
			InitializeComponent();

			if (!DesignMode) 
			{
				addCategoryItem.Click += new System.EventHandler(AddCategory);
				deleteCategoryItem.Click += new System.EventHandler(DeleteCategory);
				editCategoryItem.Click += new System.EventHandler(EditCategoryProperties);

				addPartItem.Click += new System.EventHandler(AddPart);
				deletePartItem.Click += new System.EventHandler(DeletePart);
				editPartItem.Click += new System.EventHandler(EditPartProperties);
			}
		}

		// called when parent is sited and sized, and all children are created
		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode) 
			{
				base.OnLoad(e);
				InitializePartsUserInterface();
			}
		}

		/// <summary>
		/// Loads lazily on first use. This never returns null, because InitializePartsDefinition
		/// always leaves an instance behind.
		/// </summary>
		private DgtPartsDefinition Parts
		{
			get
			{
				if (parts == null) 
				{
					InitializePartsDefinition();
				}
				return parts;
			}
		}

		public void UpdatePartsDefinitionIfNeeded()
		{
			// since the user can change the options at any time, check if they
			// have a different part definition file, and re-create parts if so.

			if (partsFileUsed != RallaVikStudioOptions.Singleton.PartsDefinitionFile) 
			{
				// Clearing first is required. With an empty path the loader skips loading, and the
				// old model would otherwise survive.
				parts = null;
				InitializePartsDefinition();
				InitializePartsUserInterface();
			}
		}

		private void InitializePartsDefinition()
		{
			RallaVikStudioOptions options = RallaVikStudioOptions.Singleton;

			if (options.PartsDefinitionFile.Length > 0) 
			{
				Stream stream = null;
				try 
				{
					partsLoadFailed = false;
					// The path is recorded before opening. A file that fails to load is then not
					// retried on every UpdatePartsDefinitionIfNeeded call.
					partsFileUsed = options.PartsDefinitionFile;
					stream = File.OpenRead(partsFileUsed);
					XmlSerializer deserializer = new XmlSerializer(typeof(DgtPartsDefinition), XmlNamespace);
					// "as" gives null when the root is some other type, which falls through to the
					// empty definition below.
					parts = deserializer.Deserialize(stream) as DgtPartsDefinition;
				} 
				catch (Exception ex)
				{
					// Load failures are logged and, for an existing file, reported to the user.
					Console.WriteLine(ex);
					parts = null;
					partsLoadFailed = File.Exists(partsFileUsed);
					if (partsLoadFailed)
					{
						StringWriter message = new StringWriter();
						message.WriteLine("Failed to load the part definitions from '{0}'.", partsFileUsed);
						message.WriteLine("({0})", ex.Message);
						MessageBox.Show(message.ToString());
					}
				}
				finally 
				{
					if (stream != null)
						stream.Close();
				}
			}

			// if the definitional file failed, then we will initialize an instance
			// here, so we can provide the user a means to correct the situation.
			if (parts == null) 
			{
				// The next save truncates and overwrites the configured file with this model,
				// unless that file exists but failed to load.
				parts = new DgtPartsDefinition();
			}
		}


		private void InitializePartsUserInterface()
		{
			// remove the current groups
			groupBar.GroupBarItems.Clear();
			groupBar.Refresh();

			foreach (DgtPartCategory category in this.Parts.Categories) 
			{
				// The index returned by Add is used to fetch the view that was just created for
				// this category.
				int index = AddGroupBarItem(category);
				DgtGroupView view = (DgtGroupView) groupBar.GroupBarItems[index].Client;


				foreach (DgtPart part in category.Parts) 
				{
					AddGroupViewItem(view, part);
				}
			}
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DgtPartsControl));
			this.xpToolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
			this.addCategoryItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.deleteCategoryItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.editCategoryItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.addPartItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.deletePartItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.editPartItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.groupBar = new Syncfusion.Windows.Forms.Tools.GroupBar();
			this.openPartsFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// xpToolBar
			// 
			this.xpToolBar.Bar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(null, "", Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IDE, null, null);
			this.xpToolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.xpToolBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																								   this.addCategoryItem,
																								   this.deleteCategoryItem,
																								   this.editCategoryItem,
																								   this.addPartItem,
																								   this.deletePartItem,
																								   this.editPartItem});
			this.xpToolBar.Location = new System.Drawing.Point(0, 0);
			this.xpToolBar.Name = "xpToolBar";
			this.xpToolBar.Size = new System.Drawing.Size(224, 25);
			this.xpToolBar.TabIndex = 0;
			this.xpToolBar.Text = "Toolbar";
			// 
			// addCategoryItem
			// 
			this.addCategoryItem.CategoryIndex = -1;
			this.addCategoryItem.ID = "Add a Category";
			this.addCategoryItem.ImageIndex = 2;
			this.addCategoryItem.ImageList = this.imageList;
			this.addCategoryItem.Text = "Add a Category";
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// deleteCategoryItem
			// 
			this.deleteCategoryItem.CategoryIndex = -1;
			this.deleteCategoryItem.ID = "Delete a Category";
			this.deleteCategoryItem.ImageIndex = 3;
			this.deleteCategoryItem.ImageList = this.imageList;
			this.deleteCategoryItem.Text = "Delete a Category";
			// 
			// editCategoryItem
			// 
			this.editCategoryItem.CategoryIndex = -1;
			this.editCategoryItem.ID = "Edit Category Properties";
			this.editCategoryItem.ImageIndex = 4;
			this.editCategoryItem.ImageList = this.imageList;
			this.editCategoryItem.Text = "Edit Category Properties";
			// 
			// addPartItem
			// 
			this.addPartItem.CategoryIndex = -1;
			this.addPartItem.ID = "Add Part";
			this.addPartItem.ImageIndex = 0;
			this.addPartItem.ImageList = this.imageList;
			this.addPartItem.Text = "Add Part";
			// 
			// deletePartItem
			// 
			this.deletePartItem.CategoryIndex = -1;
			this.deletePartItem.ID = "Delete Part";
			this.deletePartItem.ImageIndex = 1;
			this.deletePartItem.ImageList = this.imageList;
			this.deletePartItem.Text = "Delete Part";
			// 
			// editPartItem
			// 
			this.editPartItem.CategoryIndex = -1;
			this.editPartItem.ID = "Edit Part Properties";
			this.editPartItem.ImageIndex = 5;
			this.editPartItem.ImageList = this.imageList;
			this.editPartItem.Text = "Edit Part Properties";
			// 
			// groupBar
			// 
			this.groupBar.AllowDrop = true;
			this.groupBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBar.Location = new System.Drawing.Point(0, 25);
			this.groupBar.Name = "groupBar";
			this.groupBar.SelectedItem = 0;
			this.groupBar.Size = new System.Drawing.Size(224, 463);
			this.groupBar.TabIndex = 1;
			this.groupBar.Text = "groupBar1";
			this.groupBar.ThemesEnabled = true;
			// 
			// openPartsFileDialog
			// 
			this.openPartsFileDialog.CheckFileExists = false;
			this.openPartsFileDialog.DefaultExt = "parts";
			this.openPartsFileDialog.Filter = "Part Definitions (*.parts)|*.parts";
			this.openPartsFileDialog.Title = "Select a file to store the parts definitions in:";
			// 
			// DgtPartsControl
			// 
			this.Controls.Add(this.groupBar);
			this.Controls.Add(this.xpToolBar);
			this.Name = "DgtPartsControl";
			this.Size = new System.Drawing.Size(224, 488);
			this.ResumeLayout(false);

		}
		#endregion

		#region Categories

		private void AddCategory(object sender, System.EventArgs e)
		{
			DgtPartCategory category = new DgtPartCategory();
			category.Name = "New Parts Category";
			this.Parts.Categories.Add(category);

			// Must be selected before the edit call, which acts on groupBar.SelectedItem.
			groupBar.SelectedItem = AddGroupBarItem(category);

			// The file is saved only if the dialog returns OK. On cancel the category stays in the
			// model and UI unsaved until the next save.
			EditCategoryProperties(sender, e);
		}

		private int AddGroupBarItem(DgtPartCategory category)
		{
			GroupBarItem groupItem = new GroupBarItem();
			groupItem.Text = category.Name;

			DgtGroupView view = new DgtGroupView();
			view.ButtonView = true;
			// DeleteCategory and GetCategory cast this Tag back to DgtPartCategory.
			view.Tag = category;
			view.FlatLook = false;
			view.ThemesEnabled = true;
			groupItem.Client = view;

			return groupBar.GroupBarItems.Add(groupItem);
		}

		private void DeleteCategory(object sender, System.EventArgs e)
		{
			int selected = groupBar.SelectedItem;
			// Also rejects -1 and an empty group bar.
			if ((selected >= 0) && (selected < this.groupBar.GroupBarItems.Count)) 
			{
				GroupBarItem currentItem = groupBar.GroupBarItems[selected];

				DialogResult result = MessageBox.Show(
					"Confirm the deletion of category '" + currentItem.Text + "'", 
					"Deleting a Category", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2);

				if (result == DialogResult.Yes)
				{
					groupBar.GroupBarItems.Remove(currentItem);
					Parts.Categories.Remove((DgtPartCategory) currentItem.Client.Tag);
					groupBar.Refresh();
					SaveChanges();
				}
			}

			else 
			{
				MessageBox.Show(
					"There aren't any part categories available to delete.", 
					"Deleting a Category");
			}
		}

		private void EditCategoryProperties(object sender, System.EventArgs e)
		{
			int selected = groupBar.SelectedItem;
			if ((selected >= 0) && (selected < this.groupBar.GroupBarItems.Count)) 
			{
				GroupBarItem currentItem = groupBar.GroupBarItems[selected];

				GroupBarItemForm form = new GroupBarItemForm(currentItem);
				form.StartPosition = FormStartPosition.CenterParent;

				if (form.ShowDialog() == DialogResult.OK) 
				{
					SaveChanges();
				}
			}

			else 
			{
				MessageBox.Show(
					"There aren't any part categories available to edit.", 
					"Edit Category Properties");
			}
		}

		#endregion

		#region Parts

		private DgtGroupView SelectedView
		{
			get 
			{
				int selected = groupBar.SelectedItem;
				return (selected >= 0) && (selected < groupBar.GroupBarItems.Count) ? 
					groupBar.GroupBarItems[selected].Client as DgtGroupView : null;
			}
		}

		private GroupViewItem SelectedViewItem
		{
			get
			{
				DgtGroupView groupView = SelectedView;
				return (groupView != null) && (groupView.SelectedItem >= 0) && (groupView.SelectedItem < groupView.GroupViewItems.Count) ?
					groupView.GroupViewItems[groupView.SelectedItem] : null;
			}
		}

		private DgtPartCategory GetCategory(GroupView view)
		{
			return (DgtPartCategory) view.Tag;
		}

		private void AddPart(object sender, System.EventArgs e)
		{
			DgtGroupView groupView = SelectedView;
			if (groupView != null) 
			{
				DgtPartCategory category = GetCategory(groupView);
				DgtPart part = new DgtPart();
				part.Name = "New Part";

				category.Parts.Add(part);

				// Selecting the new item makes EditPartProperties target it.
				groupView.SelectedItem = AddGroupViewItem(groupView, part);

				EditPartProperties(sender, e);
			}
			else 
			{
				MessageBox.Show(
					"There aren't any part categories defined to add a part to.", 
					"Add a Part");
			}
		}

		private int AddGroupViewItem(DgtGroupView view, DgtPart part)
		{
			GroupViewItem groupViewItem = new GroupViewItem();
			groupViewItem.Text = part.Name;
			groupViewItem.Tag = part;

			return view.GroupViewItems.Add(groupViewItem);
		}

		private void DeletePart(object sender, System.EventArgs e)
		{
			GroupViewItem item = this.SelectedViewItem;
			if (item != null) 
			{
				DialogResult result = MessageBox.Show(
					"Confirm the deletion of part '" + item.Text + "'", 
					"Deleting a Part", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2);

				if (result == DialogResult.Yes)
				{
					// The category is read while the item is still in its view.
					DgtPartCategory category = GetCategory(item.GroupView);
					this.SelectedView.GroupViewItems.Remove(item);
					category.Parts.Remove((DgtPart) item.Tag);
					SaveChanges();	
				}
			}
			else 
			{
				MessageBox.Show(
					"No part has been selected for deletion.", 
					"Delete Part");
			}
		}

		private void EditPartProperties(object sender, System.EventArgs e)
		{
			GroupViewItem item = this.SelectedViewItem;
			if (item != null) 
			{
				GroupViewItemForm form = new GroupViewItemForm(this.parts, item);
				form.StartPosition = FormStartPosition.CenterParent;

				if (form.ShowDialog() == DialogResult.OK) 
				{
					SaveChanges();
				}
			}
			else 
			{
				MessageBox.Show(
					"There aren't any parts defined to edit.", 
					"Edit Part Properties");
			}
		}

		#endregion

		private void SaveChanges()
		{
			RallaVikStudioOptions options = RallaVikStudioOptions.Singleton;
			// If the dialog is cancelled the path stays empty. File.Create then throws and the
			// message below is shown, so nothing is written.
			if (options.PartsDefinitionFile.Length == 0)
			{
				DefinePartsDefinitionFile();
			}

			if (partsLoadFailed && options.PartsDefinitionFile == partsFileUsed)
			{
				MessageBox.Show("The part definitions in '" + options.PartsDefinitionFile +
					"' could not be loaded, so changes are not saved over them.");
				return;
			}

			Stream stream = null;
			
			try 
			{
				// Opening is kept apart from serializing so the two failures get different
				// messages. File.Create truncates first, so a failed Serialize leaves the file
				// partial.
				stream = File.Create(options.PartsDefinitionFile);
			}
			catch (Exception ex)
			{
				StringWriter message = new StringWriter();
				message.WriteLine("Failed to save part definition changes to '{0}'.", 
					options.PartsDefinitionFile);
				message.WriteLine("({0})", ex.Message);

				MessageBox.Show(message.ToString());
				return;
			}

			try 
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DgtPartsDefinition), XmlNamespace);
				serializer.Serialize(stream, this.parts);
			}
			catch(Exception ex)
			{
				StringWriter message = new StringWriter();
				message.WriteLine("Failed to write the part definitions to '{0}'.", 
					options.PartsDefinitionFile);
				message.WriteLine("({0})", ex.Message);

				MessageBox.Show(message.ToString());
			}
			finally 
			{
				if (stream != null)
					stream.Close();
			}
		}

		private void DefinePartsDefinitionFile()
		{
			DialogResult result = openPartsFileDialog.ShowDialog();
			if (result == DialogResult.OK) 
			{
				// CheckFileExists is false, so a new file may be named. partsFileUsed is not
				// updated, so the next UpdatePartsDefinitionIfNeeded reloads the file just saved.
				RallaVikStudioOptions.Singleton.PartsDefinitionFile = openPartsFileDialog.FileName;
			}
		}
	}
}

/*
 * Main window: loads the program list from the settings file into a two-column grid, writes the
 * grid back to the file on Save, and starts the service on request. Settings are numbered keys in
 * one section (Program1, Program1Parameters and so on) plus a total count key, all read and
 * written through clINI. Starting the service may begin a one-second timer that polls until the
 * service has stopped, then starts it.
 */
using welmeRen.Core;
using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ServiceProcess;
using System.Timers;
using System.IO;

namespace welmeRen.ProgServedConfig
{
	/// <summary>
	/// Every config path, section, key name and service name used below comes from iclConstants,
	/// which this form inherits from frmBase.
	/// </summary>
	public class frmMain :  frmBase
	{
	#region Visual Form Items
		private System.Windows.Forms.DataGrid			iDataGrid;
		private System.Windows.Forms.MainMenu			iMainMenu;
		private System.Windows.Forms.MenuItem			iMenuItemFile;
		private System.Windows.Forms.MenuItem			iMenuItemSave;
		private System.Windows.Forms.MenuItem			iMenuItemExit;
		private System.Windows.Forms.MenuItem			iMenuItemTasks;
		private System.Windows.Forms.MenuItem			iMenuItemStartPrograms;
		private System.Windows.Forms.MenuItem			iMenuItemHelp;
		private System.Windows.Forms.MenuItem			iMenuItemContents;
		private System.Windows.Forms.MenuItem			iMenuItemUpdate;
		private System.Windows.Forms.MenuItem			iMenuItemAbout;
		private System.Windows.Forms.MenuItem iMenuItemSeparator1;
		private System.Windows.Forms.MenuItem iMenuItemSeparator2;
		private System.Windows.Forms.MenuItem iMenuItemSeparator4;
		/// <summary>
		/// Stays null until a start request finds the service not stopped; oeTimer stops it, and
		/// the next such request disposes it and makes a new one.
		/// </summary>
		private System.Timers.Timer						iTimer;
		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container					components = null;

		/// <summary>
		/// Layout, text, visibility and shortcut values are read from the form's resources by
		/// control name; only colours, menu indices and event wiring are fixed here. Each menu
		/// Index must match the item's position in its parent's AddRange array.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager			iResourceManager			= new ResourceManager(typeof(frmMain));
			this.iDataGrid = new System.Windows.Forms.DataGrid();
			this.iMainMenu = new System.Windows.Forms.MainMenu();
			this.iMenuItemFile = new System.Windows.Forms.MenuItem();
			this.iMenuItemSave = new System.Windows.Forms.MenuItem();
			this.iMenuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.iMenuItemExit = new System.Windows.Forms.MenuItem();
			this.iMenuItemTasks = new System.Windows.Forms.MenuItem();
			this.iMenuItemStartPrograms = new System.Windows.Forms.MenuItem();
			this.iMenuItemHelp = new System.Windows.Forms.MenuItem();
			this.iMenuItemContents = new System.Windows.Forms.MenuItem();
			this.iMenuItemSeparator2 = new System.Windows.Forms.MenuItem();
			this.iMenuItemUpdate = new System.Windows.Forms.MenuItem();
			this.iMenuItemSeparator4 = new System.Windows.Forms.MenuItem();
			this.iMenuItemAbout = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.iDataGrid)).BeginInit();
			this.SuspendLayout();

			this.iDataGrid.AccessibleDescription = ((string)(iResourceManager.GetObject("iDataGrid.AccessibleDescription")));
			this.iDataGrid.AccessibleName = ((string)(iResourceManager.GetObject("iDataGrid.AccessibleName")));
			this.iDataGrid.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.iDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(iResourceManager.GetObject("iDataGrid.Anchor")));
			this.iDataGrid.BackColor = System.Drawing.Color.DarkGray;
			this.iDataGrid.BackgroundColor = System.Drawing.Color.Silver;
			this.iDataGrid.BackgroundImage = ((System.Drawing.Image)(iResourceManager.GetObject("iDataGrid.BackgroundImage")));
			this.iDataGrid.BorderStyle =  System.Windows.Forms.BorderStyle.None;
			this.iDataGrid.CaptionBackColor = System.Drawing.Color.White;
			this.iDataGrid.CaptionFont = ((System.Drawing.Font)(iResourceManager.GetObject("iDataGrid.CaptionFont")));
			this.iDataGrid.CaptionForeColor = System.Drawing.Color.Navy;
			this.iDataGrid.CaptionText = iResourceManager.GetString("iDataGrid.CaptionText");
			this.iDataGrid.CaptionVisible = false;
			this.iDataGrid.DataMember = "";
			this.iDataGrid.Dock = ((System.Windows.Forms.DockStyle)(iResourceManager.GetObject("iDataGrid.Dock")));
			this.iDataGrid.Enabled = ((bool)(iResourceManager.GetObject("iDataGrid.Enabled")));
			this.iDataGrid.Font = ((System.Drawing.Font)(iResourceManager.GetObject("iDataGrid.Font")));
			this.iDataGrid.ForeColor = System.Drawing.Color.Black;
			this.iDataGrid.GridLineColor = System.Drawing.Color.WhiteSmoke;
			this.iDataGrid.HeaderBackColor = System.Drawing.Color.Silver;
			this.iDataGrid.HeaderForeColor = System.Drawing.Color.Black;
			this.iDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(iResourceManager.GetObject("iDataGrid.ImeMode")));
			this.iDataGrid.LinkColor = System.Drawing.Color.Navy;
			this.iDataGrid.Location = ((System.Drawing.Point)(iResourceManager.GetObject("iDataGrid.Location")));
			this.iDataGrid.Name = "iDataGrid";
			this.iDataGrid.ParentRowsBackColor = System.Drawing.Color.White;
			this.iDataGrid.ParentRowsForeColor = System.Drawing.Color.Black;
			this.iDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(iResourceManager.GetObject("iDataGrid.RightToLeft")));
			this.iDataGrid.RowHeaderWidth = 10;
			this.iDataGrid.SelectionBackColor = System.Drawing.Color.Navy;
			this.iDataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.iDataGrid.Size = ((System.Drawing.Size)(iResourceManager.GetObject("iDataGrid.Size")));
			this.iDataGrid.TabIndex = ((int)(iResourceManager.GetObject("iDataGrid.TabIndex")));
			this.iDataGrid.Visible = ((bool)(iResourceManager.GetObject("iDataGrid.Visible")));

			this.iMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.iMenuItemFile,
																							   this.iMenuItemTasks,
																							   this.iMenuItemHelp});
			this.iMainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(iResourceManager.GetObject("iMainMenu.RightToLeft")));

			this.iMenuItemFile.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemFile.Enabled")));
			this.iMenuItemFile.Index = 0;
			this.iMenuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.iMenuItemSave,
																						   this.iMenuItemSeparator1,
																						   this.iMenuItemExit});
			this.iMenuItemFile.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemFile.Shortcut")));
			this.iMenuItemFile.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemFile.ShowShortcut")));
			this.iMenuItemFile.Text = iResourceManager.GetString("iMenuItemFile.Text");
			this.iMenuItemFile.Visible = ((bool)(iResourceManager.GetObject("iMenuItemFile.Visible")));

			this.iMenuItemSave.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemSave.Enabled")));
			this.iMenuItemSave.Index = 0;
			this.iMenuItemSave.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemSave.Shortcut")));
			this.iMenuItemSave.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemSave.ShowShortcut")));
			this.iMenuItemSave.Text = iResourceManager.GetString("iMenuItemSave.Text");
			this.iMenuItemSave.Visible = ((bool)(iResourceManager.GetObject("iMenuItemSave.Visible")));
			this.iMenuItemSave.Click += new System.EventHandler(this.oeMenuItemSaveClick);
			this.iMenuItemSeparator1.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemSeparator1.Enabled")));
			this.iMenuItemSeparator1.Index = 1;
			this.iMenuItemSeparator1.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemSeparator1.Shortcut")));
			this.iMenuItemSeparator1.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemSeparator1.ShowShortcut")));
			this.iMenuItemSeparator1.Text = iResourceManager.GetString("iMenuItemSeparator1.Text");
			this.iMenuItemSeparator1.Visible = ((bool)(iResourceManager.GetObject("iMenuItemSeparator1.Visible")));
			this.iMenuItemExit.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemExit.Enabled")));
			this.iMenuItemExit.Index = 2;
			this.iMenuItemExit.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemExit.Shortcut")));
			this.iMenuItemExit.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemExit.ShowShortcut")));
			this.iMenuItemExit.Text = iResourceManager.GetString("iMenuItemExit.Text");
			this.iMenuItemExit.Visible = ((bool)(iResourceManager.GetObject("iMenuItemExit.Visible")));
			this.iMenuItemExit.Click += new System.EventHandler(this.oeMenuItemExitClick);

			this.iMenuItemTasks.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemTasks.Enabled")));
			this.iMenuItemTasks.Index = 1;
			this.iMenuItemTasks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.iMenuItemStartPrograms});
			this.iMenuItemTasks.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemTasks.Shortcut")));
			this.iMenuItemTasks.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemTasks.ShowShortcut")));
			this.iMenuItemTasks.Text = iResourceManager.GetString("iMenuItemTasks.Text");
			this.iMenuItemTasks.Visible = ((bool)(iResourceManager.GetObject("iMenuItemTasks.Visible")));

			this.iMenuItemStartPrograms.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemStartPrograms.Enabled")));
			this.iMenuItemStartPrograms.Index = 0;
			this.iMenuItemStartPrograms.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemStartPrograms.Shortcut")));
			this.iMenuItemStartPrograms.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemStartPrograms.ShowShortcut")));
			this.iMenuItemStartPrograms.Text = iResourceManager.GetString("iMenuItemStartPrograms.Text");
			this.iMenuItemStartPrograms.Visible = ((bool)(iResourceManager.GetObject("iMenuItemStartPrograms.Visible")));
			this.iMenuItemStartPrograms.Click += new System.EventHandler(this.oeMenuItemStartProgramsClick);

			this.iMenuItemHelp.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemHelp.Enabled")));
			this.iMenuItemHelp.Index = 2;
			this.iMenuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.iMenuItemContents,
																						   this.iMenuItemSeparator2,
																						   this.iMenuItemUpdate,
																						   this.iMenuItemSeparator4,
																						   this.iMenuItemAbout});
			this.iMenuItemHelp.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemHelp.Shortcut")));
			this.iMenuItemHelp.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemHelp.ShowShortcut")));
			this.iMenuItemHelp.Text = iResourceManager.GetString("iMenuItemHelp.Text");
			this.iMenuItemHelp.Visible = ((bool)(iResourceManager.GetObject("iMenuItemHelp.Visible")));

			this.iMenuItemContents.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemContents.Enabled")));
			this.iMenuItemContents.Index = 0;
			this.iMenuItemContents.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemContents.Shortcut")));
			this.iMenuItemContents.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemContents.ShowShortcut")));
			this.iMenuItemContents.Text = iResourceManager.GetString("iMenuItemContents.Text");
			this.iMenuItemContents.Visible = ((bool)(iResourceManager.GetObject("iMenuItemContents.Visible")));
			this.iMenuItemContents.Click += new System.EventHandler(this.oeMenuItemContentsClick);
			this.iMenuItemSeparator2.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemSeparator2.Enabled")));
			this.iMenuItemSeparator2.Index = 1;
			this.iMenuItemSeparator2.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemSeparator2.Shortcut")));
			this.iMenuItemSeparator2.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemSeparator2.ShowShortcut")));
			this.iMenuItemSeparator2.Text = iResourceManager.GetString("iMenuItemSeparator2.Text");
			this.iMenuItemSeparator2.Visible = ((bool)(iResourceManager.GetObject("iMenuItemSeparator2.Visible")));
			this.iMenuItemUpdate.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemUpdate.Enabled")));
			this.iMenuItemUpdate.Index = 2;
			this.iMenuItemUpdate.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemUpdate.Shortcut")));
			this.iMenuItemUpdate.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemUpdate.ShowShortcut")));
			this.iMenuItemUpdate.Text = iResourceManager.GetString("iMenuItemUpdate.Text");
			this.iMenuItemUpdate.Visible = ((bool)(iResourceManager.GetObject("iMenuItemUpdate.Visible")));
			this.iMenuItemUpdate.Click += new System.EventHandler(this.oeMenuItemUpdateClick);
			this.iMenuItemSeparator4.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemSeparator4.Enabled")));
			this.iMenuItemSeparator4.Index = 3;
			this.iMenuItemSeparator4.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemSeparator4.Shortcut")));
			this.iMenuItemSeparator4.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemSeparator4.ShowShortcut")));
			this.iMenuItemSeparator4.Text = iResourceManager.GetString("iMenuItemSeparator4.Text");
			this.iMenuItemSeparator4.Visible = ((bool)(iResourceManager.GetObject("iMenuItemSeparator4.Visible")));
			this.iMenuItemAbout.Enabled = ((bool)(iResourceManager.GetObject("iMenuItemAbout.Enabled")));
			this.iMenuItemAbout.Index = 4;
			this.iMenuItemAbout.Shortcut = ((System.Windows.Forms.Shortcut)(iResourceManager.GetObject("iMenuItemAbout.Shortcut")));
			this.iMenuItemAbout.ShowShortcut = ((bool)(iResourceManager.GetObject("iMenuItemAbout.ShowShortcut")));
			this.iMenuItemAbout.Text = iResourceManager.GetString("iMenuItemAbout.Text");
			this.iMenuItemAbout.Visible = ((bool)(iResourceManager.GetObject("iMenuItemAbout.Visible")));
			this.iMenuItemAbout.Click += new System.EventHandler(this.oeMenuItemAboutClick);

			this.AccessibleDescription = ((string)(iResourceManager.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(iResourceManager.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(iResourceManager.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(iResourceManager.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(iResourceManager.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(iResourceManager.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.Silver;
			this.BackgroundImage = ((System.Drawing.Image)(iResourceManager.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(iResourceManager.GetObject("$this.ClientSize")));
			this.Controls.Add(this.iDataGrid);
			this.Enabled = ((bool)(iResourceManager.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(iResourceManager.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(iResourceManager.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(iResourceManager.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(iResourceManager.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(iResourceManager.GetObject("$this.MaximumSize")));
			this.Menu = this.iMainMenu;
			this.MinimumSize = ((System.Drawing.Size)(iResourceManager.GetObject("$this.MinimumSize")));
			this.Name = "frmMain";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(iResourceManager.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(iResourceManager.GetObject("$this.StartPosition")));

			this.Load += new System.EventHandler(this.oeLoad);
			((System.ComponentModel.ISupportInitialize)(this.iDataGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Global Variables
		/// <summary>
		/// Counts the polling timer's ticks; it is reset on each start request and after the
		/// eleventh tick.
		/// </summary>
		private	Int32					iiTimerCount		= 0;
		#endregion

		#region Constructors
		/// <summary>
		/// The base constructor stores the constants and subscribes to exceptions before the
		/// designer code runs.
		/// </summary>
		public frmMain(ref clConstants pclConstants) : base(ref pclConstants)
		{
			// InitializeComponent sets no Text, so this title survives it; oeLoad assigns the same
			// value again.
			this.Text		= iclConstants.isDisplayName;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Functions
		/// <summary>
		/// Builds a new DataTable from the settings file and binds it to the grid. The two column
		/// names are also the row keys that oeMenuItemSaveClick reads back, so renaming one means
		/// changing the other.
		/// </summary>
		private void oeLoad(object sender, System.EventArgs e)
		{
			Int32					iiCounter;
 
			Int32					iiTotal;
			String					isValue1;
			String					isValue2;
			String					isReturn;

			clINI					iclINI;
	
			iclINI					= new clINI(iclConstants.isConfigFile);
			
			this.Text							= iclConstants.isDisplayName;

			DataTable				iDataTable;
			
			// The table name "ProgServed" is the mapping key for the table style added below.
			iDataTable							= new DataTable("ProgServed");
			DataRow					iDataRow;
			DataColumn				iDataColumn;
			iDataColumn						= new DataColumn("Program", System.Type.GetType("System.String"));
			iDataTable.Columns.Add(iDataColumn);
			iDataColumn						= new DataColumn("Program Parameters", System.Type.GetType("System.String"));
			iDataTable.Columns.Add(iDataColumn);

			// An empty total reads as zero rows; a non-numeric total makes Convert.ToInt32 throw.
			isReturn					= iclINI.ofReadValue(this.iclConstants.isINISection, this.iclConstants.isINITotal);
			// A missing total gives an empty string here, so the file loads as an empty grid.
			if (isReturn.Length > 0)
				iiTotal						= Convert.ToInt32(isReturn);
			else
				iiTotal						= 0;
			// Keys are one-based: a total of 3 reads Program1 through Program3 with their
			// Parameters keys; reading stops early at the first empty program value, and a null
			// value skips that number.
			for (iiCounter=1; iiCounter<=iiTotal; iiCounter++)
			{
				isValue1				= iclINI.ofReadValue(this.iclConstants.isINISection, "Program" + iiCounter.ToString());
				isValue2				= iclINI.ofReadValue(this.iclConstants.isINISection, "Program" + iiCounter.ToString() + "Parameters");
				if (isValue1 != null)
				{
					if (isValue1 == "")
						break;
					// A row is added only for a non-empty program value; its parameters cell may
					// hold an empty string.
					iDataRow			= iDataTable.NewRow();
					
					iDataRow["Program"]		= isValue1;
					iDataRow["Program Parameters"]
												= isValue2;

					iDataTable.Rows.Add(iDataRow);
				}
			}
			
			// The grid shows the table before the style exists; adding the style to TableStyles
			// then replaces the default columns.
			iDataGrid.DataSource				= iDataTable;
			
			DataGridTableStyle		iDataGridTableStyle;
			DataGridTextBoxColumn	iDataGridTextBoxColumn1;
			DataGridTextBoxColumn	iDataGridTextBoxColumn2;
			
			iDataGridTableStyle				= new DataGridTableStyle();
			// Must equal the DataTable name, or the grid ignores this style and shows default
			// columns.
			iDataGridTableStyle.MappingName	= "ProgServed";
			
			// Column MappingName values must equal the DataColumn names exactly, including the
			// space in "Program Parameters".
			iDataGridTextBoxColumn1			= new DataGridTextBoxColumn();
			iDataGridTextBoxColumn1.MappingName= "Program";
			iDataGridTextBoxColumn1.HeaderText	= "Program";
			iDataGridTextBoxColumn1.Width		= 250;
			iDataGridTableStyle.GridColumnStyles.Add(iDataGridTextBoxColumn1);
			 
			iDataGridTextBoxColumn2			= new DataGridTextBoxColumn();
			iDataGridTextBoxColumn2.MappingName= "Program Parameters";
			iDataGridTextBoxColumn2.HeaderText	= "Program Parameters";
			iDataGridTextBoxColumn2.Width		= 250;
			iDataGridTableStyle.GridColumnStyles.Add(iDataGridTextBoxColumn2);
			
			// The save handler reaches the first column through TableStyles[0], so this must stay
			// the first style added.
			iDataGrid.TableStyles.Add(iDataGridTableStyle);

			// Starts editing in the first column of row 0.
			iDataGrid.BeginEdit(iDataGrid.TableStyles[0].GridColumnStyles[0], 0);

			this.Show();

			// A positive service timeout marks an evaluation build, so the notice is shown once
			// the form is visible.
			if (iclConstants.iiTimeoutServiceMinutes > 0)
				MessageBox.Show(iclConstants.isEvaluationMessage, "Evaluation Version");
		}

		private void oeMenuItemExitClick(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Rebuilds the settings file from the grid: it deletes the file, recreates it empty,
		/// commits pending edits, writes the numbered keys, then the total.
		/// </summary>
		private void oeMenuItemSaveClick(object sender, System.EventArgs e)
		{
			Int32					iiCounter;
			clINI					iclINI;

			// The file is deleted and recreated empty before any value is written, so keys for
			// rows no longer in the grid disappear.
			iclINI					= new clINI(iclConstants.isConfigFile);

			//	Delete the initialization file if it currently exists.
			if (File.Exists(iclConstants.isConfigFile))
				File.Delete(iclConstants.isConfigFile);

			//	Create the initialization file.
			FileStream	iFileStream = File.Create(iclConstants.isConfigFile);
			// File.Create leaves the file open without sharing. Closing it lets the following
			// writes open the file.
			iFileStream.Close();

			//	End the edit if the program configuration datagrid had a current selection.
			iDataGrid.EndEdit(iDataGrid.TableStyles[0].GridColumnStyles[0], iDataGrid.CurrentRowIndex, false);

			// With no current row nothing is written, leaving the file empty and without a total
			// key.
			if (iDataGrid.CurrentRowIndex >= 0)
			{
				//	Update the current data row.
				iDataGrid.CurrentRowIndex	= iDataGrid.CurrentRowIndex;
				
				// This is the same table that oeLoad bound, so its rows include every edit made in
				// the grid.
				DataTable iDataTable		= (DataTable)iDataGrid.DataSource;
				// Rows the user deleted are removed here, so the loop numbers only the surviving
				// rows, without gaps.
				iDataTable.AcceptChanges();
				// The row at index i is saved under number i+1; cells holding DBNull rather than
				// text are skipped, so that key is absent.
				for(iiCounter=0; iiCounter<iDataTable.Rows.Count; iiCounter++)
				{
					// The same DBNull test is applied independently to each column, so a row may
					// save a program without parameters or the reverse.
					if (iDataTable.Rows[iiCounter]["Program"].GetType().ToString() == "System.String")
						iclINI.ofWriteValue(iclConstants.isINISection, "Program" + System.Convert.ToString((iiCounter+1)), (string)iDataTable.Rows[iiCounter]["Program"]);
					if (iDataTable.Rows[iiCounter]["Program Parameters"].GetType().ToString() == "System.String")
						iclINI.ofWriteValue(iclConstants.isINISection, "Program" + System.Convert.ToString((iiCounter+1)) + "Parameters", (string)iDataTable.Rows[iiCounter]["Program Parameters"]);
				}

				// After the loop iiCounter equals the row count; for example, 3 rows give a total
				// of "3", which matches what oeLoad reads back.
				iclINI.ofWriteValue(iclConstants.isINISection, iclConstants.isINITotal, System.Convert.ToString(iiCounter));
			}
		}

		private void oeMenuItemAboutClick(object sender, System.EventArgs e)
		{
			MessageBox.Show(iclConstants.isDisplayName + "\r\n" + iclConstants.isCopyRight, "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Process.Start hands the file to whatever program is registered for its type.
		/// </summary>
		private void oeMenuItemContentsClick(object sender, System.EventArgs e)
		{
			// The path is relative, so the help page is looked up in the current working
			// directory.
			if (File.Exists("Support.htm"))
				System.Diagnostics.Process.Start("Support.htm");		}

		/// <summary>
		/// Opens a fixed web page in the default handler; nothing from the settings is used.
		/// </summary>
		private void oeMenuItemUpdateClick(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/ProgServed1_1/purchaseCost.aspx");
		}

		/// <summary>
		/// Runs on each Elapsed event: once the service reports Stopped it is started and polling
		/// ends; otherwise polling gives up after eleven ticks, about eleven seconds.
		/// </summary>
		private void oeTimer(Object pObject, ElapsedEventArgs pElapsedEventArgs)
		{
			// A new controller is made on every tick and closed below, so each tick reads the
			// current status instead of an earlier one.
			ServiceController		iServiceController		= new ServiceController(iclConstants.isServiceName);
			if (iServiceController.Status == ServiceControllerStatus.Stopped)
			{
			
				iServiceController.Start();
				// Once the service has started, no further ticks come, and the tick count is left
				// as it was until the next request resets it.
				iTimer.Stop();
			}
			iServiceController.Close();
			iiTimerCount++;
			// For example, if the service never reaches Stopped, ticks 1 to 10 continue polling,
			// and on tick 11 the count becomes 11, so the timer stops and the count returns to 0.
			if (iiTimerCount > 10)
			{
				iTimer.Stop();
				iiTimerCount		= 0;
			}
		}

		/// <summary>
		/// If the service is already stopped, it is started at once and no timer is made. In any
		/// other state, control falls through to the polling timer, which starts the service once
		/// it stops.
		/// </summary>
		private void oeMenuItemStartProgramsClick(object sender, System.EventArgs e)
		{

			ServiceController		iServiceController		= new ServiceController(iclConstants.isServiceName);

			// Resetting here gives every request its own eleven ticks, even if an earlier
			// request's polling stopped partway.
			iiTimerCount						= 0;

			// A paused service is stopped first so that it can be started afresh.
			if (iServiceController.Status == ServiceControllerStatus.Paused)
				iServiceController.Stop();
			if (iServiceController.Status == ServiceControllerStatus.Stopped)
			{
				// The controller is closed before returning, so this path creates no timer.
				iServiceController.Start();
				iServiceController.Close();
				return;
			}
			iServiceController.Close();

			// The service is still running or changing state, so poll once a second until it
			// reaches Stopped; each request replaces the timer of the one before.
			if (iTimer != null)
				iTimer.Dispose();
			iTimer								= new System.Timers.Timer();
			// The handler runs on each Elapsed event, and oeTimer reads and updates iTimer and
			// iiTimerCount.
			iTimer.Elapsed						+= new System.Timers.ElapsedEventHandler(this.oeTimer);
			// The interval is in milliseconds, so this is one tick per second. Together with the
			// limit of ten in oeTimer, polling gives up after about eleven seconds.
			iTimer.Interval						= 1000;
			// Elapsed keeps repeating until oeTimer calls Stop.
			iTimer.Start();
		}
		#endregion
	}
}

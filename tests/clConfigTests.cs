/*
 * The settings tool's jobs: Load fills the grid from the settings file, File > Save writes the grid
 * back, Tasks > Start Programs starts the service, and the exception hub logs handler exceptions.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using welmeRen.Core;
using welmeRen.ProgServedConfig;
using Xunit;

namespace welmeRen.Tests
{
	/// <summary>
	/// Each test writes the settings file beside the programs, runs the settings window through
	/// clTestHelper.ofRunWindow, and checks the outcome only after the window has closed and
	/// Application.Run has returned.
	/// </summary>
	public class clConfigTests
	{
		#region Functions
		/// <summary>
		/// The cast to DataTable holds only while the form binds a DataTable to its private
		/// iDataGrid field.
		/// </summary>
		private static DataTable ofGridTable(frmMain pfrmMain)
		{
			return (DataTable)clTestHelper.ofField<DataGrid>(pfrmMain, "iDataGrid").DataSource;
		}

		[Fact]
		public void Load_FillsGrid_SkippingMissingAndStoppingAtEmpty()
		{
			DataTable				lDataTable		= null;

			// With Total=5, Program2 is absent and Program4 is empty, so the two expected rows
			// mean a missing entry is skipped while an empty one ends the reading before Program5.
			clTestHelper.ofWriteConfig("[ProgServed]", "Total=5", "Program1=/bin/a", "Program1Parameters=-x",
				"Program3=/bin/b", "Program3Parameters=", "Program4=", "Program5=/bin/c");
			// lDataTable is filled inside the window's tick and read only after the window has
			// closed.
			clTestHelper.ofRunWindow(delegate(frmMain pfrmMain) { lDataTable = ofGridTable(pfrmMain); });

			Assert.Equal(2, lDataTable.Rows.Count);
			Assert.Equal("/bin/a", lDataTable.Rows[0]["Program"]);
			Assert.Equal("-x", lDataTable.Rows[0]["Program Parameters"]);
			Assert.Equal("/bin/b", lDataTable.Rows[1]["Program"]);
		}

		[Fact]
		public void Save_WritesEditedGridBack_WithoutRemovedRow()
		{
			String					lsFile			= clTestHelper.ofWriteConfig("[ProgServed]", "Total=3",
				"Program1=/bin/a", "Program1Parameters=1", "Program2=/bin/b", "Program2Parameters=2", "Program3=/bin/c", "Program3Parameters=3");
			clINI					lclINI			= new clINI(lsFile);

			clTestHelper.ofRunWindow(delegate(frmMain pfrmMain)
			{
				// Row 2 is Program3's entry and row 1 is Program2's, so after the delete /bin/c is
				// expected back as Program2 with "edited", and Total falls from 3 to 2.
				ofGridTable(pfrmMain).Rows[2]["Program Parameters"]	= "edited";
				ofGridTable(pfrmMain).Rows[1].Delete();
				clTestHelper.ofField<MenuItem>(pfrmMain, "iMenuItemSave").PerformClick();
			});

			Assert.Equal("2", lclINI.ofReadValue("ProgServed", "Total"));
			Assert.Equal("/bin/a", lclINI.ofReadValue("ProgServed", "Program1"));
			Assert.Equal("/bin/c", lclINI.ofReadValue("ProgServed", "Program2"));
			Assert.Equal("edited", lclINI.ofReadValue("ProgServed", "Program2Parameters"));
			// The old Program3 key must be gone from the file, so the save has to remove stale
			// keys as well as write the remaining ones.
			Assert.Null(lclINI.ofReadValue("ProgServed", "Program3"));
		}

		/// <summary>
		/// Two more requests while the service runs each begin polling; the second ends the first.
		/// </summary>
		[Fact]
		public void StartPrograms_StartsServiceThatLaunchesListedProgram()
		{
			String					lsLockFile		= "/tmp/" + new clConstants().isServiceName + ".exe.lock";
			String					lsStarted		= Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			System.Timers.Timer		lFirstPoll		= null;
			System.Timers.Timer		lSecondPoll		= null;

			Assert.False(File.Exists(lsLockFile), "a service is already running");
			// touch with a fresh temporary path leaves a file only if the service really runs the
			// listed program.
			clTestHelper.ofWriteConfig("[ProgServed]", "Total=1", "Program1=/usr/bin/touch", "Program1Parameters=" + lsStarted);
			clTestHelper.ofRunWindow(delegate(frmMain pfrmMain)
			{
				MenuItem			lMenuItem		= clTestHelper.ofField<MenuItem>(pfrmMain, "iMenuItemStartPrograms");

				lMenuItem.PerformClick();
				// ofWaitFor tries up to 200 times at 100 ms, about 20 seconds, before giving up.
				Assert.True(clTestHelper.ofWaitFor(() => File.Exists(lsLockFile)), "the service did not start");
				lMenuItem.PerformClick();
				// The form's iTimer field is read after each of the two later clicks, so the test
				// holds both poll timers.
				lFirstPoll			= clTestHelper.ofField<System.Timers.Timer>(pfrmMain, "iTimer");
				lMenuItem.PerformClick();
				lSecondPoll			= clTestHelper.ofField<System.Timers.Timer>(pfrmMain, "iTimer");
			});
			try
			{
				Assert.True(clTestHelper.ofWaitFor(() => File.Exists(lsStarted)), "the service did not launch the program");
				Assert.True(lSecondPoll.Enabled);
				Assert.False(lFirstPoll.Enabled, "the first poll goes on and would restart the service");
			}
			finally
			{
				if (lFirstPoll != null)
					lFirstPoll.Dispose();
				if (lSecondPoll != null)
					lSecondPoll.Dispose();
				// The service is stopped with SIGTERM sent to the process id in its lock file, and
				// mono-service then removes that file, which the next line waits for.
				if (clTestHelper.ofWaitFor(() => File.Exists(lsLockFile)))
					System.Diagnostics.Process.Start("kill", "-TERM " + File.ReadAllText(lsLockFile).Trim()).WaitForExit();
				Assert.True(clTestHelper.ofWaitFor(() => !File.Exists(lsLockFile)), "the service did not stop");
			}
		}

		[Fact]
		public void HandlerException_IsLoggedAsError()
		{
			String					lsMarker		= Guid.NewGuid().ToString();

			clTestHelper.ofWriteConfig("[ProgServed]", "Total=0");
			clTestHelper.ofRunWindow(delegate(frmMain pfrmMain)
			{
				// This raises Application.ThreadException directly; clException passes it on as
				// oeException, and frmBase writes it to the log; the GUID picks this entry out
				// from older Error entries.
				Application.OnThreadException(new InvalidOperationException(lsMarker));
			});

			Assert.Contains(clTestHelper.ofLoggedErrors(), lsMessage => lsMessage.Contains(lsMarker));
		}
		#endregion
	}
}

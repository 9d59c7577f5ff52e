/*
 * The service's jobs: OnStart launches the listed programs and arms the evaluation stop, and the
 * installer registers the service.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using welmeRen.Core;
using welmeRen.ProgServed;
using Xunit;

namespace welmeRen.Tests
{
	/// <summary>
	/// Each test runs the service's protected OnStart through reflection, then disposes the
	/// evaluation stop timer so it cannot fire after the test.
	/// </summary>
	public class clServiceTests
	{
		#region Functions
		private static clServiceBase ofStart()
		{
			clServiceBase			lclServiceBase	= new clServiceBase();

			typeof(clServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lclServiceBase, new Object[] { new String[0] });
			return lclServiceBase;
		}

		private static void ofDisarm(clServiceBase pclServiceBase)
		{
			clTestHelper.ofField<System.Timers.Timer>(pclServiceBase, "iTimerStop").Dispose();
		}

		[Fact]
		public void OnStart_LaunchesExistingPrograms_SkipsMissing_StopsAtEmpty()
		{
			String					lsFolder		= Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

			Directory.CreateDirectory(lsFolder);
			// Expected outcome: 1 and 4 create files, 2 is missing and skipped, 3 names no real
			// program, and the empty Program5 ends the list, so 6 never runs.
			clTestHelper.ofWriteConfig("[ProgServed]", "Total=6",
				"Program1=/usr/bin/touch", "Program1Parameters=" + lsFolder + "/one",
				"Program3=/no/such/program", "Program3Parameters=" + lsFolder + "/three",
				"Program4=/usr/bin/touch", "Program4Parameters=" + lsFolder + "/four",
				"Program5=",
				"Program6=/usr/bin/touch", "Program6Parameters=" + lsFolder + "/six");
			ofDisarm(ofStart());

			Assert.True(clTestHelper.ofWaitFor(() => File.Exists(lsFolder + "/one") && File.Exists(lsFolder + "/four")));
			// The extra second gives a late launch, such as Program6, time to create its file
			// before the files are counted.
			Thread.Sleep(1000);
			Assert.Equal(2, Directory.GetFiles(lsFolder).Length);
		}

		[Fact]
		public void OnStart_NonNumericTotal_IsLoggedNotThrown()
		{
			Int32					liBefore		= clTestHelper.ofLoggedErrors().Count;

			clTestHelper.ofWriteConfig("[ProgServed]", "Total=many");
			ofDisarm(ofStart());

			// liBefore, counted before the start, is the index of the first Error entry written by
			// this run.
			Assert.Contains("FormatException", clTestHelper.ofLoggedErrors()[liBefore]);
		}

		[Fact]
		public void OnStart_ArmsEvaluationStop()
		{
			clTestHelper.ofWriteConfig("[ProgServed]", "Total=0");
			clServiceBase			lclServiceBase	= ofStart();
			System.Timers.Timer		lTimer			= clTestHelper.ofField<System.Timers.Timer>(lclServiceBase, "iTimerStop");

			Assert.True(lTimer.Enabled);
			// 15 minutes times 60000 gives an interval of 900000 ms.
			Assert.Equal(new clConstants().iiTimeoutServiceMinutes * 60000.0, lTimer.Interval);
			lTimer.Dispose();
		}

		/// <summary>
		/// A first install: the service's key is created only while installing, as the Service
		/// Control Manager does, and the install tool then raises AfterInstall.
		/// </summary>
		[Fact]
		public void Installer_RegistersLocalSystemAutomatic_AndUpdatesKeyAfterInstall()
		{
			// A unique name keeps the test's registry key apart from any real service key.
			String					lsName			= "ProgServedTest" + Guid.NewGuid().ToString("N");
			String					lsKey			= "SYSTEM\\CurrentControlSet\\Services\\" + lsName;

			try
			{
				clServiceInstaller	lclServiceInstaller	= new clServiceInstaller(lsName);

				// The key and its starting Type value are created as installing would create them,
				// before OnAfterInstall runs.
				Registry.LocalMachine.CreateSubKey(lsKey).SetValue("Type", 16);
				typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lclServiceInstaller, new Object[] { new Hashtable() });
				RegistryKey			lRegistryKey	= Registry.LocalMachine.OpenSubKey(lsKey);

				// The process installer is expected at index 0 and the service installer at index
				// 1.
				Assert.Equal(ServiceAccount.LocalSystem, ((ServiceProcessInstaller)lclServiceInstaller.Installers[0]).Account);
				Assert.Equal(ServiceStartMode.Automatic, ((ServiceInstaller)lclServiceInstaller.Installers[1]).StartType);
				Assert.Equal(lsName, ((ServiceInstaller)lclServiceInstaller.Installers[1]).ServiceName);
				// 16 | 272 is 272, because 272 already contains the 16 bit.
				Assert.Equal(16 | 272, lRegistryKey.GetValue("Type"));
				Assert.Equal(new clConstants().isServiceName, lRegistryKey.GetValue("DisplayName"));
			}
			finally
			{
				// This runs in finally, so the key is deleted even when an assert fails.
				Registry.LocalMachine.DeleteSubKeyTree(lsKey);
			}
		}
		#endregion
	}
}

/*
 * Helpers for the tests: the settings file beside the programs, the Error entries that the programs
 * wrote to the Application event log, private members of the forms, and a run of the settings tool's
 * window built as clMain.Main builds it, with the evaluation notice closed as a user would.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using welmeRen.Core;
using welmeRen.ProgServedConfig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace welmeRen.Tests
{
	internal static class clTestHelper
	{
		#region Functions
		public static String ofWriteConfig(params String[] psLines)
		{
			String					lsFile		= new clConstants().isConfigFile;

			File.WriteAllLines(lsFile, psLines);
			return lsFile;
		}

		public static List<String> ofLoggedErrors()
		{
			List<String>			lErrors		= new List<String>();

			if (!EventLog.Exists("Application"))
				return lErrors;
			foreach (EventLogEntry lEntry in new EventLog("Application").Entries)
				if (lEntry.Source == new clConstants().isApplicationName && lEntry.EntryType == EventLogEntryType.Error)
					lErrors.Add(lEntry.Message);
			return lErrors;
		}

		public static T ofField<T>(Object pObject, String psName)
		{
			return (T)pObject.GetType().GetField(psName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pObject);
		}

		public static Boolean ofWaitFor(Func<Boolean> pCondition)
		{
			for (Int32 liTry = 0; liTry < 200 && !pCondition(); liTry++)
				Thread.Sleep(100);
			return pCondition();
		}

		/// <summary>
		/// Builds the objects as clMain.Main does and runs the window's message loop. Each tick
		/// closes any other open box, as a user would; once the evaluation notice has been closed,
		/// one tick runs pAction on the loaded window and the next closes it.
		/// </summary>
		public static void ofRunWindow(Action<frmMain> pAction)
		{
			Boolean					lbNoticeClosed	= false;
			Boolean					lbActionRun		= false;
			Exception				lException		= null;
			frmMain					lfrmMain;
			System.Windows.Forms.Timer	lTimer		= new System.Windows.Forms.Timer();

			if (clMain.iclException == null)
				clMain.iclException	= new clException();
			clMain.iclConstants		= new clConstants();
			lfrmMain				= new frmMain(ref clMain.iclConstants);
			lTimer.Interval			= 200;
			lTimer.Tick				+= delegate
			{
				foreach (Form lForm in Application.OpenForms)
					if (lForm != lfrmMain)
					{
						lbNoticeClosed	|= lForm.Text == "Evaluation Version";
						lForm.Close();
						return;
					}
				if (!lbNoticeClosed)
					return;
				if (lbActionRun)
				{
					lTimer.Stop();
					lfrmMain.Close();
					return;
				}
				lbActionRun			= true;
				try
				{
					pAction(lfrmMain);
				}
				catch (Exception lActionException)
				{
					lException		= lActionException;
				}
			};
			lTimer.Start();
			Application.Run(lfrmMain);
			lTimer.Dispose();
			Assert.True(lbNoticeClosed, "the evaluation notice was not shown");
			if (lException != null)
				throw new Exception("in the window", lException);
		}
		#endregion
	}
}

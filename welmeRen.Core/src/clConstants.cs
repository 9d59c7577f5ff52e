/*
 * Constants shared by the settings tool and the service: the names under which both show, log and
 * register themselves, the settings file beside the running program with its section and total
 * key, and the evaluation timeout after which the service stops itself.
 */
using System;
using System.IO;

namespace welmeRen.Core
{
	public class clConstants
	{
		#region Global Variables
		public String				isApplicationName;
		public String				isDisplayName;
		public String				isServiceName;
		public String				isCopyRight;
		public String				isEvaluationMessage;
		public String				isConfigFile;
		public String				isINISection;
		public String				isINITotal;
		/// <summary>
		/// This is the evaluation build: the service stops itself this many minutes after it
		/// starts. Fixed here and read from no file or setting.
		/// </summary>
		public Int32				iiTimeoutServiceMinutes;
		#endregion

		#region Constructors
		public clConstants()
		{
			isApplicationName		= "ProgServed";
			isDisplayName			= "ProgServed";
			isServiceName			= "ProgServed";
			isCopyRight				= "Copyright (c) 2004 welmeRen";
			iiTimeoutServiceMinutes	= 15;
			isEvaluationMessage		= "This is an evaluation version of " + isDisplayName + ".\r\n"
									+ "The service stops itself " + iiTimeoutServiceMinutes.ToString() + " minutes after it starts.\r\n"
									+ "Use Help > Update to purchase the full version.";
			// Beside the running program, where this library lies too; mono-service started with a
			// relative path gives the working directory as the domain's base directory instead.
			isConfigFile			= Path.Combine(Path.GetDirectoryName(typeof(clConstants).Assembly.Location), "ProgServed.ini");
			isINISection			= "ProgServed";
			isINITotal				= "Total";
		}
		#endregion
	}
}

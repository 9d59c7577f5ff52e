/*
 * Writes entries to one event log under one source, creating the source when it is missing.
 */
using System;
using System.Diagnostics;

namespace welmeRen.Core
{
	public class clEventLog
	{
		#region Global Variables
		private String				isLog;
		private String				isSource;
		#endregion

		#region Constructors
		public clEventLog(String psLog, String psSource)
		{
			isLog					= psLog;
			isSource				= psSource;
		}
		#endregion

		#region Functions
		public void ofWriteError(String psMessage)
		{
			if (!EventLog.SourceExists(isSource))
				EventLog.CreateEventSource(isSource, isLog);
			EventLog.WriteEntry(isSource, psMessage, EventLogEntryType.Error);
		}
		#endregion
	}
}

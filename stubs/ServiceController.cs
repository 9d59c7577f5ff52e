/*
 * Stand-in for the Windows Service Control Manager, compiled into both programs when they are not
 * built on Windows, where the real ServiceController only throws. The service named N is N.exe in
 * the folder of the running program, run by mono-service with the lock file /tmp/N.exe.lock: it
 * is Running while that lock file names a live process, else Stopped.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
	internal class ServiceController
	{
		#region Global Variables
		private String				isServiceName;
		#endregion

		#region Constructors
		public ServiceController(String psServiceName)
		{
			isServiceName			= psServiceName;
		}
		#endregion

		#region Properties
		public ServiceControllerStatus Status
		{
			get
			{
				return ofProcessId() > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// setsid starts the service in a session of its own, outside the caller's, as the
		/// Service Control Manager would.
		/// </summary>
		public void Start()
		{
			using (Process.Start("setsid", "mono-service -l:" + ofLockFile() + " \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, isServiceName + ".exe") + "\"")) { }
		}

		/// <summary>
		/// mono-service answers SIGTERM by calling OnStop and removing its lock file.
		/// </summary>
		public void Stop()
		{
			Int32					liProcessId;

			liProcessId				= ofProcessId();
			if (liProcessId > 0)
				using (Process lProcess = Process.Start("kill", "-TERM " + liProcessId.ToString()))
					lProcess.WaitForExit();
		}

		/// <summary>
		/// Holds no handle, so there is nothing to release.
		/// </summary>
		public void Close()
		{
		}

		private String ofLockFile()
		{
			return "/tmp/" + isServiceName + ".exe.lock";
		}

		/// <summary>
		/// The live process that the lock file names, or 0.
		/// </summary>
		private Int32 ofProcessId()
		{
			Int32					liProcessId;

			if (File.Exists(ofLockFile()) && Int32.TryParse(File.ReadAllText(ofLockFile()).Trim(), out liProcessId)
				&& Directory.Exists("/proc/" + liProcessId.ToString()))
				return liProcessId;
			return 0;
		}
		#endregion
	}
}

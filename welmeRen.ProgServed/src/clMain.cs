/*
 * Runs as a Windows service that, on start, reads a program count and a list of program paths with
 * parameters from an INI file through clINI, and launches each path that exists. It can stop
 * itself after a timeout given in minutes. Main passes one clServiceBase to the service control
 * manager. OnStart does the launching and arms a timer whose handler asks the service controller
 * to stop the same service by name. clServiceInstaller is found by the install tooling through
 * RunInstaller and registers the service under LocalSystem with automatic start. Each class keeps
 * its own clConstants instance and writes exceptions to the Application event log under the
 * service name rather than rethrowing them.
 */
namespace welmeRen.ProgServed
{
    using System;
    using System.Configuration.Install;
    using System.ComponentModel;
    using System.ServiceProcess;
    using Microsoft.Win32;
    using welmeRen.Core;

    /// <summary>
    /// Main calss of ProgServed application.
    /// ProgServed can be installed as windows service that can be used to
    /// automatically start user programs.
    /// </summary>
    /// <remarks>
    /// Created     : 11/29/2004
    /// Name        : welmeRen.ProgServed.clMain
    /// </remarks>
    public class clMain
    {
        /// <summary>
        /// Entry point.
        /// </summary>
        /// <returns>None.</returns>
        /// <remarks>
        /// WARNING : Identifier should not be changed since Common Language
        /// Runner uses it to support the Console Application model.
        /// </remarks>
        private static void Main()
        {
            // define service as ServiceBase array to pass it into run command:
            ServiceBase[] ServicesToRun;

            // Application constants :
            clConstants lclConstants;

            // Event log previously desclared for error handling purposes :
            clEventLog lclEventLog;  // Event log object

            // ServiceBase.Run blocks until the service stops. Any exception from creating or
            // running the service is logged, and Main then returns normally.
            try
            {
                // define service as ServiceBase array to pass it into run command:
                ServicesToRun = new ServiceBase[] { new clServiceBase() };

                // execute service:
                ServiceBase.Run(ServicesToRun);
            }
            catch (Exception lException)
            {
                // Create constants object:
                lclConstants = new clConstants();

                // Create event log: 
                lclEventLog = new clEventLog("Application", lclConstants.isServiceName);

                // Write event log :
                lclEventLog.ofWriteError(lException.ToString());
            }
        }
    }

    /// <summary>
    /// This object implements system service.
    /// In normal case when it is run directly as console application it works as usual
    /// appilcation.
    /// <para />
    /// It is also can be installed as system service. In this case service starts
    /// user programs as system sevice so user programs don't need to be logged in the
    /// system.
    /// </summary>
    /// <remarks>
    /// Created     : 11/29/2004
    /// Name        : welmeRen.ProgServed.clServiceBase
    /// </remarks>
    public class clServiceBase : ServiceBase
    {
        /// <summary>
        /// Created only when a positive timeout is configured, so otherwise it stays null.
        /// </summary>
        private System.Timers.Timer iTimerStop;  // Timer object
        /// <summary>
        /// Read once in the constructor and shared by OnStart and the timer handler for the service
        /// name, config path, INI section, key names and timeout.
        /// </summary>
        private clConstants iclConstants;        // Programs constant

        public clServiceBase()
        {
            // Create constants object:
            iclConstants = new clConstants();
        }

        /// <summary>
        /// The timer is armed before the config file is read, so the timeout still applies when
        /// reading or launching fails and is logged. A zero or negative timeout leaves the service
        /// running until it is stopped from outside.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Start stop timer when service timeout is set :
            if (iclConstants.iiTimeoutServiceMinutes > 0)
            {
                iTimerStop = new System.Timers.Timer();
                // Elapsed is raised on a worker thread. AutoReset keeps its default of true, so
                // the event keeps firing every interval, and the handler checks the status before
                // stopping.
                iTimerStop.Elapsed += new System.Timers.ElapsedEventHandler(oeTimerStop);
                // Converts minutes to the timer's milliseconds; for example, 5 minutes gives
                // 300000.
                iTimerStop.Interval = iclConstants.iiTimeoutServiceMinutes * 60000;
                iTimerStop.Start();
            }

            // A missing total converts to 0, so nothing is launched. A non-numeric total throws
            // and is logged. An exception from any single launch also ends the loop, so the
            // remaining programs are not started.
            try
            {
                // Working variables :
                int liIndex = 1;          // Current item to read

                // Create configuration object :
                clINI lclINI = new clINI(iclConstants.isConfigFile);

                // Get total programs to read into service :
                int liTotal = Convert.ToInt32(lclINI.ofReadValue(iclConstants.isINISection, iclConstants.isINITotal));

                // Now iterate programs and execute them :
                for (liIndex = 1; liIndex <= liTotal; liIndex++)
                {
                    // Working variables :
                    string lsProgram = lclINI.ofReadValue(
                        iclConstants.isINISection,
                        String.Concat("Program", liIndex));            // Program to run

                    // Keys are built from the index; for example, index 2 reads Program2 and
                    // Program2Parameters. A missing ProgramN key skips to the next index, but an
                    // empty one ends the list. With a total of 3 and Program2 empty, Program3
                    // never starts. Paths that do not exist are skipped without logging.
                    string lsParameters = lclINI.ofReadValue(
                        iclConstants.isINISection,
                        String.Concat("Program", liIndex, "Parameters"));  // Program parameters

                    // Missing programs are skipped :
                    if (null == lsProgram)
                        continue;

                    // Sanity checks :
                    if ("" == lsProgram)
                        break;

                    // Check file :
                    if (System.IO.File.Exists(lsProgram))
                        using (System.Diagnostics.Process.Start(lsProgram, lsParameters)) { }
                }
            }
            catch (Exception lException)
            {
                // Create event log: 
                clEventLog lclEventLog = new clEventLog("Application", iclConstants.isServiceName);

                // Write event log :
                lclEventLog.ofWriteError(lException.ToString());
            }
        }

        /// <summary>
        /// Stops service when time out is empired.
        /// </summary>
        private void oeTimerStop(object pObject, System.Timers.ElapsedEventArgs pElapsedEventArgs)
        {
            // Create service controler:
            ServiceController lServiceController = new ServiceController(iclConstants.isServiceName);

            // ... and stop service if it is running :
            if (ServiceControllerStatus.Running == lServiceController.Status)
                lServiceController.Stop();
            lServiceController.Close();
        }
    }

    /// <summary>
    /// This object implements service installer.
    /// This object is optional and used to instal clServiceBase to system.
    /// </summary>
    /// <remarks>
    /// Created     : 11/29/2004
    /// Name        : welmeRen.ProgServed.clServiceInstaller
    /// </remarks>
    [RunInstaller(true)]
    public class clServiceInstaller : Installer
    {
        /// <summary>
        /// Field initializers run before either constructor body, so the parameterless constructor
        /// can already read the default service name here.
        /// </summary>
        private clConstants iclConstants = new clConstants();  // Constant object
    
        /// <summary>
        /// Initialize with given service name.
        /// </summary>
        /// <param name="psServiceName">Service name to use.</param>
        public clServiceInstaller(string psServiceName)
        {
            // The 1 or -1 result of ofIntialize is discarded, so failures show only in the event
            // log.
            ofIntialize(psServiceName);
        }

        /// <summary>
        /// Initialize with default service name from constants object.
        /// </summary>
        public clServiceInstaller()
        {
            ofIntialize(iclConstants.isServiceName);
        }

        /// <summary>
        /// Intializer worker.
        /// </summary>
        /// <param name="psServiceName">Service name from constructor.</param>
        /// <returns>1 or -1</returns>
        private Int32 ofIntialize(string psServiceName)
        {
            // Result of calculation :
            Int32 liReturn = 1;

            try
            {
                // Create process and service installers :
                ServiceProcessInstaller lServiceProcessInstaller = new ServiceProcessInstaller();
                // These installers are only configured here; the install tooling runs them after
                // construction.
                ServiceInstaller lServiceInstaller = new ServiceInstaller();

                // Service runs under local system account :
                lServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
                // LocalSystem needs no credentials, so the username and password are cleared.
                lServiceProcessInstaller.Password = null;
                lServiceProcessInstaller.Username = null;

                // Service starts automatically :
                lServiceInstaller.StartType = ServiceStartMode.Automatic;
                // The timer handler stops the service by iclConstants.isServiceName, so a
                // different name passed here makes the handler look up a different service.
                lServiceInstaller.ServiceName = psServiceName;

                // Register installers :
                Installers.AddRange(new Installer[] { lServiceProcessInstaller, lServiceInstaller });

                // Allow service to interact with desktop, once installing has created the
                // service's key; a failure here is raised to the install tooling :
                AfterInstall += delegate
                {
                    RegistryKey lRegistryKey = Registry.LocalMachine.OpenSubKey(
                        String.Concat("SYSTEM\\CurrentControlSet\\Services\\", psServiceName), true);

                    // The key is opened writable and changed only when it exists and already has a
                    // Type value; otherwise the registry is left untouched.
                    if (null != lRegistryKey && null != lRegistryKey.GetValue("Type"))
                    {
                        // The value is OR-ed into the existing Type, so bits already set there are
                        // kept. DisplayName always takes the constants' service name, not
                        // psServiceName.
                        lRegistryKey.SetValue("Type", ((int)lRegistryKey.GetValue("Type") | 272));
                        lRegistryKey.SetValue("DisplayName", iclConstants.isServiceName);
                    }
                    if (null != lRegistryKey)
                        lRegistryKey.Close();
                };
            }
            catch (Exception lException)
            {
                // Reached for any failure while building the installers. The error is logged and
                // not rethrown, so the constructor still completes.
                liReturn = -1;

                // Create event log: 
                clEventLog lclEventLog = new clEventLog("Application", iclConstants.isServiceName);

                // Write event log :
                lclEventLog.ofWriteError(lException.ToString());
            }

            // return result
            return liReturn;
        }
    }
}

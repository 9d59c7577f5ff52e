/*
 * Starts the settings tool: builds the shared exception hub and constants, hands the constants to
 * the main form, and runs the message loop on that form until it closes or the application exits.
 */
using welmeRen.Core;
using System;
using System.Windows.Forms;

namespace welmeRen.ProgServedConfig
{
	public class clMain
	{
		#region Global Variables
		public static clException				iclException;
		public static clConstants				iclConstants;
		#endregion

		#region Constructors
		public clMain()
		{
		}
		#endregion

		#region Functions
		[STAThread]
		static void Main()
		{		
			// Both shared objects must exist before the form is built, because the form's base
			// constructor subscribes to iclException.
			try
			{
				iclException			= new clException();
				iclConstants			= new clConstants();

				//	Create an instance of the Main form.
				frmMain					iApp;
				iApp					= new frmMain(ref iclConstants);

				//	Creates an ApplicationContext for the Main form and runs the application with it.
				ApplicationContext							iApplicationContext;
				iApplicationContext				= new ApplicationContext(iApp);
				Application.Run(iApplicationContext);
			}
			catch(Exception)
			{
				MessageBox.Show("ProgServed has experienced a severe error.  Application will now close.", "Error");
			}
			Application.Exit();
		}
		#endregion
	}
}

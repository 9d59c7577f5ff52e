/*
 * Base for this tool's forms: keeps a reference to the shared constants and subscribes each form
 * to the shared exception event, so that general exceptions raised there are written as errors to
 * the Application event log under the application name.
 */
using welmeRen.Core;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace welmeRen.ProgServedConfig
{
	public class frmBase :  welmeRen.Core.frmBase
	{
	#region Visual Form Items
		private System.ComponentModel.Container components = null;
		#endregion

		#region Global Variables
		protected	clConstants			iclConstants;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves iclConstants unset and subscribes to nothing; only the other constructor wires
		/// the exception handler.
		/// </summary>
		public frmBase()
		{
		}

		/// <summary>
		/// Requires clMain.iclException to be created first, otherwise subscribing to its event
		/// throws NullReferenceException.
		/// </summary>
		public frmBase(ref clConstants pclConstants) : base()
		{						
			iclConstants					= pclConstants;

			//	Create an event handler for any exception that are
			//	generated and pass off non-specific eceptions to our
			//	general Exception handler to log them to the Event Log.
			clMain.iclException.oeException	+= new oeExceptionHandler(this.oeException);

			//  Initialize the from.
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
				clMain.iclException.oeException	-= new oeExceptionHandler(this.oeException);
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "frmBase";
		}
		#endregion

		#region Functions
		/// <summary>
		/// Catches any generic Exceptions caught by clMain.iclException
		/// and writes them to the Event Log.
		/// </summary>
		private void oeException(Object pObject, clExceptionEventArgs pclExceptionEventArgs)
		{
			Exception				iException;
			clEventLog				iclEventLog;

			iException		= pclExceptionEventArgs.iException;

			// Opens a new log writer for every exception, using the application name from the
			// constants kept at construction.
			iclEventLog		= new clEventLog("Application", iclConstants.isApplicationName);
			iclEventLog.ofWriteError(iException.ToString());			
		}	
		#endregion
	}
}

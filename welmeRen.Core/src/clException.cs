/*
 * The shared exception hub: catches the exceptions that Windows Forms reports from event handlers
 * and raises oeException with each, so that every listening form can log it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace welmeRen.Core
{
	public class clException
	{
		#region Global Variables
		public event oeExceptionHandler		oeException;
		#endregion

		#region Constructors
		public clException()
		{
			Application.ThreadException	+= new ThreadExceptionEventHandler(this.oeThreadException);
		}
		#endregion

		#region Functions
		private void oeThreadException(Object pObject, ThreadExceptionEventArgs pThreadExceptionEventArgs)
		{
			if (oeException != null)
				oeException(this, new clExceptionEventArgs(pThreadExceptionEventArgs.Exception));
		}
		#endregion
	}
}

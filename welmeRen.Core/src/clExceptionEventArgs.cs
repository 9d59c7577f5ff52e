/*
 * Carries one exception from the shared exception hub to the forms that listen to it.
 */
using System;

namespace welmeRen.Core
{
	public delegate void oeExceptionHandler(Object pObject, clExceptionEventArgs pclExceptionEventArgs);

	public class clExceptionEventArgs : EventArgs
	{
		#region Global Variables
		public Exception			iException;
		#endregion

		#region Constructors
		public clExceptionEventArgs(Exception pException)
		{
			iException				= pException;
		}
		#endregion
	}
}

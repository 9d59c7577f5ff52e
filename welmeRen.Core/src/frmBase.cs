/*
 * Base form of the welmeRen tools; each tool's own frmBase derives from it.
 */
using System;
using System.Windows.Forms;

namespace welmeRen.Core
{
	public class frmBase : Form
	{
		#region Constructors
		public frmBase()
		{
		}
		#endregion
	}
}

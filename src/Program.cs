using System;
using System.Windows.Forms;

namespace d3check
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}

		/// <summary>
		/// Shows the wait cursor while true, and the normal cursor again when false.
		/// </summary>
		public static void Hourglass(bool show)
		{
			Cursor.Current = show ? Cursors.WaitCursor : Cursors.Default;
		}
	}
}

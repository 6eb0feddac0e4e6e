using System;
using System.Windows.Forms;

namespace ALRINO.Scheduler
{
	static class Program
	{
		/// <summary>
		/// Starts the receiver; "-n" runs it without the broker listener.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			MainForm frm = new MainForm();
			frm.c_CmdArgs = args;
			if (frm.StartupOK)
				Application.Run(frm);
		}
	}
}

using System;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Reports Ctrl+C and Ctrl+Break at the console as ControlEvent instead of ending the
	/// process, so the program can stop its work in order. Disposing stops the reports.
	/// </summary>
	public class ConsoleCtrl : IDisposable
	{
		public enum ConsoleEvent
		{
			CTRL_C = 0,
			CTRL_BREAK = 1,
			CTRL_CLOSE = 2,
			CTRL_LOGOFF = 5,
			CTRL_SHUTDOWN = 6
		}

		public delegate void ControlEventHandler(ConsoleEvent consoleEvent);

		public event ControlEventHandler ControlEvent;

		private ConsoleCancelEventHandler mHandler;

		public ConsoleCtrl()
		{
			mHandler = new ConsoleCancelEventHandler(Console_CancelKeyPress);
			Console.CancelKeyPress += mHandler;
		}

		private void Console_CancelKeyPress(object sender, ConsoleCancelEventArgs e)
		{
			ControlEventHandler handler = ControlEvent;
			if (handler != null)
			{
				e.Cancel = true;
				handler(e.SpecialKey == ConsoleSpecialKey.ControlBreak ? ConsoleEvent.CTRL_BREAK : ConsoleEvent.CTRL_C);
			}
		}

		public void Dispose()
		{
			if (mHandler != null)
			{
				Console.CancelKeyPress -= mHandler;
				mHandler = null;
			}
		}
	}
}

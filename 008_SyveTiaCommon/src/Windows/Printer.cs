using System.Drawing.Printing;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Printer checks.
	/// </summary>
	public static class Printer
	{
		/// <summary>
		/// True when a printer of that name is installed and its settings are valid.
		/// </summary>
		public static bool IsPrinterUsable(string printerName)
		{
			foreach (string installed in PrinterSettings.InstalledPrinters)
			{
				if (installed == printerName)
				{
					PrinterSettings settings = new PrinterSettings();
					settings.PrinterName = printerName;
					return settings.IsValid;
				}
			}
			return false;
		}
	}
}

// Small replacement for the Infragistics control library over plain Windows Forms:
// the progress bar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinProgressBar
{
	/// <summary>A ProgressBar.</summary>
	public class UltraProgressBar : ProgressBar, ISupportInitialize
	{
		public bool TextVisible { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}

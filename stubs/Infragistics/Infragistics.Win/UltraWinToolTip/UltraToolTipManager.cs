// Small replacement for the Infragistics control library over plain Windows Forms:
// the tool tip manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolTip
{
	public class UltraToolTipInfo
	{
		public UltraToolTipInfo()
		{
		}

		public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
		{
			ToolTipText = toolTipText;
			ToolTipImage = toolTipImage;
			ToolTipTitle = toolTipTitle;
			Enabled = enabled;
		}

		public string ToolTipText { get; set; }
		public string ToolTipTitle { get; set; }
		public ToolTipImage ToolTipImage { get; set; }
		public DefaultableBoolean Enabled { get; set; }
	}

	/// <summary>Shows the tool tip set for a control, with a System.Windows.Forms.ToolTip.</summary>
	public class UltraToolTipManager : Component
	{
		private readonly Dictionary<Control, UltraToolTipInfo> m_Infos = new Dictionary<Control, UltraToolTipInfo>();
		private readonly ToolTip m_ToolTip = new ToolTip();
		private Control m_Shown;

		public UltraToolTipManager()
		{
		}

		public UltraToolTipManager(IContainer container)
		{
			container?.Add(this);
		}

		public ToolTipImage ToolTipImage { get; set; }

		/// <summary>
		/// Here the info is only stored, and a tip appears only through ShowToolTip. The
		/// Infragistics manager shows a control's tool tip by itself when the mouse rests over that
		/// control.
		/// </summary>
		public void SetUltraToolTip(Control control, UltraToolTipInfo info)
		{
			if (info == null)
				m_Infos.Remove(control);
			else
				m_Infos[control] = info;
		}

		public UltraToolTipInfo GetUltraToolTip(Control control)
		{
			UltraToolTipInfo info;
			return m_Infos.TryGetValue(control, out info) ? info : null;
		}

		/// <summary>Shows the control's tool tip at a screen point, when its info is enabled.</summary>
		public void ShowToolTip(Control control, bool autoHide, Point screenPoint)
		{
			UltraToolTipInfo info = GetUltraToolTip(control);
			if (info == null || info.Enabled == DefaultableBoolean.False)
				return;
			HideToolTip();
			string text = string.IsNullOrEmpty(info.ToolTipText) ? info.ToolTipTitle : info.ToolTipText;
			if (string.IsNullOrEmpty(text))
				return;
			m_ToolTip.ToolTipTitle = string.IsNullOrEmpty(info.ToolTipText) ? string.Empty : info.ToolTipTitle ?? string.Empty;
			ToolTipImage image = info.ToolTipImage != ToolTipImage.Default ? info.ToolTipImage : ToolTipImage;
			m_ToolTip.ToolTipIcon = image == ToolTipImage.Error ? ToolTipIcon.Error
				: image == ToolTipImage.Warning ? ToolTipIcon.Warning
				: image == ToolTipImage.Info ? ToolTipIcon.Info : ToolTipIcon.None;
			m_Shown = control;
			Point client = control.PointToClient(screenPoint);
			if (autoHide)
				m_ToolTip.Show(text, control, client, m_ToolTip.AutoPopDelay);
			else
				m_ToolTip.Show(text, control, client);
		}

		public void HideToolTip()
		{
			if (m_Shown != null)
			{
				m_ToolTip.Hide(m_Shown);
				m_Shown = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}

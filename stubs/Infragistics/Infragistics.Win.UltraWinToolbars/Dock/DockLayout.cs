// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the dock layout file read by LoadFromXML and written by SaveAsXML. It is this replacement's own
// plain XML format:
//
//   <DockLayout>
//     <DockArea key="LeftDockAreaPane" location="DockedLeft" width="120" height="232" childPaneStyle="Default">
//       <Pane key="FileManager" text="Document Manager" />
//       <Pane key="OutputExplorer" text="Selection Inspector" closed="true" />
//     </DockArea>
//     <DockArea key="BottomDockAreaPane" location="DockedBottom" width="200" height="150" childPaneStyle="TabGroup">
//       <Pane key="LogWindow" text="Log" />
//     </DockArea>
//   </DockLayout>
//
// - <DockArea> is a dock area, found by key (made when there is none with that key). location is
//   DockedLeft, DockedRight, DockedTop or DockedBottom; width is used by left and right areas,
//   height by top and bottom ones; childPaneStyle TabGroup shows the panes as tabs, any other value
//   stacks them.
// - <Pane> is a control pane, found by key among the panes already made by the code and moved into
//   the area in this order (made without a control when there is none). text is its caption;
//   closed="true" closes it.
// - Panes and areas that the file does not name are left as they are. Panes shown as MDI children
//   (IsMdiChild) are not written.
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace Infragistics.Win.UltraWinDock
{
	public partial class UltraDockManager
	{
		public void LoadFromXML(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
				LoadFromXML(stream);
		}

		/// <summary>Arranges the areas and panes as the layout read from the stream says.</summary>
		public void LoadFromXML(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "DockLayout")
				throw new XmlException("Not a dock layout: the root element must be <DockLayout>.");

			foreach (XmlElement areaElement in root.SelectNodes("DockArea"))
			{
				string key = areaElement.GetAttribute("key");
				DockedLocation location = (DockedLocation)Enum.Parse(typeof(DockedLocation), areaElement.GetAttribute("location"), true);
				DockAreaPane area = DockAreas.Find(key);
				if (area == null)
					area = DockAreas.Add(location, key);
				else if (area.DockedLocation != location)
					area.DockedLocation = location;
				ChildPaneStyle style = areaElement.HasAttribute("childPaneStyle")
					? (ChildPaneStyle)Enum.Parse(typeof(ChildPaneStyle), areaElement.GetAttribute("childPaneStyle"), true)
					: ChildPaneStyle.Default;
				if (area.ChildPaneStyle != style)
					area.ChildPaneStyle = style;
				System.Drawing.Size size = new System.Drawing.Size(GetInt(areaElement, "width", area.Size.Width), GetInt(areaElement, "height", area.Size.Height));
				area.Size = size;
				// A form scales its controls to its font as it loads; the saved sizes are those shown, so they are set again then.
				if (HostControl is System.Windows.Forms.Form form && !form.Created)
					form.Load += delegate { area.Size = size; };

				int index = 0;
				foreach (XmlElement paneElement in areaElement.SelectNodes("Pane"))
				{
					string paneKey = paneElement.GetAttribute("key");
					DockableControlPane pane = ControlPanes.Find(paneKey) ?? new DockableControlPane(paneKey);
					if (paneElement.HasAttribute("text"))
						pane.Text = paneElement.GetAttribute("text");
					area.Panes.Insert(index++, pane);
					pane.Closed = paneElement.HasAttribute("closed") && XmlConvert.ToBoolean(paneElement.GetAttribute("closed"));
				}
				area.UpdateView();
			}
		}

		private static int GetInt(XmlElement element, string name, int defaultValue)
		{
			return element.HasAttribute(name) ? XmlConvert.ToInt32(element.GetAttribute(name)) : defaultValue;
		}

		public void SaveAsXML(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
				SaveAsXML(stream);
		}

		/// <summary>Writes the areas and their panes to the stream, which is left open, with no XML declaration or byte-order mark, so the text can be embedded in another document.</summary>
		public void SaveAsXML(Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false, OmitXmlDeclaration = true, Encoding = new System.Text.UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartElement("DockLayout");
				foreach (DockAreaPane area in DockAreas)
				{
					DockableControlPane[] panes = area.Panes.Cast<DockablePaneBase>().OfType<DockableControlPane>().Where(p => !p.IsMdiChild).ToArray();
					if (panes.Length == 0)
						continue;
					writer.WriteStartElement("DockArea");
					writer.WriteAttributeString("key", area.Key);
					writer.WriteAttributeString("location", area.DockedLocation.ToString());
					writer.WriteAttributeString("width", XmlConvert.ToString(area.Size.Width));
					writer.WriteAttributeString("height", XmlConvert.ToString(area.Size.Height));
					writer.WriteAttributeString("childPaneStyle", area.ChildPaneStyle.ToString());
					foreach (DockableControlPane pane in panes)
					{
						writer.WriteStartElement("Pane");
						writer.WriteAttributeString("key", pane.Key);
						if (pane.Text != null)
							writer.WriteAttributeString("text", pane.Text);
						if (pane.Closed)
							writer.WriteAttributeString("closed", "true");
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			stream.Flush();
		}
	}
}

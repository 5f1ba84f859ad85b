// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the toolbar layout file read by LoadFromXml and written by SaveAsXml. It is this replacement's
// own plain XML format:
//
//   <ToolbarsLayout>
//     <Tool key="File" type="PopupMenu" caption="&amp;File" />
//     <Tool key="Open" caption="&amp;Open..." tooltip="Open a project" />
//     <Toolbar key="Main Menu" text="Main Menu" mainMenuBar="true" position="Top" row="0" column="0">
//       <Tool key="File" />
//     </Toolbar>
//     <Toolbar key="Toolbar" text="Standard" position="Top" row="1" column="0">
//       <Tool key="Open" />
//       <Tool key="ActiveTarget" type="ComboBox" caption="Target" firstInGroup="true" />
//     </Toolbar>
//     <Menu key="File">
//       <Tool key="Open" />
//       <Tool key="Exit" caption="E&amp;xit" firstInGroup="true" />
//     </Menu>
//     <Menu key="DocumentManagerContextMenu" caption="Documents">
//       <Tool key="Open" />
//     </Menu>
//   </ToolbarsLayout>
//
// - <Tool> names a tool by its key (the command key that ToolClick reports). The first mention of a
//   key makes the tool; its type is "type": Button (the default), PopupMenu, Label, ComboBox or
//   List. The attributes caption, tooltip, enabled="false", visible="false" and spring="true" set
//   the tool's shared properties wherever they are given (give them once per key).
// - <Toolbar> is a toolbar: its <Tool> children are the tools shown on it, in order.
//   mainMenuBar="true" makes it the menu bar. position is Top (default), Bottom, Left or Right;
//   row and column order the toolbars of one edge.
// - <Menu key="..."> lists the tools of the menu (a PopupMenu tool) with that key, in order; the
//   menu is made if no <Tool> named it, with the Menu's own caption. A menu that no toolbar or menu
//   shows is a context menu (shown by SetContextMenuUltra or ShowPopup). A PopupMenu tool in a menu
//   is a submenu, whose tools are listed in its own <Menu>.
// - firstInGroup="true" on a <Tool> inside a <Toolbar> or <Menu> puts a separator before it.
// - Images, combo items and list items are not stored; the code sets them.
// SaveAsXml writes every tool as a top-level <Tool>, then the toolbars, then every menu.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbarsManager
	{
		public void LoadFromXml(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
				LoadFromXml(stream);
		}

		/// <summary>Replaces all tools and toolbars with the layout read from the stream.</summary>
		public void LoadFromXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "ToolbarsLayout")
				throw new XmlException("Not a toolbar layout: the root element must be <ToolbarsLayout>.");

			m_Loading = true;
			try
			{
				ClearAll();
				// First every tool, so toolbars and menus can name tools defined further down.
				foreach (XmlElement element in root.SelectNodes("Menu"))
					DefineTool(element, element.GetAttribute("key"), "PopupMenu");
				foreach (XmlElement element in root.SelectNodes("//Tool"))
					DefineTool(element, element.GetAttribute("key"), element.GetAttribute("type"));

				foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
				{
					if (element.Name == "Toolbar")
					{
						UltraToolbar toolbar = new UltraToolbar(element.GetAttribute("key"));
						toolbar.Text = element.HasAttribute("text") ? element.GetAttribute("text") : toolbar.Key;
						toolbar.IsMainMenuBar = GetBool(element, "mainMenuBar", false);
						toolbar.DockedRow = GetInt(element, "row");
						toolbar.DockedColumn = GetInt(element, "column");
						if (element.HasAttribute("position"))
							toolbar.DockedPosition = (DockedPosition)Enum.Parse(typeof(DockedPosition), element.GetAttribute("position"), true);
						m_Toolbars.Add(toolbar);
						AddInstances(toolbar.Tools, element);
					}
					else if (element.Name == "Menu")
					{
						PopupMenuTool menu = m_Tools[element.GetAttribute("key")] as PopupMenuTool;
						if (menu == null)
							throw new XmlException("The menu '" + element.GetAttribute("key") + "' is not a PopupMenu tool.");
						AddInstances(menu.Tools, element);
					}
				}
			}
			finally
			{
				m_Loading = false;
			}
			BuildToolbars();
		}

		/// <summary>Makes the tool at the first mention of its key, and applies the shared properties given.</summary>
		private void DefineTool(XmlElement element, string key, string type)
		{
			if (string.IsNullOrEmpty(key))
				throw new XmlException("A <" + element.Name + "> has no key.");
			ToolBase tool;
			if (m_Tools.IndexOf(key) >= 0)
			{
				tool = m_Tools[key];
			}
			else
			{
				switch (string.IsNullOrEmpty(type) ? "Button" : type)
				{
					case "Button": tool = new ButtonTool(key); break;
					case "PopupMenu": tool = new PopupMenuTool(key); break;
					case "Label": tool = new LabelTool(key); break;
					case "ComboBox": tool = new ComboBoxTool(key); break;
					case "List": tool = new ListTool(key); break;
					default: throw new XmlException("Unknown tool type '" + type + "' for the tool '" + key + "'.");
				}
				m_Tools.Add(tool);
			}
			SharedProps shared = tool.SharedProps;
			if (element.HasAttribute("caption"))
				shared.Caption = element.GetAttribute("caption");
			if (element.HasAttribute("tooltip"))
				shared.ToolTipText = element.GetAttribute("tooltip");
			if (element.HasAttribute("enabled"))
				shared.Enabled = GetBool(element, "enabled", true);
			if (element.HasAttribute("visible"))
				shared.Visible = GetBool(element, "visible", true);
			if (element.HasAttribute("spring"))
				shared.Spring = GetBool(element, "spring", false);
		}

		private static void AddInstances(ToolsCollection tools, XmlElement parent)
		{
			foreach (XmlElement element in parent.SelectNodes("Tool"))
			{
				ToolBase instance = tools.AddTool(element.GetAttribute("key"));
				instance.InstanceProps.IsFirstInGroup = GetBool(element, "firstInGroup", false);
			}
		}

		private static bool GetBool(XmlElement element, string name, bool defaultValue)
		{
			return element.HasAttribute(name) ? XmlConvert.ToBoolean(element.GetAttribute(name)) : defaultValue;
		}

		private static int GetInt(XmlElement element, string name)
		{
			return element.HasAttribute(name) ? XmlConvert.ToInt32(element.GetAttribute(name)) : 0;
		}

		public void SaveAsXml(string fileName, bool saveUserCustomizations)
		{
			using (FileStream stream = File.Create(fileName))
				SaveAsXml(stream, saveUserCustomizations);
		}

		/// <summary>Writes all tools, toolbars and menus to the stream, which is left open, with no XML declaration or byte-order mark, so the text can be embedded in another document.</summary>
		public void SaveAsXml(Stream stream, bool saveUserCustomizations)
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false, OmitXmlDeclaration = true, Encoding = new System.Text.UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartElement("ToolbarsLayout");
				foreach (ToolBase tool in m_Tools)
				{
					writer.WriteStartElement("Tool");
					writer.WriteAttributeString("key", tool.Key);
					writer.WriteAttributeString("type", TypeName(tool));
					SharedProps shared = tool.SharedProps;
					if (shared.Caption != null)
						writer.WriteAttributeString("caption", shared.Caption);
					if (!string.IsNullOrEmpty(shared.ToolTipText))
						writer.WriteAttributeString("tooltip", shared.ToolTipText);
					if (!shared.Enabled)
						writer.WriteAttributeString("enabled", "false");
					if (!shared.Visible)
						writer.WriteAttributeString("visible", "false");
					if (shared.Spring)
						writer.WriteAttributeString("spring", "true");
					writer.WriteEndElement();
				}
				foreach (UltraToolbar toolbar in m_Toolbars)
				{
					writer.WriteStartElement("Toolbar");
					writer.WriteAttributeString("key", toolbar.Key);
					if (toolbar.Text != null)
						writer.WriteAttributeString("text", toolbar.Text);
					if (toolbar.IsMainMenuBar)
						writer.WriteAttributeString("mainMenuBar", "true");
					writer.WriteAttributeString("position", toolbar.DockedPosition.ToString());
					writer.WriteAttributeString("row", XmlConvert.ToString(toolbar.DockedRow));
					writer.WriteAttributeString("column", XmlConvert.ToString(toolbar.DockedColumn));
					WriteInstances(writer, toolbar.Tools);
					writer.WriteEndElement();
				}
				foreach (ToolBase tool in m_Tools)
				{
					PopupMenuTool menu = tool as PopupMenuTool;
					if (menu == null)
						continue;
					writer.WriteStartElement("Menu");
					writer.WriteAttributeString("key", menu.Key);
					WriteInstances(writer, menu.Tools);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			stream.Flush();
		}

		private static void WriteInstances(XmlWriter writer, ToolsCollection tools)
		{
			foreach (ToolBase tool in tools)
			{
				writer.WriteStartElement("Tool");
				writer.WriteAttributeString("key", tool.Key);
				if (tool.InstanceProps.IsFirstInGroup)
					writer.WriteAttributeString("firstInGroup", "true");
				writer.WriteEndElement();
			}
		}

		private static string TypeName(ToolBase tool)
		{
			if (tool is PopupMenuTool) return "PopupMenu";
			if (tool is LabelTool) return "Label";
			if (tool is ComboBoxTool) return "ComboBox";
			if (tool is ListTool) return "List";
			return "Button";
		}
	}
}

 /*
  * Models a named folder in a job's document tree. It holds child documents and subgroups, or
  * instead a script that produces documents when the job runs. InsertFiles turns file system paths
  * into nodes and recurses into directories. GetDocuments flattens the tree into a caller's
  * NodeCollection, either by running the script or by walking the children depth first. Load and
  * Serialize read and write the matching "Group" XML element together with its children. Name and
  * Script changes raise property-change notifications.
  */
 using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project;
using SyveTia.Automap.Core.Collections;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Automap.Core
{
	public class GroupNode : Node
	{
		private string mGroupName;
		private string mScript;

		//----------------------------------------------------------------------------
		// Public Properties
		//----------------------------------------------------------------------------

		public override string Name
		{
			get
			{
				return mGroupName;
			}
			set
			{
				if (mGroupName != value)
				{
					// A name must be non-empty and usable as a file name. Otherwise the setter
					// throws before anything changes.
					if((value == null) || (value.Length == 0) || (!FileUtil.IsValidFileName(value)))
					{
						throw new Exception(ErrorStrings.GroupNameInvalid);
					}
					// The uniqueness check runs only while the node belongs to a collection.
					// ContainsGroupWithName compares names ignoring case, so "Docs" and "docs"
					// clash.
					if (NodeCollection != null)
					{
						if (ContainsGroupWithName(NodeCollection, value))
						{
							throw new Exception(ErrorStrings.GroupNameExists);
						}
					}												
					mGroupName = value;
					NotifyPropertyChanged(GroupNodePropertyID.Name);
				}
			}
		}

		public string Script
		{
			get
			{
				return mScript;
			}
			set
			{
				if( mScript != value )
				{
					mScript = value;
					NotifyPropertyChanged(GroupNodePropertyID.Script);
				}
			}
		}

		//----------------------------------------------------------------------------
		// Constructor
		//----------------------------------------------------------------------------

		public GroupNode(Job job) : base(job)
		{
			// Both constructors assign the fields directly. They skip the Name setter's validation
			// and raise no notification.
			mGroupName = string.Empty;
			mScript = string.Empty;
		}

		public GroupNode(string groupName, Job job) : base(job)
		{
			mGroupName = groupName;
			mScript = string.Empty;
		}

		//----------------------------------------------------------------------------
		// Public Methods
		//----------------------------------------------------------------------------

		public void AddFiles(string[] files)
		{
			// Appending is an insert at the current child count, so new nodes go after the
			// existing ones.
			InsertFiles(mChildNodes.Count, files);
		}

		public void InsertFiles(int index, string[] files)
		{
			// The index moves forward after each insert so the files keep their given order. For
			// example, index 2 with files [a, b] puts a at 2 and b at 3.
			foreach (string file in files)
			{
				if (FileUtil.IsDirectory(file))
				{
					// A directory becomes a subgroup named after its last path segment. That
					// subgroup is then filled recursively with the directory's entries.
					GroupNode node = new GroupNode(Path.GetFileName(file), mJob);
					Nodes.Insert(index, node);
					string[] entries = LongPathIO.GetFileSystemEntries(file);
					node.AddFiles(entries);
					index++;
				}
				else
				{
					DocumentNode node = new DocumentNode(file, mJob);
					Nodes.Insert(index, node);
					index++;
				}
			}
		}

		public int GetDocuments(NodeCollection list, string tempDir)		
		{
			int numFound = 0;
			// The abort flag is checked on entry at every level of recursion. An aborted walk
			// contributes 0 from that group down.
			if (Globals.Abort)
			{
				return 0;
			}

			// A non-empty script takes precedence. When one is set, the group's own child nodes
			// are ignored entirely.
			if( mScript != null && mScript != string.Empty )
			{
				// Script live here
				string msg = CLIStrings.RetrievingDocumentsGroupFormat(this.mGroupName);
				Log.User.Info(Environment.NewLine);
				Log.User.Info(msg);

				GetFilesActionExecuter exec;

				// The executer is given the CLI's project when one is open, and the temp directory
				// otherwise.
				Project project = AutomapApplication.Instance.AutomapCLI != null ? AutomapApplication.Instance.AutomapCLI.Project : null;
				if (project != null)
					exec = new GetFilesActionExecuter(this.Name, project, mJob, this.mScript);
				else
					exec = new GetFilesActionExecuter(this.Name, tempDir, mJob, this.mScript);

				// Execute the script and retreive the list of files to add to the output files
				if (exec.Execute())
				{
					string[] scriptFiles = exec.Files;
					msg = CLIStrings.ScriptReturnedFormat(scriptFiles.Length);
					Log.User.Info(msg);
					msg = CLIStrings.AddingFile;
					foreach (string file in scriptFiles)
					{
						// AddingFile is used as a format string, with the file path as its {0}
						// argument.
						Console.WriteLine(string.Format(msg, file));
						list.Add(new DocumentNode(file, mJob));
					}
					numFound += scriptFiles.Length;

				}

			}
			else
			{
				// Child DocumentNodes are added as the same instances, while script results become
				// new DocumentNode objects. Nodes that are neither type are skipped and not
				// counted.
				foreach(Node node in Nodes)
				{
					if( node is GroupNode )
					{
						GroupNode groupNode = node as GroupNode;
						numFound += groupNode.GetDocuments(list, tempDir);
					}
					else if( node is DocumentNode )
					{
						DocumentNode docNode = node as DocumentNode;
						list.Add(docNode);
						numFound++;
					}
				}
			}
			return numFound;
		}

		/// <summary>
		/// Only GroupNode entries are compared, ignoring case, and the loop stops at the first
		/// match. A null collection throws ArgumentNullException.
		/// </summary>
		public static bool ContainsGroupWithName(NodeCollection collection, string groupName)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			bool ctns = false;
			foreach (Node node in collection)
			{
				if (node is GroupNode)
				{
					ctns = (string.Compare(((node as GroupNode).Name), groupName, true) == 0);
					if (ctns)
					{
						break;
					}
				}
			}
			return ctns;
		}

		//----------------------------------------------------------------------------
		// Override Methods
		//----------------------------------------------------------------------------

		public override bool CanContain(Node node)
		{
			// Documents are always accepted. A group is accepted only when no child group already
			// has its name, ignoring case. Null and other node types are rejected.
			bool ctns = false;
			if (node == null) return false;
			if (node is DocumentNode)
			{
				ctns = true;
			}
			else if (node is GroupNode)
			{
				GroupNode gn = node as GroupNode;
				ctns = !ContainsGroupWithName(this.mChildNodes, gn.Name);
			}
			return ctns;
		}

		public override bool Load(XPathNavigator nav, Job job)
		{			
			// Missing attributes come back as empty strings. Values are assigned directly, without
			// the Name setter's validation or notification.
			mGroupName = nav.GetAttribute("name", string.Empty);
			mScript = nav.GetAttribute("script", string.Empty);
			mJob = job;
			
			XPathNodeIterator iter = nav.SelectChildren(XPathNodeType.Element);
			while(iter.MoveNext())
			{
				Node node = null;
				// Child elements named "Group" or "Document" are matched ignoring case and other
				// elements are skipped. A child whose Load returns false is dropped, and this
				// method always reports success.
				if( string.Compare(iter.Current.Name, "Group", true) == 0 )
				{
					node = new GroupNode(job);
				}
				else if( string.Compare(iter.Current.Name, "Document", true) == 0 )
				{
					node = new DocumentNode(job);
				}
				if( node != null && node.Load(iter.Current, job) )
				{
					Nodes.Add(node);
				}
			}
			return true;
		}

		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("Group");
			writer.WriteAttributeString("name", mGroupName);
			// The script attribute is written only when non-empty. On reading, a missing attribute
			// gives back the same empty value.
			if( mScript != null && mScript != string.Empty )
			{
				writer.WriteAttributeString("script", mScript);
			}
			foreach(Node node in this.Nodes)
			{
				node.Serialize(writer);
			}
			writer.WriteEndElement();
		}
	}
}

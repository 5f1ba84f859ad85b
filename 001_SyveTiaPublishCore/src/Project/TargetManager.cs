using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Logging;
using SyveTia.Common;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Provides access to global targets and format targets.
	/// </summary>
	public class TargetManager : SubObjectBase
	{
		private readonly Project mProject;
		private ProjectFormatFactory mFormatFactory;
		private GlobalTarget mGlobalTarget;
		private FormatTargetCollection mFormatTargetCollection;
		private SubObjectPropertyChangedEventHandler mTargetPropertyChangedHandler;

		/// <summary>
		/// The project.
		/// </summary>
		public Project Project => mProject;

		public IFormatFactory FormatFactory => mFormatFactory;

		/// <summary>
		/// The <see cref="GlobalTarget"/>
		/// </summary>
		public GlobalTarget GlobalTarget => mGlobalTarget;

		/// <summary>
		/// The collection of format targets.
		/// </summary>
		public FormatTargetCollection FormatTargets => mFormatTargetCollection;


		/// <summary>
		/// Occurs when a target is added to the project.
		/// </summary>
		public event TargetEventHandler TargetAdded
		{
			add { mTargetAddedEvent += value; }
			remove { mTargetAddedEvent -= value; }
		}
		private event TargetEventHandler mTargetAddedEvent;

		/// <summary>
		/// Occurs after a target has been removed from the project.
		/// </summary>
		/// <remarks>
		/// The target is not accessible via the Targets collection.
		/// </remarks>
		public event TargetEventHandler TargetRemoved
		{
			add { mTargetRemovedEvent += value; }
			remove { mTargetRemovedEvent -= value; }
		}
		private event TargetEventHandler mTargetRemovedEvent;

		/// <summary>
		/// Occurs after a target has started generation.
		/// </summary>
		public event TargetEventHandler GenerateStarted
		{
			add { mGenerateStartedEvent += value; }
			remove { mGenerateStartedEvent -= value; }
		}
		private event TargetEventHandler mGenerateStartedEvent;

		/// <summary>
		/// Occurs after a target has completed generation.
		/// </summary>
		public event TargetEventHandler GenerateComplete
		{
			add { mGenerateCompleteEvent += value; }
			remove { mGenerateCompleteEvent -= value; }
		}
		private event TargetEventHandler mGenerateCompleteEvent;

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetManager"/> class.
		/// </summary>
		/// <param name="project">The parent <see cref="SyveTia.Publish.Core.Project"/>.</param>
		public TargetManager(Project project)
		{
			mProject = project;
			mFormatFactory = new ProjectFormatFactory(project);
			mGlobalTarget = new GlobalTarget(this);
			mFormatTargetCollection = new FormatTargetCollection(this);
			mTargetPropertyChangedHandler = new SubObjectPropertyChangedEventHandler(Target_SubObjectPropertyChanged);
		}

		/// <summary>
		/// Appends target after all of its dependencies, depth first, so every target in buildOrder
		/// comes after the targets it depends on. A dependency already present is not revisited, so
		/// a target shared by two branches is built once.
		/// </summary>
		private static void DetermineTargetBuildOrder(List<FormatTarget> buildOrder, FormatTarget target)
		{
			List<FormatTarget> dependencies = new List<FormatTarget>();
			target.CollectTargetDependencies(dependencies, false);
			foreach (FormatTarget dependency in dependencies)
			{
				if (!buildOrder.Contains(dependency))
				{
					DetermineTargetBuildOrder(buildOrder, dependency);
				}
			}
			// Added only after the recursion returns; moving this above the loop would put a
			// target ahead of its dependencies.
			buildOrder.Add(target);
		}

		internal void Load(XPathNavigator xPathNav)
		{
			XPathNodeIterator iter;
			XPathExpression expression;

			// Load Formats
			expression = Expressions.sFormats.Clone();
			expression.SetContext(ProjectElements.DynamicContext);
			iter = xPathNav.Select(expression);
			// Only the first matching formats node is loaded; a document without one leaves the
			// collection as it is.
			if (iter.MoveNext() == true)
			{
				mFormatTargetCollection.Load(iter.Current);
			}

			// Load Global
			expression = Expressions.sGlobalConfig.Clone();
			expression.SetContext(ProjectElements.DynamicContext);
			iter = xPathNav.Select(expression);
			if (iter.MoveNext() == true)
			{
				mGlobalTarget.Configuration.Load(iter.Current);
			}

			// Load FormatConfigs
			expression = Expressions.sFormatConfigs.Clone();
			expression.SetContext(ProjectElements.DynamicContext);
			iter = xPathNav.Select(expression);
			// Every format configuration node must carry a target ID; an empty one aborts the
			// whole load, while an ID with no matching target is skipped.
			while(iter.MoveNext() == true)
			{
				string strID = iter.Current.GetAttribute(ProjectElements.TargetID, string.Empty);
				if(strID == string.Empty)
				{
					throw new Exception("FormatID was empty.");
				}
				
				TargetID id = new TargetID(strID);
				FormatTarget target = mFormatTargetCollection[id];
				if(target != null)
				{
					target.FormatConfiguration.Load(iter.Current);
				}
			}

			// Default rules are applied after all configurations are loaded, so they see each
			// target's loaded settings.
			foreach (FormatTarget target in mFormatTargetCollection)
			{
				mGlobalTarget.GlobalConfiguration.InitializeDefaultRules(target);
			}
		}

		internal void SerializeFormats(XmlWriter writer, SaveSettings settings)
		{
			mFormatTargetCollection.Serialize(writer, settings);
		}

		/// <summary>
		/// The global configuration is always written; a format target's configuration is written
		/// only when the save settings accept that target.
		/// </summary>
		internal void SerializeConfigurations(XmlWriter writer, SaveSettings settings)
		{
			// Save the global target information.
			mGlobalTarget.Configuration.Serialize(writer, settings);

			// Save format targets
			writer.WriteStartElement(ProjectElements.FormatConfigs);
			foreach (FormatTarget target in mFormatTargetCollection)
			{
				if (settings.ShouldSaveTarget(target))
				{
					target.Configuration.Serialize(writer, settings);
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Resets all targets in this TargetManager to their default configuration settings.
		/// </summary>
		/// <remarks>This does not change the order of merged documents.</remarks>
		public void ResetTargets()
		{
			foreach (FormatTarget target in FormatTargets)
			{
				target.ResetTarget();
			}
		}

		/// <summary>
		/// Order matters here: the target joins the collection and gets its back reference before
		/// defaults are applied and listeners are told, so handlers see a fully attached target.
		/// </summary>
		internal void AddTarget(FormatTarget target, bool initializeDefaults)
		{
			mFormatTargetCollection.Add(target);
			target.SetFormatCollection(mFormatTargetCollection);
			// The same handler instance is detached in RemoveTarget; keeping one shared delegate
			// lets that removal match.
			target.SubObjectPropertyChanged += mTargetPropertyChangedHandler;
			if (initializeDefaults)
			{
				mGlobalTarget.GlobalConfiguration.InitializeDefaultRules(target);
			}
			RaiseTargetAddedEvent(target);
		}

		/// <summary>
		/// Add a new format target to the project.
		/// </summary>
		/// <param name="targetName">Name of the target.</param>
		/// <param name="formatInfo">The format of the target to add.</param>
		public FormatTarget AddTarget(string targetName, FormatInfo formatInfo)
		{
			FormatTarget newTarget = null;
			// A name already in use adds nothing and returns null, so callers must check the
			// result.
			if (mFormatTargetCollection[targetName] == null)
			{
				newTarget = new FormatTarget(targetName, formatInfo, this);
				AddTarget(newTarget, true);

				// The new target's conditions, variables, cross reference formats and merge groups
				// are synced only after it is in the collection and has default rules.
				SynchronizationSettings settings = new SynchronizationSettings();
				newTarget.FormatConfiguration.SyncConditionsWithCache(settings);
				newTarget.FormatConfiguration.SyncVariablesWithCache(settings);
				newTarget.FormatConfiguration.SyncXRefFormatsWithCache(settings);
				newTarget.FormatConfiguration.MergeSettings.SyncGroups();
			}
			return newTarget;
		}

		/// <summary>
		/// Copies merge settings from a target manager to us
		/// </summary>
		/// <param name="sourceManager">The <see cref="TargetManager"/> from which to copy.</param>
		/// <remarks>
		/// All group nodes that have been marked as Private in the target manager will be ignored
		/// </remarks>
		public void CopyMergeSettingsFrom(TargetManager sourceManager)
		{
			if (sourceManager == null)
			{
				return;
			}
			foreach (FormatTarget sourceTarget in sourceManager.FormatTargets)
			{
				// Targets are matched by TargetID; source targets with no counterpart here are
				// ignored and destination targets with no source keep their settings.
				FormatTarget destinationTarget = mFormatTargetCollection[sourceTarget.TargetID];
				if (destinationTarget != null)
				{
					MergeSettings sourceSetting = sourceTarget.FormatConfiguration.MergeSettings;
					MergeSettings destSetting = destinationTarget.FormatConfiguration.MergeSettings;

					destSetting.Title = sourceSetting.Title;

					// Destination nodes are replaced, not merged; nodes that cannot be copied are
					// dropped instead of leaving a gap.
					destSetting.Nodes.Clear();
					foreach (MergeNode sourceNode in sourceSetting.Nodes)
					{
						MergeNode node = CopyMergeNode(sourceNode, mProject.GroupManager);
						if (node != null)
						{
							destSetting.Nodes.Add(node);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a detached copy of sourceNode, resolved against groupManager, or null when it
		/// cannot be copied. TOC nodes are copied with all copyable children; other node types give
		/// null.
		/// </summary>
		private static MergeNode CopyMergeNode(MergeNode sourceNode,
											   GroupManager groupManager)
		{
			MergeNode node = null;
			if (sourceNode is TocMergeNode) // Copy TocMergeNode
			{
				TocMergeNode tocMergeNode = new TocMergeNode(sourceNode.Text);
				foreach (MergeNode childNode in sourceNode.Nodes)
				{
					MergeNode child = CopyMergeNode(childNode, groupManager);
					if (child != null)
					{
						tocMergeNode.Nodes.Add(child);
					}
				}
				node = tocMergeNode;
			}
			else if (sourceNode is GroupMergeNode) // Copy GroupMergeNode
			{
				GroupMergeNode sourceGroupMergeNode = sourceNode as GroupMergeNode;
				Group group = groupManager.GetGroupByID(sourceGroupMergeNode.Key);
				// Only a group that exists here and has no parent node is kept; groups missing
				// from this project or nested under another node are dropped.
				if ((group != null) && (group.ParentNode == null))
				{
					node = new GroupMergeNode(group, sourceGroupMergeNode.Title, sourceGroupMergeNode.Context);
				}
			}
			return node;
		}

		/// <summary>
		/// Build the specified <see cref="FormatTarget"/>.
		/// </summary>
		/// <param name="performClean">True to clean the target (and data), false to only generate the target if needed.</param>
		/// <param name="target">The target to build.</param>
		/// <param name="documents">All the documents that are outside the target's Group structure.</param>
		/// <param name="progress">The progress.</param>
		public void BuildTarget(bool performClean, FormatTarget target, INodeCollection documents, IProgress progress)
		{
			BuildTarget(performClean, target, documents, progress, new FormatTaskList());
		}

		/// <summary>
		///  Build the specified <see cref="FormatTarget"/>.
		/// </summary>
		/// <param name="performClean">True to clean the target (and data), false to only generate the target if needed.</param>
		/// <param name="target">The target to build.</param>
		/// <param name="documents">All the documents that are outside the target's Group structure.</param>
		/// <param name="progress">The progress.</param>
		/// <param name="taskList">The task list.</param>
		public void BuildTarget(bool performClean, FormatTarget target, INodeCollection documents, IProgress progress, IFormatTaskList taskList)
		{
			BuildTarget(performClean, target, documents, progress, taskList, false);
		}

		/// <summary>
		///  Build the specified <see cref="FormatTarget"/>.
		/// </summary>
		/// <param name="performClean">True to clean the target (and data), false to only generate the target if needed.</param>
		/// <param name="target">The target to build.</param>
		/// <param name="documents">All the documents that are outside the target's Group structure.</param>
		/// <param name="progress">The progress.</param>
		/// <param name="taskList">The task list.</param>
		/// <param name="skipReports">True to skip generating reports.</param>
		public void BuildTarget(bool performClean, FormatTarget target, INodeCollection documents, IProgress progress, IFormatTaskList taskList, bool skipReports)
		{
			// GenerateStarted and GenerateComplete are raised once for the requested target, not
			// for each dependency built along with it.
			OnGenerateStarted(target);

			// check to see if there is a mapper in the container; if so then remove it before adding our own.
			IUriMapper mapper = SyveTiaContainerApplication.GetService<IUriMapper>();
			List<FormatTarget> buildOrder = new List<FormatTarget>();

			DetermineTargetBuildOrder(buildOrder, target);

			// One outer step per target in build order. Each target gets two sub-steps when
			// cleaning and one otherwise, e.g. three targets with a clean give 3 outer steps of 2
			// each.
			try
			{
				using (IProgressStep steps = progress.CreateStep(buildOrder.Count))
				{
					foreach (FormatTarget buildTarget in buildOrder)
					{
						int count = performClean ? 2 : 1;
						// Each target is generated with its own URI mapper registered; the previous
						// one is removed first so only one mapper is registered at a time.
						SyveTiaContainerApplication.RemoveService<IUriMapper>();
						SyveTiaContainerApplication.AddService<IUriMapper>(buildTarget.EngineTarget.TransformManager.UriMapper);
						using (IProgressStep targetStep = progress.CreateStep(count))
						{
							if (performClean == true)
							{
								using (IProgressStep step = progress.CreateStep(1))
								{
									step.Status = Strings.CleaningTempFiles;
									buildTarget.DeleteGeneratedFiles(progress);
									// Generated files and the data directory are removed before
									// generating, so a clean build starts from nothing.
									FileUtil.DeleteDirectory(buildTarget.DataDirectory, true, false);
								}
							}
							using (IProgressStep step = progress.CreateStep(1))
							{
								step.Status = Strings.GenerateInProgress;
								buildTarget.Generate(progress, documents, taskList, skipReports);
							}
						}
					}
				}
			}
			finally
			{
				// The earlier mapper is restored and GenerateComplete raised whether the build
				// returns normally or throws.
				OnGenerateComplete(target);
				// clean up the mess that we made.
				SyveTiaContainerApplication.RemoveService<IUriMapper>();
				// preserve the previously held mapper, if it exists.
				if (mapper != null)
				{
					SyveTiaContainerApplication.AddService<IUriMapper>(mapper);
				}
			}
		}

		/// <summary>
		/// Removes the specified target from the project.
		/// </summary>
		/// <remarks>
		/// After the target has been removed, the <see cref="TargetRemoved "/> output object will be passed on references
		/// through the <see cref="TargetEventArgs.Target"/> property.  Listeners of <see cref="TargetRemoved "/> can use this
		/// reference in order to perform cleanup if they have a reference to it.
		/// </remarks>
		/// <param name="targetID">The targetID.</param>
		public void RemoveTarget(TargetID targetID)
		{
			// An unknown ID does nothing and raises no event.
			int index = mFormatTargetCollection.IndexOfKey(targetID);
			if (index >= 0)
			{
				FormatTarget target = mFormatTargetCollection[index];
				mFormatTargetCollection.Remove(targetID);
				// The target is taken out of the collection and unhooked before TargetRemoved is
				// raised, so listeners receive a target that is already detached.
				target.SetFormatCollection(null);
				target.SubObjectPropertyChanged -= mTargetPropertyChangedHandler;
				RaiseTargetRemovedEvent(target);
			}
		}

		/// <summary>
		/// The configurations are emptied but stay registered, unlike RemoveDocumentConfigs, which
		/// takes them out.
		/// </summary>
		internal void ClearDocumentOverrides(Document doc)
		{
			// Clear out any overrides for the document being opened.
			DocumentConfiguration docConfig = mGlobalTarget.GlobalConfiguration.DocumentConfigurations[doc.DocumentID];
			if (docConfig != null)
			{
				docConfig.Clear();
			}
			foreach (FormatTarget target in mProject.TargetManager.FormatTargets)
			{
				docConfig = target.DocumentConfigurations[doc.DocumentID];
				if (docConfig != null)
				{
					docConfig.Clear();
				}
			}
		}

		/// <summary>
		/// Remove the configuration settings from global and all formats for the specified document.
		/// </summary>
		/// <param name="doc">The <see cref="Document"/> whose configuration settings will be removed.</param>
		internal void RemoveDocumentConfigs(Document doc)
		{
			// Only removing a global document configuration increments the change ID; removing
			// per-target configurations does not.
			if (mGlobalTarget.GlobalConfiguration.DocumentConfigurations[doc.DocumentID] != null)
			{
				mGlobalTarget.GlobalConfiguration.DocumentConfigurations.Remove(doc.DocumentID);
				this.Project.IncrementChangeID();
			}
			foreach (FormatTarget target in mProject.TargetManager.FormatTargets)
			{
				if (target.DocumentConfigurations[doc.DocumentID] != null)
				{
					target.DocumentConfigurations.Remove(doc.DocumentID);
				}
			}
		}

		private void RaiseTargetAddedEvent(FormatTarget target)
		{
			// The project is marked dirty before listeners run, so handlers already see the
			// change.
			this.Project.SetDirtyFlag(true);

			if (mTargetAddedEvent != null)
			{
				mTargetAddedEvent(this, new TargetEventArgs(target));
			}
			NotifyPropertyChanged(TargetManagerPropertyID.Targets);
		}

		private void RaiseTargetRemovedEvent(FormatTarget target)
		{
			this.Project.SetDirtyFlag(true);

			if (mTargetRemovedEvent != null)
			{
				mTargetRemovedEvent(this, new TargetEventArgs(target));
			}
			NotifyPropertyChanged(TargetManagerPropertyID.Targets);
		}

		/// <summary>
		/// Forwards any change inside a target as a change of this manager and marks the project
		/// dirty.
		/// </summary>
		void Target_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
		{
			NotifyPropertyChanged(changeInfo);
			this.Project.SetDirtyFlag(true);
		}

		/// <summary>
		/// Raises the <see cref="GenerateStarted"/> event.
		/// </summary>
		protected virtual void OnGenerateStarted(Target target)
		{
			if (mGenerateStartedEvent != null)
			{
				mGenerateStartedEvent(this, new TargetEventArgs(target));
			}
		}

		/// <summary>
		/// Raises the <see cref="GenerateComplete"/> event.
		/// </summary>
		protected virtual void OnGenerateComplete(Target target)
		{
			if (mGenerateCompleteEvent != null)
			{
				mGenerateCompleteEvent(this, new TargetEventArgs(target));
			}
		}
	}
}

using System;
using System.IO;
using System.Collections;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Tools;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core
{
	public class ScanDocumentsHelper
	{
		private Job mJob;
		private Hashtable mToolAdapterCache;
		private bool mCancel;

		/// <summary>Sync object for locked operations.</summary> 
		private object mSyncObject = new object();

		public ScanDocumentsHelper(Job job)
		{
			mJob = job;
			mToolAdapterCache = new Hashtable();		
		}


		/// <summary>
		/// Scan - Scans all of the documents and returns a true
		/// if the scanning was successful.
		/// </summary>
		public bool Scan( UpdateStatusEventHandler handler )
		{
			bool success = false;
			// 50 is only the starting capacity; GetAllFiles may add more nodes.
			NodeCollection nodes = new NodeCollection(50);
			ArrayList files = new ArrayList( 1 );

			// create temp directory
			string tempDir = Path.Combine(Path.GetTempPath(), "Automap Scan");
			// GetTempFile gives a unique name under the system temp folder so scans running at the
			// same time don't share a directory.
			tempDir = FileUtil.GetTempFile(tempDir);
			LongPathIO.CreateDirectory(tempDir);

			// get all the documents under this job
			mJob.GetAllFiles( nodes, tempDir );

			// create some hashtables
			Hashtable variablesHash = new Hashtable();
			Hashtable conditionsHash = new Hashtable();
			Hashtable imageConverterSettings = new Hashtable();

			// For the whole scan, the first matching job target's URI mapper replaces the global
			// IUriMapper service, so variables resolve as that target sees them. Dispose puts the
			// saved one back.
			using (UriMapperService uriMapperService = new UriMapperService(GetTargetUriMapper()))
			{
				using (IProgress progress = new Progress())
				{
					using (progress.CreateStep(nodes.Count))
					{
						// iterate over the documents
						foreach (DocumentNode docNode in nodes)
						{
							using (progress.CreateStep(1))
							{
								// mCancel is set by Cancel from another thread; the loop checks it
								// once per document and stops at the next one.
								if (mCancel)
								{
									break;
								}

								// get the extensions
								string extension = Path.GetExtension(docNode.Path);

								// load the associated adapter
								IToolAdapter adapter = GetAdapter(extension);

								if (adapter != null)
								{
									// skip processing if this document has been canceled
									if (mCancel)
									{
										break;
									}

    								// The adapter takes a list of files, so one reused list holds
    								// just this document; it is cleared after each call.
    								files.Add( docNode.Path );
									// The handler is attached only while this adapter runs, so
									// cached adapters don't keep handlers from earlier documents.
									adapter.UpdateStatus += handler;
									adapter.GetDocumentComponents(progress, files, conditionsHash, imageConverterSettings,
                                        variablesHash, null,
                                        null, null, null, null, null, null);
									adapter.UpdateStatus -= handler;
									files.Clear();
								}
							}
						}
					}
				}
			}

			// A cancelled scan leaves the job as it was and resets the global Abort flag that
			// Cancel raised, so later work is not aborted.
			if( !mCancel )
			{
				// update job
				UpdateProperties( conditionsHash, variablesHash );
				success = true;
			}
			else
			{
				Globals.Abort = false;
			}
            
			// clean up temp directory
			try
			{
				if (LongPathIO.DirectoryExists(tempDir))
				{
					FileUtil.DeleteDirectory(tempDir, true, false);
				}
			}
			catch
			{
				// ignore cleanup failures
			}

			// clean up tool adapter cache
			ClearToolCache();

			return success;
		}

		/// <summary>
		/// Gets a job targets uri mapper.  we need this because sometimes variables are set to different
		/// values for different targets.
		/// </summary>
		/// <returns>the uri mapper from the first job target</returns>
		private IUriMapper GetTargetUriMapper()
		{
			SyveTia.Publish.Core.Project.Project project = mJob.GetProject();

			if (project != null)
			{
				foreach (Target target in mJob.Targets)
				{
					FormatTarget formatTarget = project.TargetManager.FormatTargets.GetByName(target.Name);
					if (formatTarget != null)
					{
						return formatTarget.EngineTarget.TransformManager.UriMapper;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the name of the tool adapter for a given extension
		/// </summary>
		/// <param name="extension">the extension for which to get the adapter</param>
		/// <returns>the name of the tool adapter</returns>
		private string GetToolAdapterName( string extension )
		{
			// An extension with no mapping gives an empty name, which GetAdapter treats as "no
			// adapter".
			string toolAdapterName = string.Empty;
			PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			int index = preferences.FileMappings.IndexOf( extension );

			if( index >= 0 )
			{
				toolAdapterName = ((FileMapping)preferences.FileMappings[index]).ToolAdapterName;
			}
			return toolAdapterName;
		}

		/// <summary>
		/// Gets the tool adapter used to scan a given extension
		/// </summary>
		/// <param name="fileExtension">the extension to match the loaded tool adapter with</param>
		/// <returns>the loaded tool adapter</returns>
		private IToolAdapter GetAdapter( string fileExtension )
		{
			IToolAdapter adapter = null;

			// get the name of the adapter for this extension
			string name = GetToolAdapterName( fileExtension );

			// check whether this adapter has already been loaded
			if( mToolAdapterCache.ContainsKey( name ) )
			{
				adapter = mToolAdapterCache[name] as IToolAdapter;
			}
			// the name isn't empty and wasn't already loaded
			else if( name != String.Empty && name != null )
			{
				// attempt to create the tool adapter.
				// this might throw exceptions so we'll chance it
                adapter = ToolFactory.Instance.Create(name, null, true);

				if( adapter != null )
				{
					// add to cache 
					mToolAdapterCache.Add( name, adapter );
				}
			}
			return adapter;
		}

		/// <summary>
		/// Update job by removing any variables or conditions no longer present and
		/// adding any variables or conditions not already present. 
		/// </summary>
		/// <param name="conditionsHash">Conditions in the target documents</param>
		/// <param name="variablesHash">Variables in the target documents</param>
		private void UpdateProperties( Hashtable conditionsHash, Hashtable variablesHash )
		{
			// remove unused variables and conditions
			RemoveUnused( conditionsHash, variablesHash );

			// sync variables and conditions with the current stationery
			SyncWithStationery();

			// add any variables and conditions found in the documents, if they don't already exist on the job targets
			IDictionaryEnumerator enumerator = conditionsHash.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				string name = enumerator.Key.ToString();
				// Condition value is true only when the scanned value is "visible", ignoring case;
				// anything else is hidden.
				bool value = ( string.Compare(enumerator.Value.ToString(), "visible", true) == 0 );
				foreach( Target target in mJob.Targets )
				{
					if( !target.Conditions.ContainsKey( name ) )
					{
						target.Conditions.Add( new Condition( name, value, true ) );
					}
				}
			}

			enumerator = variablesHash.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				string name = enumerator.Key.ToString();
				string value = enumerator.Value.ToString();
				foreach( Target target in mJob.Targets )
				{
					if( !target.Variables.ContainsKey( name ) )
					{
						target.Variables.Add( new Variable( name, value, true ) );
					}
				}
			}
		}

		/// <summary>
		/// Add any variables or conditions not yet present from the current 
		/// target configurations.
		/// </summary>
		private void SyncWithStationery()
		{
			foreach( Target target in mJob.Targets)
			{
				SyveTia.Publish.Core.Project.Project project = mJob.GetProject();
				// Each job target is expected to exist in the project; a target with no match
				// gives a null formatTarget and throws. The same holds in RemoveUnused.
				FormatTarget formatTarget = project.TargetManager.FormatTargets.GetByName( target.Name );
				// Make sure all the conditions and variables from the target's configuration are in the target
				// This has to occur for new jobs; as all new targets will be added with the default on/off settings, so existing conditions and variables won't be present
				// for new jobs
				foreach( SyveTia.Publish.Core.Project.Condition condition in formatTarget.Configuration.Conditions )
				{
					if( !target.Conditions.ContainsKey( condition.Name ) )
					{
						target.Conditions.Add( new Condition( condition ) );
					}
				}
				foreach( SyveTia.Publish.Core.Project.Variable variable in formatTarget.Configuration.Variables ) 
				{
					if( !target.Variables.ContainsKey( variable.Name ) )
					{
						target.Variables.Add( new Variable( variable ) );
					}
				}
			}
		}

		/// <summary>
		/// Remove unused variables or conditions from the job
		/// </summary>
		/// <param name="conditionsHash">Conditions in the documents</param>
		/// <param name="variablesHash">Variables in the documents</param>
		private void RemoveUnused( Hashtable conditionsHash, Hashtable variablesHash )
		{
			foreach( Target target in mJob.Targets )
			{
				FormatTarget temp = mJob.GetProject().TargetManager.FormatTargets.GetByName( target.Name );

				// remove any conditions not found in the documents and not in the project
				for( int i = target.Conditions.Count - 1; i >= 0; i-- )
				{
					Condition condition = target.Conditions[i];
					// An entry is kept if either the documents or the project configuration still
					// uses it.
					if( !conditionsHash.ContainsKey( condition.Name ) && !temp.Configuration.Conditions.ContainsKey( condition.Name ) )
					{
						target.Conditions.RemoveAt( i );
					}
				}
				
				// remove any variables not found in the documents and not in the project
				for( int i = target.Variables.Count - 1; i >= 0; i-- )
				{
					Variable variable = target.Variables[i];
					if( !variablesHash.ContainsKey( variable.Name ) && !temp.Configuration.Variables.ContainsKey( variable.Name ) )
					{
						target.Variables.RemoveAt( i );
					}
				}
			}
		}

		public void Cancel()
		{
			// Sets both the shared Abort flag and this scan's cancel flag in one locked step.
			lock( mSyncObject )
			{
				Globals.Abort = true;
				mCancel = true;
			}
		}

		private void ClearToolCache()
		{
			foreach( object tool in mToolAdapterCache.Values )
			{
				((IToolAdapter)tool).Dispose();
			}
			mToolAdapterCache.Clear();
		}

		#region UriMapperService

		private sealed class UriMapperService : IDisposable
		{
			private readonly bool mReplaced;
			private readonly IUriMapper mSaved;

			/// <summary>
			/// With a null mapper nothing is replaced and Dispose does nothing, so the current
			/// service stays registered.
			/// </summary>
			public UriMapperService(IUriMapper uriMapper)
			{
				if (uriMapper != null)
				{
					mSaved = SyveTiaContainerApplication.GetService<IUriMapper>();
					Register(uriMapper);
					mReplaced = true;
				}
			}
			public void Dispose()
			{
				if (mReplaced)
				{
					Register(mSaved);
				}
			}
			private static void Register(IUriMapper uriMapper)
			{
				// The old registration is removed first; if the saved mapper was null, no
				// IUriMapper service is left afterwards.
				SyveTiaContainerApplication.RemoveService<IUriMapper>();
				if (uriMapper != null)
				{
					SyveTiaContainerApplication.AddService<IUriMapper>(uriMapper);
				}
			}
		}

		#endregion
	}
}

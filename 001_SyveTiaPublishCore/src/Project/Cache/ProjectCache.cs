using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;

using SyveTia.Common;
using SyveTia.Common.Collections;

namespace SyveTia.Publish.Core.Project.Cache
{
	#region ProjectCache
	
	/// <summary>
	/// The  ProjectCache stores documents along with variables, conditions and xrefs that they drag in during a scan
	/// </summary>
	internal sealed class ProjectCache : DisposableBase, IProjectCache
	{
		#region Properties

		public ConditionCollection Conditions
		{
			// A new collection is built on every access, so changes to the returned objects never
			// reach the cache.
			get { return GetConditions(); }
		}

		public VariableCollection Variables
		{
			get { return GetVariables(); }
		}

		public XRefFormatSet XRefFormatsSt
		{
			get { return GetXRefFormatsSet(); }
		}

		public List<string> Expressions
		{
			// A new list is built on every access, in table order.
			get { return GetConditionExpressions(); }
		}

		public string CachePath
		{
			get
			{
				// The cache lives in the project's data directory, so it follows the project
				// whenever that directory changes.
				return Path.Combine( mProject.DataDirectory, "project.cache" );
			}
		}
		
		#endregion

		#region "private" instance variables

		private Project mProject;
		private ProjectCacheDS mCacheDS;

		private SyveTia.Publish.Core.Project.Documents.NodeEventHandler mDocumentRemovedEventHandler;
		private SyveTia.Publish.Core.Project.Documents.NodeEventHandler mDocumentAddedEventHandler;

		#endregion

		#region Constructor / Destructor
		
		/////////////////////////////////////////////////////////////
		internal ProjectCache( Project proj )
		{
			mProject = proj;
			mDocumentRemovedEventHandler = new SyveTia.Publish.Core.Project.Documents.NodeEventHandler( this.GroupManager_NodeRemoved );
			mDocumentAddedEventHandler = new SyveTia.Publish.Core.Project.Documents.NodeEventHandler( this.GroupManager_NodeAdded );
			mProject.GroupManager.NodeRemoved += mDocumentRemovedEventHandler;
			mProject.GroupManager.NodeAdded += mDocumentAddedEventHandler;
			
			CreateDataSet();
		}
		
		////////////////////////////////////////////////////////
		protected override void OnDispose( bool disposing )
		{
			if ( disposing )
			{
				// Unsubscribing keeps the group manager from holding this cache alive and from
				// calling the handlers after the data set below is disposed.
				mProject.GroupManager.NodeAdded -= mDocumentAddedEventHandler;
				mProject.GroupManager.NodeRemoved -= mDocumentRemovedEventHandler;
				mProject = null;
				mCacheDS.Dispose();
			}
		}

		#endregion Constructor / Destructor

		#region "internal" Methods
		
		/////////////////////////////////////////////////////////////
		internal void Load()
		{
			// Stays true unless the file is read in full, so a missing, unreadable or malformed
			// cache always ends with a fresh data set holding only the default info row.
			bool createdDS = true;
			if ( LongPathIO.FileExists( CachePath ) )
			{
				try
				{
					// Cleared first because ReadXml merges into existing rows, and leftovers from
					// an earlier load or the constructor's default info row would sit beside the
					// file's contents.
					mCacheDS.Clear();

					using ( FileStream fs = new FileStream( CachePath,
															FileMode.Open,
															FileAccess.Read,
															FileShare.Read ) )
					{
						mCacheDS.ReadXml( fs, XmlReadMode.Auto );
					}

					createdDS = false;
				}
				catch
				{
					// We don't want this guy operating on a bunk file...
					try
					{
						// A file that failed to load is removed so the next Save writes a new one
						// instead of the same bad file being read on every load. A failed delete
						// is ignored because the in-memory data set is rebuilt below either way.
						LongPathIO.DeleteFile( CachePath );
					}
					catch {}
				}
			}

			if ( createdDS )
			{
				CreateDataSet();
			}
		}

		internal void Clear()
		{
			// Each Clear method removes the reference rows before their parent rows so no
			// reference is left pointing at a parent that is gone.
			ClearVariables();
			ClearConditions();
			ClearConditionExpressions();
			ClearXRefs();
		}

		internal void ClearVariables()
		{
			mCacheDS.VariableRefs.Clear();
			mCacheDS.Variables.Clear();
		}

		internal void ClearConditions()
		{
			mCacheDS.ConditionRefs.Clear();
			mCacheDS.Conditions.Clear();
		}

		internal void ClearConditionExpressions()
		{
			mCacheDS.CondExprRefs.Clear();
			mCacheDS.CondExprs.Clear();
		}

		internal void ClearXRefs()
		{
			mCacheDS.XRefFormats.Clear();
		}

		/////////////////////////////////////////////////////////////
		private void CreateDataSet()
		{
			// The existing data set is reused rather than replaced, because Load clears it and
			// reads into it. After Clear the Info table is empty, so exactly one "1.0" info row
			// exists afterwards.
			if ( mCacheDS != null )
			{
				mCacheDS.Clear();
			}
			else
			{
				mCacheDS = new ProjectCacheDS();
			}

			// Add default info row
			mCacheDS.Info.AddInfoRow( "1.0" );
		}
		
		/////////////////////////////////////////////////////////////
		public void Save()
		{
			try
			{
				string dir = FileUtil.GetDirectoryName( CachePath );

				if ( !LongPathIO.DirectoryExists( dir ) )
				{
					// Create it!
					LongPathIO.CreateDirectory( dir );
				}

				// Committing first makes rows deleted through Delete() leave the tables for good,
				// so the saved XML and later lookups hold only live rows.
				mCacheDS.AcceptChanges();

				// FileMode.Create truncates any existing file, so a shorter cache never keeps
				// trailing data from a longer one.
				using ( FileStream fs = new FileStream( CachePath,
														FileMode.Create,
														FileAccess.Write,
														FileShare.None ) )
				{
					mCacheDS.WriteXml( fs );
				}
			}
			catch ( Exception  )
			{
				// Save errors are swallowed; in release builds nothing reports them, and the
				// in-memory cache stays as it was.
				Debug.Fail( "Failed to save out project cache to:" + Environment.NewLine + CachePath );
			}
		}
		
		/////////////////////////////////////////////////////////////
		private ConditionCollection GetConditions()
		{
			ConditionCollection conds = new ConditionCollection( mCacheDS.Conditions.Count );
			foreach ( ProjectCacheDS.Condition row in mCacheDS.Conditions )
			{
				// This 'Condition' instance is not owned by any document and therefore will never be dirty
				conds.Add( new Condition( row.Name, string.Compare( row.Value, Condition.VisibleStr, StringComparison.OrdinalIgnoreCase ) == 0, Condition.PassThroughDefault, Condition.UseDocumentValueDefault ) );
			}
			return conds;
		}
		
		/////////////////////////////////////////////////////////////
		private XRefFormatSet GetXRefFormatsSet()
		{
			XRefFormatSet sets = new XRefFormatSet((Configuration)null);
			foreach (ProjectCacheDS.XRefFormat row in this.mCacheDS.XRefFormats)
			{
				// Each cached format is registered twice, under the adapter type and under the
				// same type with " (PDF)" appended. A row for adapter "X" fills both "X" and "X
				// (PDF)", so Sync or ClearXRefs removes both together.
				foreach( string adapterType in new string[]{ row.AdapterType, $"{row.AdapterType} (PDF)" } )
				{
					if (!sets.ContainsXRefFormatsForType(adapterType))
						sets.AddXRefFormat(adapterType);
					sets.GetXRefFormats(adapterType).Add(new XRefFormat(row.Key, row.Vaue, true));
				}
			}
			return sets;
		}

		/////////////////////////////////////////////////////////////
		private VariableCollection GetVariables()
		{
			VariableCollection variables = new VariableCollection( mCacheDS.Variables.Count );
			foreach ( ProjectCacheDS.Variable row in mCacheDS.Variables )
			{
				// This 'Variable' instance is not owned by any document nor
				// do we care about tracking dirty'ness
				variables.Add( new Variable( row.Name, row.Value, true) );
			}
			return variables;
		}

		/////////////////////////////////////////////////////////////
		public bool HasCondition( string conditionName )
		{
			return GetCondition( conditionName ) != null;
		}

		/////////////////////////////////////////////////////////////
		public bool HasConditionExpression(string expressionString)
		{
			return GetConditionExpression(expressionString) != null;
		}

		/////////////////////////////////////////////////////////////
		public bool HasVariable( string variableName )
		{
			return GetVariable( variableName ) != null;
		}

		#endregion

		#region "private" Methods
		
		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.Document GetDocument( SyveTia.Publish.Core.Project.Documents.Document document )
		{
			return mCacheDS.Documents.FindByDocumentID( document.DocumentID );
		}
		
		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.Document GetDocumentByID( string documentID )
		{
			return mCacheDS.Documents.FindByDocumentID( documentID );
		}
		
		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.Condition GetCondition( string name )
		{
			return mCacheDS.Conditions.FindByName( name );
		}

		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.CondExpr GetConditionExpression(string expressionString)
		{
			return mCacheDS.CondExprs.FindByExpression(expressionString);
		}

		/////////////////////////////////////////////////////////////
		private List<string> GetConditionExpressions()
		{
			List<string> expressions = new List<string>();
			foreach (ProjectCacheDS.CondExpr row in mCacheDS.CondExprs)
			{
				expressions.Add(row.Expression);
			}
			return expressions;
		}

		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.Variable GetVariable( string name )
		{
			return mCacheDS.Variables.FindByName( name );
		}
		
		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.XRefFormat GetXRef( string key, string toolName )
		{
			ProjectCacheDS.XRefFormat row = null;
			
			// Single quotes are doubled to escape them inside a DataTable expression literal, so a
			// key of O'Brien becomes 'O''Brien' and the filter stays well formed.
			string select = string.Format( "Key = '{0}' AND AdapterType = '{1}' ",
											key.Replace( "'", "''" ),
											toolName.Replace( "'", "''" ) );
			ProjectCacheDS.XRefFormat[] found = ( ProjectCacheDS.XRefFormat[] )mCacheDS.XRefFormats.Select( select );
			if ( found.Length > 0 )
			{
				// Only the first match is used; AddXRef updates the existing row for a key and
				// adapter pair rather than adding a second one.
				row = found[0];
			}

			return row;
		}
		
		#endregion
		
		#region "public" Methods

		/// <summary>
		/// This functions adds a project cache entry for the given document called
		/// ScanDate, which is usually a number corresponding to when the document was
		/// last scanned
		/// </summary>
		/// <param name="document">The document that needs to be added to the cache</param>
		/// <param name="lastScanned">The number representing when a document was scanned</param>
		/////////////////////////////////////////////////////////////
		internal void UpdateDocumentScanDate( SyveTia.Publish.Core.Project.Documents.Document document, DateTime lastScanned )
		{
			ProjectCacheDS.Document doc = GetDocument( document );
			if ( doc == null )
			{
				doc = AddDocument( document );
			}
			doc.LastScanned = lastScanned;
		}

		/// <summary>
		/// This function returns the date a document was scanned
		/// </summary>
		/// <param name="document">The document we're caring about</param>
		/// <returns>Returns the date a document was scanned, if a document was not found in cache, we return DateTime.MinValue</returns>
		/////////////////////////////////////////////////////////////
		internal DateTime GetDocumentScanDate( SyveTia.Publish.Core.Project.Documents.Document document )
		{
			// DateTime.MinValue stands for never scanned, both when the document has no cache row
			// and when its LastScanned column is null.
			DateTime scanDate = DateTime.MinValue;
			ProjectCacheDS.Document doc = GetDocument( document );
			if ( doc != null && !doc.IsLastScannedNull() )
			{
				scanDate = doc.LastScanned;
			}
			return scanDate;
		}
		
		/////////////////////////////////////////////////////////////
		private ProjectCacheDS.Document AddDocument( SyveTia.Publish.Core.Project.Documents.Document document )
		{
			ProjectCacheDS.Document doc = GetDocument( document );
			if ( doc == null )
			{
				// A newly cached document gets MinValue as its scan date, so
				// GetDocumentScanDate reports it as never scanned until a scan updates it.
				doc = mCacheDS.Documents.AddDocument( document.DocumentID, DateTime.MinValue );
			}
			return doc;
		}

		/// <summary>
		/// Removes a document from the project cache
		/// </summary>
		/// <param name="documentID"></param>
		/////////////////////////////////////////////////////////////
		internal void RemoveDocument( string documentID )
		{
			ProjectCacheDS.Document doc = GetDocumentByID( documentID );
			if ( doc != null )
			{
				doc.Delete();
			}
		}

		/// <summary>
		/// Updates a given condition entry by its name to the specified value
		/// </summary>
		/// <param name="name">Condition name to be updated</param>
		/// <param name="value">New value of the given condition</param>
		/////////////////////////////////////////////////////////////
		internal void UpdateCondition( string name, string value )
		{
			ProjectCacheDS.Condition cond = GetCondition( name );
			if ( cond != null )
			{
				cond.Value = value;
			}
		}

		/// <summary>
		/// Adds a condition entry in the project cache
		/// </summary>
		/// <param name="name">Name of the given condition (ex. "NewCondition")</param>
		/// <param name="value">The visibility of the condition; "visible" or "invisible"</param>
		/////////////////////////////////////////////////////////////
		internal void AddCondition( string name, string value )
		{
			ProjectCacheDS.Condition cond = GetCondition( name );
			if ( cond == null )
			{
				mCacheDS.Conditions.AddCondition( name, value );
			}
			else
			{
				cond.Value = value;
			}
		}
		
		/// <summary>
		/// Adds a condition entry into the project cache
		/// </summary>
		/// <param name="name">Name of the given condition (ex. "NewCondition")</param>
		/// <param name="value">The visibility of the condition; "visible" or "invisible"</param>
		/// <param name="document">The document which required this entry</param>
		/////////////////////////////////////////////////////////////
		internal void AddCondition( string name, string value, SyveTia.Publish.Core.Project.Documents.Document document )
		{
			// When the condition already exists, nothing changes: its value is not updated and no
			// reference to this document is added. AddRefToCond covers the reference.
			ProjectCacheDS.Condition cond = GetCondition( name );
			if ( cond == null )
			{
				ProjectCacheDS.Document doc = GetDocument( document );
				if ( doc == null )
				{
					doc = AddDocument( document );
				}

				// The condition row is created before the reference because the ref row is built
				// from both parent rows.
				cond = mCacheDS.Conditions.AddCondition( name, value );

				mCacheDS.ConditionRefs.AddConditionRef( cond, doc );
			}
		}
		
		/// <summary>
		/// Removes a condition entry from the project cache
		/// </summary>
		/// <param name="name">Name of the condition we want to remove</param>
		/////////////////////////////////////////////////////////////
		internal void RemoveCondition( string name )
		{
			ProjectCacheDS.Condition cond = GetCondition( name );
			if ( cond != null )
			{
				cond.Delete();
			}
		}
		
		/// <param name="expressionString">The condition expression string as it would be written in the docset (ex. "NewCondition1 or not NewCondition2")</param>
		/////////////////////////////////////////////////////////////
		internal void UpdateConditionExpression(string expressionString)
		{
		}

		/// <summary>
		/// Adds a given condition entry into the project cache
		/// </summary>
		/// <param name="expressionString">Condition expression string as it would be written in the docset (ex. "NewCondition1 or not NewCondition2")</param>
		/////////////////////////////////////////////////////////////
		internal void AddConditionExpression(string expressionString)
		{
			if (GetConditionExpression(expressionString) == null)
			{
				mCacheDS.CondExprs.AddCondExpr(expressionString);
			}
		}

		/// <summary>
		/// Adds a given condition entry into the project cache
		/// </summary>
		/// <param name="expressionString">Condition expression string as it would be written in the docset (ex. "NewCondition1 or not NewCondition2")</param>
		/// <param name="document">The document which required this entry</param>
		/////////////////////////////////////////////////////////////
		internal void AddConditionExpression(string expressionString, SyveTia.Publish.Core.Project.Documents.Document document)
		{
			// An existing expression is left as it is and gets no new reference from this call.
			ProjectCacheDS.CondExpr cond = GetConditionExpression(expressionString);
			if (cond == null)
			{
				ProjectCacheDS.Document doc = GetDocument(document);
				if (doc == null)
				{
					doc = AddDocument(document);
				}

				cond = mCacheDS.CondExprs.AddCondExpr(expressionString);

				mCacheDS.CondExprRefs.AddCondExprRef(cond, doc);
			}
		}

		/// <summary>
		/// Removes a condition expression entry from the project cache
		/// </summary>
		/// <param name="expressionString">Condition expression string as it would be written in the docset (ex. "NewCondition1 or not NewCondition2")</param>
		/////////////////////////////////////////////////////////////
		internal void RemoveConditionExpression(string expressionString)
		{
			ProjectCacheDS.CondExpr cond = GetConditionExpression(expressionString);
			if (cond != null)
			{
				cond.Delete();
			}
		}

		/// <summary>
		/// Adds a given variable entry into the project cache
		/// </summary>
		/// <param name="name">Name of the given variable (ex. "NewVariable")</param>
		/// <param name="value">New value of the given variable</param>
		/////////////////////////////////////////////////////////////
		internal void AddVariable( string name, string value )
		{
			ProjectCacheDS.Variable variable = GetVariable( name );
			if ( variable == null )
			{
				mCacheDS.Variables.AddVariable( name, value );
			}
			else
			{
				variable.Value = value;
			}
		}

		/// <summary>
		/// Updates a given variable entry in the project cache
		/// </summary>
		/// <param name="name">Name of the given variable (ex. "NewVariable")</param>
		/// <param name="value">New value of the given variable</param>
		/////////////////////////////////////////////////////////////
		internal void UpdateVariableValue( string name, string value )
		{
			ProjectCacheDS.Variable variable = GetVariable( name );
			if ( variable != null )
			{
				variable.Value = value;
			}
		}
		
		/// <summary>
		/// Adds a given variable entry into the project cache
		/// </summary>
		/// <param name="name">Name of the given variable (ex. "NewVariable")</param>
		/// <param name="value">New value of the given variable</param>
		/// <param name="document">The document which required this entry</param>
		/////////////////////////////////////////////////////////////
		internal void AddVariable( string name, string value, SyveTia.Publish.Core.Project.Documents.Document document )
		{
			// The variable is only added when the document already has a cache row; unlike the
			// condition overload, a missing document is not added here, so nothing is stored.
			ProjectCacheDS.Variable variable = GetVariable( name );
			if ( variable == null )
			{
				ProjectCacheDS.Document doc = GetDocument( document );
				if ( doc != null )
				{
					variable = mCacheDS.Variables.AddVariable( name, value );
					mCacheDS.VariableRefs.AddVariableRef( variable, doc );
				}
			}
		}
		
		/// <summary>
		/// Removes a variable entry from the project cache
		/// </summary>
		/// <param name="name">Name of the variable we want to remove</param>
		/////////////////////////////////////////////////////////////
		internal void RemoveVariable( string name )
		{
			ProjectCacheDS.Variable variable = GetVariable( name );
			if ( variable != null )
			{
				variable.Delete();
			}
		}
		
		/// <summary>
		/// Adds an xref entry and xref format in the project cache
		/// </summary>
		/// <param name="key">The key of the xref (ex. WWHFILE, JAVAFILE, or somthing custom, example MyXRef)</param>
		/// <param name="value">The format of the xref</param>
		/// <param name="adapterName">The name of the adapter that has required this xref</param>
		/////////////////////////////////////////////////////////////
		internal void AddXRef( string key, string value, string adapterName )
		{
			ProjectCacheDS.XRefFormat xRef = GetXRef( key, adapterName );
			if ( xRef == null )
			{
				mCacheDS.XRefFormats.AddXRefFormat( key, value, adapterName );
			}
			else
			{
				xRef.Vaue = value;
			}
		}

		/// <summary>
		/// Creates a connection between a document and a given condition
		/// </summary>
		/// <param name="document">The document we want to connect to the condition (SkinSource file is generally what we will pass in)</param>
		/// <param name="conditionName">The name of the condition we're connecting to the document</param>
		/////////////////////////////////////////////////////////////
		internal void AddRefToCond( SyveTia.Publish.Core.Project.Documents.Document document, string conditionName )
		{
			ProjectCacheDS.Document doc = GetDocument( document );
			ProjectCacheDS.Condition condition = GetCondition( conditionName );
			
			// The duplicate check runs before adding, so calling this twice for the same document
			// and condition leaves a single reference row.
			string select = string.Format( "ConditionName = '{0}' AND DocumentID = '{1}' ",
											conditionName.Replace( "'", "''" ),
											document.DocumentID.Replace( "'", "''" ) );

			// Nothing is added unless both the document and the condition are already cached; it
			// never creates either one.
			if ( mCacheDS.ConditionRefs.Select( select ).Length == 0
				 && doc != null
				 && condition != null )
			{
				mCacheDS.ConditionRefs.AddConditionRef( condition, doc );
			}
		}
		
		/// <summary>
		/// Creates a connection between a document and a given condition expression
		/// </summary>
		/// <param name="document">The document we want to connect to the condition (SkinSource file is generally what we will pass in)</param>
		/// <param name="expressionString">The condition expression we're connecting to the document</param>
		/////////////////////////////////////////////////////////////
		internal void AddRefToCondExpr(SyveTia.Publish.Core.Project.Documents.Document document, string expressionString)
		{
			ProjectCacheDS.Document doc = GetDocument(document);
			ProjectCacheDS.CondExpr expression= GetConditionExpression(expressionString);

			string select = string.Format("CondExprString = '{0}' AND DocumentID = '{1}' ",
											expressionString.Replace("'", "''"),
											document.DocumentID.Replace("'", "''"));

			// Same rule as for conditions: one reference per document and expression, and only
			// between rows that already exist.
			if (mCacheDS.CondExprRefs.Select(select).Length == 0
				 && doc != null
				 && expression != null)
			{
				mCacheDS.CondExprRefs.AddCondExprRef(expression, doc);
			}
		}

		/// <summary>
		/// Creates a connection between a document and a given variable
		/// </summary>
		/// <param name="document">The document we want to connect to the variable (SkinSource file is generally what we will pass in)</param>
		/// <param name="variableName">The name of the variable we're connecting to the document</param>
		/////////////////////////////////////////////////////////////
		internal void AddRefToVariable( SyveTia.Publish.Core.Project.Documents.Document document, string variableName )
		{
			ProjectCacheDS.Document doc = GetDocument( document );
			ProjectCacheDS.Variable variable = GetVariable( variableName );
			
			string select = string.Format( "VariableName = '{0}' AND DocumentID = '{1}' ",
											variableName.Replace( "'", "''" ),
											document.DocumentID.Replace( "'", "''" ) );

			// One reference per document and variable, and only when both rows are already cached.
			if ( mCacheDS.VariableRefs.Select( select ).Length == 0
				 && doc != null
				 && variable != null )
			{
				mCacheDS.VariableRefs.AddVariableRef( variable, doc );
			}
		}

		/// <summary>
		/// Clears out any variable, condition, condition expression, or xref that is not connected to a SkinSource
		/// </summary>
		/// /////////////////////////////////////////////////////////////
		public void Sync()
		{
			// Rows are collected first and deleted afterwards because Delete() on a row that has
			// not yet been committed removes it from its table at once, which would break the
			// enumeration in progress.
			List<DataRow> toRemove = new List<DataRow>(10);
			foreach ( ProjectCacheDS.Condition row in mCacheDS.Conditions )
			{
				// A condition with no reference rows is left over from documents that no longer
				// use it.
				if ( row.GetReferences().Length == 0 )
				{
					toRemove.Add( row );
				}
			}
			foreach (ProjectCacheDS.CondExpr row in mCacheDS.CondExprs)
			{
				if (row.GetReferences().Length == 0)
				{
					toRemove.Add(row);
				}
			}
			foreach ( ProjectCacheDS.Variable row in mCacheDS.Variables )
			{
				if ( row.GetReferences().Length == 0 )
				{
					toRemove.Add( row );
				}
			}
			// Every cross-reference format is removed, referenced or not; XRef rows carry no
			// document references to test.
			foreach ( ProjectCacheDS.XRefFormat row in mCacheDS.XRefFormats )
			{
				toRemove.Add( row );
			}

			foreach ( DataRow row in toRemove )
			{
				row.Delete();
			}
			toRemove.Clear();

			// Commits the deletions so the removed rows drop out of the tables and of the Count
			// values used by the collection getters.
			mCacheDS.AcceptChanges();
		}
		
		#endregion
		
		#region "private" event handling Methods

		/// <summary>
		/// Removes a document from the project cache when one is removed from the project
		/// </summary>
		/// /////////////////////////////////////////////////////////////
		private void GroupManager_NodeRemoved( object sender, SyveTia.Publish.Core.Project.Documents.NodeEventArgs args )
		{
			if ( args.Node is SyveTia.Publish.Core.Project.Documents.Group )
			{
				// Get a list of all documents, grab their IDs and delete their corresponding data
				SyveTia.Publish.Core.Project.Documents.Group group = args.Node as SyveTia.Publish.Core.Project.Documents.Group;
				SyveTia.Publish.Core.Project.Documents.NodeCollection docs = new SyveTia.Publish.Core.Project.Documents.NodeCollection();
				// Passing true collects the documents of nested groups as well, so removing a
				// group drops the cache rows of everything under it.
				group.CollectDocuments( true, docs );

				foreach( SyveTia.Publish.Core.Project.Documents.Document doc in docs )
				{
					// Documents that were never cached have no row and are skipped.
					ProjectCacheDS.Document rows = GetDocumentByID( doc.DocumentID );
					if ( rows != null )
					{
						rows.Delete();
					}
				}
			}
			else if ( args.Node is SyveTia.Publish.Core.Project.Documents.Document )
			{
				ProjectCacheDS.Document row = GetDocumentByID( ( ( SyveTia.Publish.Core.Project.Documents.Document )args.Node ).DocumentID );
				if ( row != null )
				{
					row.Delete();
				}
			}
		}

		/// <summary>
		/// Adds a document to the project cache when one is added to the project
		/// </summary>
		/////////////////////////////////////////////////////////////
		private void GroupManager_NodeAdded( object sender, SyveTia.Publish.Core.Project.Documents.NodeEventArgs args )
		{
			// Only documents get a cache row; groups added to the project need none, because their
			// documents raise their own additions or are cached when first scanned.
			if ( args.Node is SyveTia.Publish.Core.Project.Documents.Document )
			{
				this.AddDocument( args.Node as SyveTia.Publish.Core.Project.Documents.Document );
			}
		}

		#endregion
	}
	
	#endregion	
}

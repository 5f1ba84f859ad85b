/*
 * Defines the typed DataSet that the project cache uses. It has one table per kind of cached
 * entity, row classes with typed accessors, and relations that tie each reference row both to the
 * named item it uses and to its document. The constructor builds every table and relation, so a
 * new instance is ready to fill or to read into. The tables share a base class that adds Count and
 * foreach support, and each keyed table pairs an Add method with a lookup by primary key. The
 * relations carry the default foreign-key constraints that enforce these links.
 */
using System;
using System.Collections;
using System.Data;

namespace SyveTia.Publish.Core.Project.Cache
{
	/// <summary>
	/// The data set behind the project cache file: scanned documents, the conditions, condition
	/// expressions and variables found in them with one reference row per using document, and the
	/// cross-reference formats by adapter. Deleting a document row deletes its reference rows.
	/// </summary>
	[Serializable]
	internal class ProjectCacheDS : DataSet
	{
		private InfoDataTable mInfo;
		private DocumentsDataTable mDocuments;
		private ConditionsDataTable mConditions;
		private ReferencesDataTable mConditionRefs;
		private CondExprsDataTable mCondExprs;
		private ReferencesDataTable mCondExprRefs;
		private VariablesDataTable mVariables;
		private ReferencesDataTable mVariableRefs;
		private XRefFormatsDataTable mXRefFormats;

		public ProjectCacheDS()
		{
			DataSetName = "ProjectCacheDS";

			// Parent tables come first, so WriteXml writes their rows before the reference rows
			// and ReadXml meets them in that order.
			mInfo = new InfoDataTable();
			mDocuments = new DocumentsDataTable();
			mConditions = new ConditionsDataTable();
			mCondExprs = new CondExprsDataTable();
			mVariables = new VariablesDataTable();
			mXRefFormats = new XRefFormatsDataTable();
			// One shared class serves all three reference tables; each is told which column holds
			// its parent's key, and AddReferences looks that column up.
			mConditionRefs = new ReferencesDataTable("ConditionRefs", "ConditionName");
			mCondExprRefs = new ReferencesDataTable("CondExprRefs", "CondExprString");
			mVariableRefs = new ReferencesDataTable("VariableRefs", "VariableName");

			Tables.Add(mInfo);
			Tables.Add(mDocuments);
			Tables.Add(mConditions);
			Tables.Add(mCondExprs);
			Tables.Add(mVariables);
			Tables.Add(mXRefFormats);
			Tables.Add(mConditionRefs);
			Tables.Add(mCondExprRefs);
			Tables.Add(mVariableRefs);

			// Each item table keeps its relation so that its row class can fetch child rows
			// without the relation name. Relations.Add also creates foreign-key constraints, so a
			// reference row whose name or DocumentID has no parent row makes Rows.Add throw.
			mConditions.Relation = AddReferences("Condition_ConditionRefs", mConditions.Columns["Name"], mConditionRefs);
			mCondExprs.Relation = AddReferences("CondExpr_CondExprRefs", mCondExprs.Columns["Expression"], mCondExprRefs);
			mVariables.Relation = AddReferences("Variable_VariableRefs", mVariables.Columns["Name"], mVariableRefs);
			Relations.Add("Document_ConditionRefs", mDocuments.Columns["DocumentID"], mConditionRefs.Columns["DocumentID"]);
			Relations.Add("Document_CondExprRefs", mDocuments.Columns["DocumentID"], mCondExprRefs.Columns["DocumentID"]);
			Relations.Add("Document_VariableRefs", mDocuments.Columns["DocumentID"], mVariableRefs.Columns["DocumentID"]);
		}

		private DataRelation AddReferences(string name, DataColumn parentColumn, ReferencesDataTable references)
		{
			// Links the item table's key column to the column recorded in NameColumn.
			return Relations.Add(name, parentColumn, references.Columns[references.NameColumn]);
		}

		public InfoDataTable Info { get { return mInfo; } }
		public DocumentsDataTable Documents { get { return mDocuments; } }
		public ConditionsDataTable Conditions { get { return mConditions; } }
		public ReferencesDataTable ConditionRefs { get { return mConditionRefs; } }
		public CondExprsDataTable CondExprs { get { return mCondExprs; } }
		public ReferencesDataTable CondExprRefs { get { return mCondExprRefs; } }
		public VariablesDataTable Variables { get { return mVariables; } }
		public ReferencesDataTable VariableRefs { get { return mVariableRefs; } }
		public XRefFormatsDataTable XRefFormats { get { return mXRefFormats; } }

		#region Tables

		/// <summary>
		/// A table whose rows can be counted and walked with foreach.
		/// </summary>
		public abstract class CacheDataTable : DataTable, IEnumerable
		{
			protected CacheDataTable(string name) : base(name)
			{
			}

			/// <summary>
			/// Count and GetEnumerator let callers write foreach over a table directly; the
			/// enumerator yields plain objects, so the loop variable's type does the cast to the
			/// row class.
			/// </summary>
			public int Count
			{
				get { return Rows.Count; }
			}

			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}
		}

		public class InfoDataTable : CacheDataTable
		{
			internal InfoDataTable() : base("Info")
			{
				// Info has no key, so each AddInfoRow call adds another row instead of replacing
				// the version.
				Columns.Add("Version", typeof(string));
			}

			public DataRow AddInfoRow(string version)
			{
				DataRow row = NewRow();
				row["Version"] = version;
				Rows.Add(row);
				return row;
			}
		}

		public class DocumentsDataTable : CacheDataTable
		{
			internal DocumentsDataTable() : base("Documents")
			{
				DataColumn id = Columns.Add("DocumentID", typeof(string));
				Columns.Add("LastScanned", typeof(DateTime));
				// DocumentID is the key that FindByDocumentID searches and that all three document
				// relations point at; adding a second row with the same ID throws
				// ConstraintException.
				PrimaryKey = new DataColumn[] { id };
			}

			public Document FindByDocumentID(string documentID)
			{
				// Rows.Find gives null when no row matches, so a missing document returns null
				// instead of throwing.
				return (Document)Rows.Find(documentID);
			}

			public Document AddDocument(string documentID, DateTime lastScanned)
			{
				Document row = (Document)NewRow();
				// Set through the indexer because the typed row has no setter for DocumentID.
				row["DocumentID"] = documentID;
				row.LastScanned = lastScanned;
				Rows.Add(row);
				return row;
			}

			/// <summary>
			/// These overrides make NewRow, and the rows that ReadXml loads, create Document
			/// instances, which every cast to Document in this class relies on.
			/// </summary>
			protected override Type GetRowType() { return typeof(Document); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new Document(builder); }
		}

		public class ConditionsDataTable : CacheDataTable
		{
			/// <summary>
			/// Null until the ProjectCacheDS constructor assigns it; Condition.GetReferences needs
			/// it set.
			/// </summary>
			internal DataRelation Relation;

			internal ConditionsDataTable() : base("Conditions")
			{
				DataColumn name = Columns.Add("Name", typeof(string));
				Columns.Add("Value", typeof(string));
				PrimaryKey = new DataColumn[] { name };
			}

			public Condition FindByName(string name)
			{
				return (Condition)Rows.Find(name);
			}

			public Condition AddCondition(string name, string value)
			{
				Condition row = (Condition)NewRow();
				row["Name"] = name;
				row.Value = value;
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType() { return typeof(Condition); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new Condition(builder); }
		}

		public class CondExprsDataTable : CacheDataTable
		{
			internal DataRelation Relation;

			internal CondExprsDataTable() : base("CondExprs")
			{
				// Key comparison follows the data set's CaseSensitive setting, false by default,
				// so two expressions that differ only in letter case count as the same key.
				DataColumn expression = Columns.Add("Expression", typeof(string));
				PrimaryKey = new DataColumn[] { expression };
			}

			public CondExpr FindByExpression(string expression)
			{
				return (CondExpr)Rows.Find(expression);
			}

			public CondExpr AddCondExpr(string expression)
			{
				CondExpr row = (CondExpr)NewRow();
				row["Expression"] = expression;
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType() { return typeof(CondExpr); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CondExpr(builder); }
		}

		public class VariablesDataTable : CacheDataTable
		{
			internal DataRelation Relation;

			internal VariablesDataTable() : base("Variables")
			{
				DataColumn name = Columns.Add("Name", typeof(string));
				Columns.Add("Value", typeof(string));
				PrimaryKey = new DataColumn[] { name };
			}

			public Variable FindByName(string name)
			{
				return (Variable)Rows.Find(name);
			}

			public Variable AddVariable(string name, string value)
			{
				Variable row = (Variable)NewRow();
				row["Name"] = name;
				row.Value = value;
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType() { return typeof(Variable); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new Variable(builder); }
		}

		/// <summary>
		/// One row per document that uses a condition, condition expression or variable.
		/// </summary>
		public class ReferencesDataTable : CacheDataTable
		{
			/// <summary>
			/// Records which column holds the item key; it is fixed per table at construction.
			/// </summary>
			internal readonly string NameColumn;

			internal ReferencesDataTable(string tableName, string nameColumn) : base(tableName)
			{
				NameColumn = nameColumn;
				Columns.Add(nameColumn, typeof(string));
				Columns.Add("DocumentID", typeof(string));
			}

			private DataRow AddReference(string name, Document document)
			{
				// Reached only through the three typed methods below, each of which passes the key
				// of an existing item row and the document's ID.
				DataRow row = NewRow();
				row[NameColumn] = name;
				row["DocumentID"] = document.DocumentID;
				Rows.Add(row);
				return row;
			}

			public DataRow AddConditionRef(Condition condition, Document document)
			{
				// Nothing here checks which reference table this is; called on VariableRefs, it
				// stores the condition's name in the VariableName column, and the constraint then
				// needs a variable of that name.
				return AddReference(condition.Name, document);
			}

			public DataRow AddCondExprRef(CondExpr condExpr, Document document)
			{
				return AddReference(condExpr.Expression, document);
			}

			public DataRow AddVariableRef(Variable variable, Document document)
			{
				return AddReference(variable.Name, document);
			}
		}

		public class XRefFormatsDataTable : CacheDataTable
		{
			internal XRefFormatsDataTable() : base("XRefFormats")
			{
				// XRefFormats has no key and no relation, so nothing finds rows by key and
				// repeated keys are all kept; the row class reads these same column names.
				Columns.Add("Key", typeof(string));
				Columns.Add("Vaue", typeof(string));
				Columns.Add("AdapterType", typeof(string));
			}

			public XRefFormat AddXRefFormat(string key, string value, string adapterType)
			{
				XRefFormat row = (XRefFormat)NewRow();
				row.Key = key;
				row.Vaue = value;
				row.AdapterType = adapterType;
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType() { return typeof(XRefFormat); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new XRefFormat(builder); }
		}

		#endregion

		#region Rows

		public class Document : DataRow
		{
			internal Document(DataRowBuilder builder) : base(builder)
			{
			}

			public string DocumentID
			{
				// Casting DBNull to string throws InvalidCastException, so this works only when
				// the ID is set.
				get { return (string)this["DocumentID"]; }
			}

			public DateTime LastScanned
			{
				// Throws InvalidCastException when the column is null; test IsLastScannedNull
				// first.
				get { return (DateTime)this["LastScanned"]; }
				set { this["LastScanned"] = value; }
			}

			public bool IsLastScannedNull()
			{
				return IsNull("LastScanned");
			}
		}

		public class Condition : DataRow
		{
			internal Condition(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
			}

			public string Value
			{
				// A null value reads as an empty string, while Name has no such guard.
				get { return IsNull("Value") ? string.Empty : (string)this["Value"]; }
				set { this["Value"] = value; }
			}

			public DataRow[] GetReferences()
			{
				// Returns the ConditionRefs rows whose ConditionName equals this Name, one per
				// using document, through the relation stored on the owning table.
				return GetChildRows(((ConditionsDataTable)Table).Relation);
			}
		}

		public class CondExpr : DataRow
		{
			internal CondExpr(DataRowBuilder builder) : base(builder)
			{
			}

			public string Expression
			{
				get { return (string)this["Expression"]; }
			}

			public DataRow[] GetReferences()
			{
				// The same lookup through the expression relation, matching CondExprString against
				// Expression.
				return GetChildRows(((CondExprsDataTable)Table).Relation);
			}
		}

		public class Variable : DataRow
		{
			internal Variable(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
			}

			public string Value
			{
				get { return IsNull("Value") ? string.Empty : (string)this["Value"]; }
				set { this["Value"] = value; }
			}

			public DataRow[] GetReferences()
			{
				// The same lookup through the variable relation, matching VariableName against
				// Name.
				return GetChildRows(((VariablesDataTable)Table).Relation);
			}
		}

		public class XRefFormat : DataRow
		{
			internal XRefFormat(DataRowBuilder builder) : base(builder)
			{
			}

			public string Key
			{
				get { return (string)this["Key"]; }
				set { this["Key"] = value; }
			}

			public string Vaue
			{
				// As with Value on conditions and variables, a null reads as empty here; Key and
				// AdapterType throw InvalidCastException on null.
				get { return IsNull("Vaue") ? string.Empty : (string)this["Vaue"]; }
				set { this["Vaue"] = value; }
			}

			public string AdapterType
			{
				get { return (string)this["AdapterType"]; }
				set { this["AdapterType"] = value; }
			}
		}

		#endregion
	}
}

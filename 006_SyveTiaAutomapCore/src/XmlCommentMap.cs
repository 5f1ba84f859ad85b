using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Automap.Core
{
	/// <summary>
	/// Preserves the comments within an XML document during a read-modify-write cycle. The
	/// serializer writes a clean document, so the comments are captured onto a separate document and later
	/// restored onto the regenerated one: attributed to the element that follows them, identified by that
	/// element's identity where it has one rather than by its position.
	/// </summary>
	internal sealed class XmlCommentMap
	{
		/// <summary>The runs of comments, in document order - see <see cref="Capture"/>.</summary>
		private readonly List<Run> mRuns = new List<Run>();

		/// <summary>
		/// Records the comments of a document against its path, before that document is deserialized and so
		/// before the serializer - which writes a clean document - replaces it. Returns null when there are
		/// none.
		/// </summary>
		public static XmlCommentMap Capture(XPathNavigator document, string path, Identities identities)
		{
			// A document without comments gets no map, so callers can skip restoring when they get
			// null.
			if (document.SelectSingleNode("//comment()") == null)
			{
				return null;
			}

			XmlCommentMap map = new XmlCommentMap(identities);
			XPathNavigator root = document.Clone();
			Run run = null;

			// The top level: comments before the root element are restored before it.
			root.MoveToRoot();

			// Only the root's children are walked here; comments inside the root element are
			// gathered by CaptureChildren.
			if (root.MoveToFirstChild())
			{
				do
				{
					if (root.NodeType == XPathNodeType.Comment)
					{
						if (run == null)
						{
							run = new Run();
						}

						run.Comments.Add(NormalizeLineBreaks(root.Value));
					}
					else if (root.NodeType == XPathNodeType.Element)
					{
						if (run != null)
						{
							run.Before = new Step();
							run.Before.Element = root.LocalName;

							map.mRuns.Add(run);
							run = null;
						}

						// The root element starts with no parent steps and a new identity list.
						map.CaptureChildren(root, new Step[0], path, new IdentityList());
					}
				} while (root.MoveToNext());
			}

			// Comments after the root element are restored at the end of the document.
			if (run != null)
			{
				map.mRuns.Add(run);
			}

			// A document whose only comments were unrecorded still returns null, the same as one
			// with none.
			return (map.mRuns.Count > 0) ? map : null;
		}

		private XmlCommentMap(Identities identities)
		{
			mIdentities = identities;
		}

		/// <summary>
		/// Captures the comments of a document and removes them from it, against its path in the file system.
		/// Returns null when the document has no comments.
		/// </summary>
		public static XmlCommentMap Extract(XmlDocument document, string path, Identities identities)
		{
			// The comments are removed before the document is deserialized.
			XmlCommentMap map = Capture(document.CreateNavigator(), path, identities);

			// The comments are copied into a list first because removing a node while the live
			// XmlNodeList is being enumerated would change that list.
			List<XmlNode> comments = new List<XmlNode>();

			foreach (XmlNode comment in document.SelectNodes("//comment()"))
			{
				comments.Add(comment);
			}

			foreach (XmlNode comment in comments)
			{
				comment.ParentNode.RemoveChild(comment);
			}

			return map;
		}

		/// <summary>
		/// Walks an element's children, gathering the comments into runs - each run with the step naming what
		/// follows it - and descending into the element children to locate their own comments. list is the
		/// identity list shared by the identified elements under the nearest element that is not identified.
		/// </summary>
		private void CaptureChildren(XPathNavigator element, Step[] parent, string path, IdentityList list)
		{
			XPathNavigator root = element.Clone();
			Dictionary<string, int> counts = new Dictionary<string, int>(StringComparer.Ordinal);
			Run run = null;

			// An element that is not identified starts a new list for the identified elements beneath it.
			if (!mIdentities.IsIdentified(mIdentities.Canonical(element.LocalName)))
			{
				list = new IdentityList();
			}

			if (!root.MoveToFirstChild())
			{
				return;
			}

			do
			{
				if (root.NodeType == XPathNodeType.Comment)
				{
					if (run == null)
					{
						run = new Run();
						// The run keeps the array of steps that leads to this element; each child
						// gets its own copy, so the arrays are never changed after they are
						// shared.
						run.Parent = parent;
					}

					run.Comments.Add(NormalizeLineBreaks(root.Value));
				}
				else if (root.NodeType == XPathNodeType.Element)
				{
					// A step is made for every child element, even one with no comment before it,
					// because the counts give the place of each later sibling.
					Step step = CreateStep(root, path, counts, list);

					if (run != null)
					{
						run.Before = step;

						mRuns.Add(run);
						run = null;
					}

					// The chain is copied rather than extended in place, so runs already recorded
					// keep their own parent chain.
					Step[] child = new Step[parent.Length + 1];

					parent.CopyTo(child, 0);
					child[parent.Length] = step;

					CaptureChildren(root, child, path, list);
				}
			}
			while (root.MoveToNext());

			// A comment with nothing after it inside this element restores as a comment on the element.
			if (run != null)
			{
				mRuns.Add(run);
			}
		}

		/// <summary>
		/// Records one element's place: its identity, the path it names if it is a path-valued element, and how
		/// many times each identity has been seen already in its parent - which is how one that has moved is
		/// found again.
		/// </summary>
		private Step CreateStep(XPathNavigator element, string path, Dictionary<string, int> counts, IdentityList list)
		{
			Step step = new Step();

			step.Element = mIdentities.Canonical(element.LocalName);

			string attribute;

			if (!mIdentities.TryGetAttribute(step.Element, out attribute))
			{
				// An element without identity is found again only by its position among siblings
				// of the same name, counted from 0.
				step.Occurrence = Count(counts, PositionKey(step.Element));
				return step;
			}

			step.Identity = element.GetAttribute(attribute, string.Empty);
			step.Occurrence = Count(counts, IdentityKey(step.Element, step.Identity));
			step.List = list;

			// Counted in the shared list as well, so Relocate can tell whether this identity was
			// unique under the nearest element that is not identified.
			Count(list.Counts, IdentityKey(step.Element, step.Identity));

			if (mIdentities.IsPath(step.Element))
			{
				step.File = ResolvePath(step.Identity, path);
				// For example, two File elements naming "a.doc" and "./a.doc" from the same folder
				// resolve to one file, so the second gets FileOccurrence 1 but Occurrence 0.
				step.FileOccurrence = Count(counts, FileKey(step.Element, step.File));
				step.BothOccurrence = Count(counts, BothKey(step.Element, step.Identity, step.File));

				Count(list.Counts, FileKey(step.Element, step.File));
			}

			return step;
		}

		/// <summary>Returns the number of times key has been seen before this one, and counts this one.</summary>
		private static int Count(Dictionary<string, int> counts, string key)
		{
			// TryGetValue leaves seen at 0 for a new key, so the first occurrence is 0 and the
			// next is 1.
			int seen;

			counts.TryGetValue(key, out seen);
			counts[key] = seen + 1;

			return seen;
		}

		/// <summary>
		/// Normalizes the line breaks inside a comment to the current platform's.
		/// </summary>
		private static string NormalizeLineBreaks(string text)
		{
			// Line endings are first made "\n" throughout so that "\r\n" does not turn into two
			// breaks.
			return text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", Environment.NewLine);
		}

		private static string PositionKey(string element)
		{
			// The single-letter prefix keeps the four kinds of key apart, and the
			// control-character separator stops an element name or identity from running into the
			// next part.
			return "P" + KeySeparator + element;
		}

		private static string IdentityKey(string element, string identity)
		{
			return "I" + KeySeparator + element + KeySeparator + identity;
		}

		private static string FileKey(string element, string file)
		{
			return "F" + KeySeparator + element + KeySeparator + file;
		}

		private static string BothKey(string element, string identity, string file)
		{
			return "B" + KeySeparator + element + KeySeparator + identity + KeySeparator + file;
		}

		/// <summary>Applies the captured comments to a freshly serialized document.</summary>
		public void Apply(XmlDocument document, string path)
		{
			XmlElement root = document.DocumentElement;
			Rebuilt rebuilt = new Rebuilt(path);

			// Runs go in document order, so comments put before the same element keep their order.
			foreach (Run run in mRuns)
			{
				// A run whose element is no longer found is left out.
				XmlNode parent;
				XmlNode before = null;

				// A run with no parent chain is at the top level: before the root element, or at
				// the end of the document when Before is null.
				if (run.Parent == null)
				{
					parent = document;

					if (run.Before != null)
					{
						before = root;
					}
				}
				else
				{
					XmlElement container = Locate(rebuilt, root, run.Parent);

					if (container == null)
					{
						continue;
					}

					parent = container;

					if (run.Before != null)
					{
						// An element is first looked up where it was, and only then as one that
						// has moved elsewhere.
						before = Find(rebuilt, container, run.Before) ?? Relocate(rebuilt, container, run.Before);

						if (before == null)
						{
							continue;
						}

						// A relocated element can have a different parent, so the comments go into
						// the parent it has now.
						parent = before.ParentNode;
					}
				}

				// Inserting before the element itself keeps a comment that directly precedes an element at
				// that element's indent rather than one level deeper.
				foreach (string text in run.Comments)
				{
					// With before null, InsertBefore appends, so comments with nothing after them
					// go at the end of their container.
					parent.InsertBefore(document.CreateComment(text), before);
				}
			}
		}

		/// <summary>
		/// Restores the captured comments onto a regenerated document and returns the document's bytes,
		/// written with the writer that createWriter makes.
		/// </summary>
		/// <param name="createWriter">Creates the writer over the stream.</param>
		public byte[] Restore(byte[] generated, string path, Func<Stream, XmlWriter> createWriter)
		{
			XmlDocument document = new XmlDocument();

			using (MemoryStream stream = new MemoryStream(generated))
			{
				document.Load(stream);
			}

			Apply(document, path);

			using (MemoryStream stream = new MemoryStream())
			{
				// The caller makes the writer, so the restored document keeps the same writer
				// settings as the generated one.
				XmlWriter writer = createWriter(stream);

				document.Save(writer);
				writer.Flush();

				return stream.ToArray();
			}
		}

		/// <summary>
		/// Resolves the chain of elements a run is attributed to, step by step from the root, finding each
		/// step where it was or, failing that, where it has moved to.
		/// </summary>
		private XmlElement Locate(Rebuilt rebuilt, XmlElement root, Step[] steps)
		{
			XmlElement parent = root;

			foreach (Step step in steps)
			{
				// A step that is neither where it was nor found moved makes the whole chain fail,
				// and the run is left out.
				parent = Find(rebuilt, parent, step) ?? Relocate(rebuilt, parent, step);

				if (parent == null)
				{
					return null;
				}
			}

			return parent;
		}

		/// <summary>
		/// Finds the child an element was in its old parent - with its file the same and its identity the same
		/// as were recorded, falling back to same identity in a different file, or to position where there is
		/// no identity at all. The children of each parent are indexed once, as the parent is first asked for.
		/// </summary>
		private XmlElement Find(Rebuilt rebuilt, XmlElement parent, Step step)
		{
			Dictionary<string, List<XmlElement>> children;

			// The children of a parent are indexed once and reused by every later run under that
			// parent.
			if (!rebuilt.Children.TryGetValue(parent, out children))
			{
				children = new Dictionary<string, List<XmlElement>>(StringComparer.Ordinal);

				foreach (XmlNode node in parent.ChildNodes)
				{
					XmlElement element = node as XmlElement;

					if (element != null)
					{
						AddToIndex(rebuilt, children, element);
					}
				}

				rebuilt.Children[parent] = children;
			}

			// Indexing uses the element's name as written, while steps use the canonical name; an
			// element still written under an older name is found only if the two agree.
			if (!mIdentities.IsIdentified(step.Element))
			{
				return Pick(children, PositionKey(step.Element), step.Occurrence);
			}

			// Where two elements share an identity, the one that shares the file too is preferred.
			XmlElement found = null;

			if (step.File != null)
			{
				// The match on identity and file together comes first, then the file alone, then
				// the identity alone.
				found = Pick(children, BothKey(step.Element, step.Identity, step.File), step.BothOccurrence)
					?? Pick(children, FileKey(step.Element, step.File), step.FileOccurrence);
			}

			return found ?? Pick(children, IdentityKey(step.Element, step.Identity), step.Occurrence);
		}

		/// <summary>
		/// Finds an identified element that has moved away from the parent it was in, only when its identity -
		/// and its file, if any - was unique where it came from and exactly one element elsewhere under the
		/// nearest element that is not identified matches it.
		/// </summary>
		private XmlElement Relocate(Rebuilt rebuilt, XmlElement parent, Step step)
		{
			// A move is only searched for when the identity, and the file too for a path-valued
			// element, occurred exactly once where it was captured; otherwise the match could be
			// the wrong element.
			if (step.List == null
				|| !step.List.IsUnique(IdentityKey(step.Element, step.Identity))
				|| (step.File != null && !step.List.IsUnique(FileKey(step.Element, step.File))))
			{
				return null;
			}

			XmlElement root = parent;

			// The search climbs to the nearest element that is not identified, the same scope in
			// which the identity list was counted.
			while (mIdentities.IsIdentified(root.LocalName) && (root.ParentNode is XmlElement))
			{
				root = (XmlElement)root.ParentNode;
			}

			Dictionary<string, List<XmlElement>> descendants;

			if (!rebuilt.Descendants.TryGetValue(root, out descendants))
			{
				descendants = new Dictionary<string, List<XmlElement>>(StringComparer.Ordinal);

				foreach (XmlNode node in root.GetElementsByTagName("*"))
				{
					AddToIndex(rebuilt, descendants, (XmlElement)node);
				}

				rebuilt.Descendants[root] = descendants;
			}

			XmlElement match = null;

			// Matches found by identity and by file are pooled; the same element found by both
			// counts once, and two different ones give no match.
			foreach (string key in new string[] { IdentityKey(step.Element, step.Identity), (step.File != null) ? FileKey(step.Element, step.File) : null })
			{
				if (key == null)
				{
					continue;
				}

				List<XmlElement> indexed;

				if (!descendants.TryGetValue(key, out indexed))
				{
					continue;
				}

				foreach (XmlElement match2 in indexed)
				{
					// Elements still under the same parent are skipped, since Find has already
					// looked there.
					if (!ReferenceEquals(match2.ParentNode, parent) && !ReferenceEquals(match2, match))
					{
						if (match != null)
						{
							return null;
						}

						match = match2;
					}
				}
			}

			return match;
		}

		private void AddToIndex(Rebuilt rebuilt, Dictionary<string, List<XmlElement>> index, XmlElement element)
		{
			string attribute;

			if (!mIdentities.TryGetAttribute(element.LocalName, out attribute))
			{
				AddToIndex(index, PositionKey(element.LocalName), element);
				return;
			}

			string identity = element.GetAttribute(attribute);

			AddToIndex(index, IdentityKey(element.LocalName, identity), element);

			if (mIdentities.IsPath(element.LocalName))
			{
				string file;

				// Each element's path is resolved once, because the same element is indexed both
				// as a child and as a descendant.
				if (!rebuilt.Files.TryGetValue(element, out file))
				{
					file = ResolvePath(identity, rebuilt.Path);
					rebuilt.Files[element] = file;
				}

				AddToIndex(index, FileKey(element.LocalName, file), element);
				AddToIndex(index, BothKey(element.LocalName, identity, file), element);
			}
		}

		private static void AddToIndex(Dictionary<string, List<XmlElement>> index, string key, XmlElement element)
		{
			List<XmlElement> elements;

			if (!index.TryGetValue(key, out elements))
			{
				elements = new List<XmlElement>();
				index[key] = elements;
			}

			elements.Add(element);
		}

		private static XmlElement Pick(Dictionary<string, List<XmlElement>> index, string key, int occurrence)
		{
			List<XmlElement> elements;

			if (index.TryGetValue(key, out elements) && (occurrence < elements.Count))
			{
				return elements[occurrence];
			}

			return null;
		}

		/// <summary>
		/// Makes a path absolute against the file that contains it, so an absolute path and a relative one to
		/// the same file are compared as such. Case is folded, so paths differing only in case compare equal.
		/// </summary>
		private static string ResolvePath(string value, string path)
		{
			try
			{
				// Folding case makes paths that differ only in case compare equal.
				return FileUtil.GetAbsoluteFrom(value, path, FileAttributes.Normal).ToUpperInvariant();
			}
			catch (Exception)
			{
				// A path that cannot be resolved is compared as given.
				return value;
			}
		}

		/// <summary>Which elements are identified, and by which attribute - supplied by the owning element.</summary>
		internal sealed class Identities
		{
			/// <summary>Names an element's identity attribute.</summary>
			public Identities Name(string element, string attribute)
			{
				mAttributes[element] = attribute;
				return this;
			}

			/// <summary>
			/// Names a path-valued element, which is also matched by the file the value names.
			/// </summary>
			public Identities Path(string element, string attribute)
			{
				mAttributes[element] = attribute;
				mPaths.Add(element);
				return this;
			}

			/// <summary>
			/// Names an element written under an older name, so it is matched as the current one.
			/// </summary>
			public Identities Alias(string legacy, string current)
			{
				mAliases[legacy] = current;
				return this;
			}

			public bool TryGetAttribute(string element, out string attribute)
			{
				return mAttributes.TryGetValue(element, out attribute);
			}

			public bool IsIdentified(string element)
			{
				return mAttributes.ContainsKey(element);
			}

			public bool IsPath(string element)
			{
				return mPaths.Contains(element);
			}

			/// <summary>The current name of an element, following its alias if it has one.</summary>
			public string Canonical(string element)
			{
				string canonical;

				return mAliases.TryGetValue(element, out canonical) ? canonical : element;
			}

			private readonly Dictionary<string, string> mAttributes = new Dictionary<string, string>(StringComparer.Ordinal);
			private readonly HashSet<string> mPaths = new HashSet<string>(StringComparer.Ordinal);
			private readonly Dictionary<string, string> mAliases = new Dictionary<string, string>(StringComparer.Ordinal);
		}

		/// <summary>The identities within one list, and how many times each has been seen.</summary>
		private sealed class IdentityList
		{
			public bool IsUnique(string key)
			{
				int seen;

				// A key that was never counted is not unique.
				return Counts.TryGetValue(key, out seen) && (seen == 1);
			}

			public readonly Dictionary<string, int> Counts = new Dictionary<string, int>(StringComparer.Ordinal);
		}

		/// <summary>One element on the way to a run, with its place among the element's siblings.</summary>
		private sealed class Step
		{
			/// <summary>The canonical name, so an alias is found under what it is written as now.</summary>
			public string Element;
			public string Identity;

			/// <summary>The identity's path resolved, for a path-valued element; null otherwise.</summary>
			public string File;

			/// <summary>Occurrences of the identity in its parent, counted in document order.</summary>
			public int Occurrence;

			/// <summary>Occurrences of the path among path-valued elements in its parent.</summary>
			public int FileOccurrence;

			/// <summary>Occurrences of the element together with its identity and path, in its parent.</summary>
			public int BothOccurrence;

			/// <summary>The identity list this identified element was counted in; null for an element without identity.</summary>
			public IdentityList List;
		}

		/// <summary>A run of comments, and the element its first comment precedes. Before is null when the document has
		/// nothing after the comments but their close tag, in which case the comments are the owner's own.</summary>
		private sealed class Run
		{
			public Step[] Parent;
			public Step Before;
			public readonly List<string> Comments = new List<string>();
		}

		/// <summary>What restoration works out once per element rather than once per comment.</summary>
		private sealed class Rebuilt
		{
			public Rebuilt(string path)
			{
				Path = path;
			}

			public readonly string Path;

			/// <summary>Each element's element children, by the keys they are found under.</summary>
			public readonly Dictionary<XmlElement, Dictionary<string, List<XmlElement>>> Children = new Dictionary<XmlElement, Dictionary<string, List<XmlElement>>>();

			/// <summary>The elements under each element a move is searched from, by the keys a move would find them under.</summary>
			public readonly Dictionary<XmlElement, Dictionary<string, List<XmlElement>>> Descendants = new Dictionary<XmlElement, Dictionary<string, List<XmlElement>>>();

			/// <summary>What each path-valued element names.</summary>
			public readonly Dictionary<XmlElement, string> Files = new Dictionary<XmlElement, string>();
		}

		private const char KeySeparator = '\x1';

		private readonly Identities mIdentities;
	}
}

/*
 * Parses the text of one markup tag, such as a match of ResponseReader's tag pattern, into a node
 * type, a tag name and an attribute map. The constructor does all the parsing at once, so the
 * properties only read results. Start, empty and end tags get a name and attributes, while
 * comments, CDATA, DOCTYPE and processing instructions keep a null tag and no attributes.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Deploy.MediaWiki.Client {	
	internal class HTMLNode {
		private string mTag;
		private string mOriginalTagString;
		private Dictionary<string, string> mAttributes = new Dictionary<string,string>();
		private HTMLNodeType mNodeType;
		
		public HTMLNode(string tagString) {
			mOriginalTagString = tagString;
			ParseNode(mOriginalTagString);
		}

		public Dictionary<string, string> Attributes {
			get { return mAttributes; }
		}	

		public string Tag {
			get { return mTag; }
		}
		
		public string OriginalTagString {
			get { return mOriginalTagString; }
		}
		
		public HTMLNodeType NodeType {
			get { return mNodeType; }
		}

		private void ParseNode(string tagString) {
			// Line breaks become spaces so that a tag split over lines still splits into name and
			// attributes on spaces.
			string buffer = tagString.Replace("\r", " ").Replace("\n", " ");
			mNodeType = GetNodeType(buffer);
			if (mNodeType == HTMLNodeType.Start || mNodeType == HTMLNodeType.Empty || mNodeType == HTMLNodeType.End) {
				// Only the tag's own slashes go: the "/" of "</" and of "/>". Slashes inside
				// attribute values, such as paths in URLs, stay.
				string[] tagParts = buffer.Replace("<", string.Empty).
					Replace(">", string.Empty).Trim('/').Split(' ');
				for(int i = 0; i < tagParts.Length; i++) {
					string part = tagParts[i];
					if (part.Length > 0) {
						if (i == 0) {
							mTag = part;
						} else {
							string[] attributeParts = part.Split('=');
							// A bare attribute maps to its own name, so readonly gives
							// readonly=readonly, the same as the quoted form.
							if (attributeParts.Length == 1) {
								mAttributes[part] = part;
							} else {
								string val;
								if (attributeParts.Length == 2) {
									val = attributeParts[1].Replace("\"", string.Empty);
									mAttributes[attributeParts[0]] = val;
								} else {
									string valPrefix = string.Format("{0}=", attributeParts[0]);
									// This keeps everything after the first "=". For example,
									// a="x=y" gives x=y, because the start index is the prefix
									// length.
									val = part.Replace("\"", string.Empty).Substring(valPrefix.Length);
									mAttributes[attributeParts[0]] = val;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The order matters: the "&lt;!" and "&lt;?" prefixes are tested before the "/&gt;"
		/// ending, and anything left, including a tag without "/&gt;", counts as a start tag.
		/// </summary>
		private HTMLNodeType GetNodeType(string tagString) {
			if (tagString.StartsWith("</")) {
				return HTMLNodeType.End;
			} else if (tagString.StartsWith("<![CDATA")) {
				return HTMLNodeType.CDATA;
			} else if (tagString.StartsWith("<!--")) {
				return HTMLNodeType.Comment;
			} else if (tagString.StartsWith("<!DOCTYPE")) {
				return HTMLNodeType.DOCTYPE;
			} else if (tagString.StartsWith("<?")) {
				return HTMLNodeType.ProcessingInstruction;
			} else if (tagString.EndsWith("/>")) {
				return HTMLNodeType.Empty;
			} else {
				return HTMLNodeType.Start;
			}
		}
	}
}

/*
 * Scans an HTML reply for tags with a regular expression and parses each through HTMLNode, keeping
 * state between tags: whether it is inside the form whose id was given, and inside a textarea
 * there. From the tags it records the page title, the edit token, whether that textarea is
 * read-only, and any upload error message.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SyveTia.Deploy.MediaWiki.Client {
	internal class ResponseReader {
		private static Regex TAG_PATTERN = new Regex("<[^>]*>", RegexOptions.Compiled | RegexOptions.Multiline);
		private static Regex TITLE_PATTERN = new Regex("<title>(.*)</title>");
		private static Regex UPLOAD_ERROR_PATTERN = new Regex("<h2>Upload error</h2>");
		private static Regex UPLOAD_ERROR_MESSAGE = new Regex("<span class=.error.>(.*)</span>");
		
		private string mFormName;
		private string mTitle;
		private bool mReadOnly;
		private bool mInForm = false;
		private bool mInText = false;
		private string mEditToken;
		private bool mUploadError = false;
		private string mUploadErrorMessage = string.Empty;

		public ResponseReader(string formName) {
			mFormName = formName;
		}

		public bool ReadOnly { get { return mReadOnly; } }
		public string Title { get { return mTitle; } }
		public string EditToken { get { return mEditToken; } }
		public string UploadErrorMessage { get { return mUploadErrorMessage; } }

		public void Read(StreamReader reader) {
			// The using block disposes the caller's reader, so a response stream can be read only
			// once.
			using (reader) {
				string wholeBuffer = reader.ReadToEnd();
				
				// Tags are matched on a copy without line breaks, while the handlers search the
				// original text, where the title and error patterns match only within one line.
				string buffer = wholeBuffer.Replace("\r", string.Empty).Replace("\n", string.Empty);
	
				for(Match match = TAG_PATTERN.Match(buffer); match.Success; match = match.NextMatch()) {
					HTMLNode node = new HTMLNode(match.Value);
					switch (node.NodeType) {
						case HTMLNodeType.Start: {
							HandleStartTag(node, wholeBuffer);
							break;
						}
						case HTMLNodeType.End: {
							HandleEndTag(node);
							break;
						}
						case HTMLNodeType.Empty: {
							HandleEmptyTag(node);
							break;
						}
					}
				}	
			}
		}

		private void HandleEndTag(HTMLNode node) {
			switch(node.Tag) {
				case "form": {
					if (mInForm)
						mInForm = false;
					break;
				}
				case "textarea": {
					if (mInText)
						mInText = false;
					break;
				}
			}
		}

		private void HandleStartTag(HTMLNode node, string content) {
			switch(node.Tag) {
				case "title": {
					// Searches the whole page, not the tag's position, so the first line holding a
					// title element sets the title.
					if (TITLE_PATTERN.Match(content).Success) {
						Match titleMatch = TITLE_PATTERN.Match(content);
						mTitle = titleMatch.Groups[1].Value;
					}
					break;
				}
				case "form": {
					if (node.Attributes.ContainsKey("id") && node.Attributes["id"] == mFormName)
						mInForm = true;
					break;
				}
				case "textarea": {
					// A textarea counts only inside the named form; the last such textarea decides
					// ReadOnly.
					if (mInForm) {
						mInText = true;
						mReadOnly = (node.Attributes.ContainsKey("readonly") &&
							node.Attributes["readonly"] == "readonly");
					}
					break;
				}
				case "input": {	
					// The token is read from any input named wpEditToken, in or out of the form; a
					// later one overwrites an earlier.
					if (node.Attributes.ContainsKey("name") && node.Attributes["name"] == "wpEditToken")
						mEditToken = node.Attributes["value"];
					break;
				}
				case "h2": {
					if (!mUploadError && UPLOAD_ERROR_PATTERN.Match(content).Success) {
						mUploadError = true;
						if (UPLOAD_ERROR_MESSAGE.Match(content).Success) {
							mUploadErrorMessage = UPLOAD_ERROR_MESSAGE.Match(content).Groups[1].Value;
						}
					}
					break;
				}
			}
		}
		
		private void HandleEmptyTag(HTMLNode node) {
			switch(node.Tag) {
				case "input": {
					if (node.Attributes.ContainsKey("name") && node.Attributes["name"] == "wpEditToken") {
						mEditToken = node.Attributes["value"];
					}
					break;
				}
			}
		}
	}
}

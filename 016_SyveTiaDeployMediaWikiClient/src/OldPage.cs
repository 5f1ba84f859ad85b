/*
 * Saves a page through the HTML edit form instead of the write API: it posts the form fields
 * through Site.RawIndex with the submit action, then reads the returned page to see whether the
 * edit form came back read-only.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SyveTia.Deploy.MediaWiki.Client
{
	class OldPage
	{
		static internal void Save(Page page, string text, string summary, Dictionary<string, string> kwargs) {
			MediaWikiResponse response;
			Dictionary<string, string> data = new Dictionary<string, string>();

			data["wpTextbox1"] = text;
			data["wpSummary"] = summary;
			data["wpSave"] = "Save page";
			// An existing page gets its token from the API; a new one has it scraped from the edit
			// form.
			if (page.Exists)
				data["wpEditToken"] = page.GetToken("edit");
			else
				data["wpEditToken"] = GetEditToken(page);

			data["wpEdittime"] = page.EditTime.ToString("yyyyMMddHHmmss");

			data["wpStarttime"] = DateTime.Now.ToString("yyyyMMddHHmmss");

			if (kwargs.ContainsKey("minor") && kwargs["minor"] == "true")
				data["wpMinoredit"] = "1";

			data["title"] = page.Name;
			response = page.Site.RawIndex("submit", data);
			ResponseReader reader = new ResponseReader("editform");
			reader.Read((StreamReader)response.Document);

			// A read-only textarea in the returned edit form is taken as a refused save.
			if (reader.ReadOnly) {
				throw new Exception();
			}
		}
		static private string GetEditToken(Page page) {
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["title"] = page.Name;
			data["action"] = "edit";

			MediaWikiResponse response = page.Site.RawIndex("submit", data);
			ResponseReader reader = new ResponseReader(string.Empty);
			reader.Read((StreamReader)response.Document);
			
			return reader.EditToken;
		}
	}
}

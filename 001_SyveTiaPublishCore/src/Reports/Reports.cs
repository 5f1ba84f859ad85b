/*
 * Declares the read-only key-value link data passed to IProtocolHandler.Navigate, and a Severity
 * scale where Error is 100.
 */
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Reports
{
	public interface ILinkDataCollection : ILinkDataEnumerator, IEnumerable<KeyValuePair<string, string>>
	{
		string this[string key] { get; }

		int Count { get; }

		bool ContainsKey(string key);
	}

	public enum Severity
	{
		Message = 0,
		Warning = 1,
		Error = 100
	}
}

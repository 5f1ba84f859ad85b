/*
 * Holds match-to-replacement pairs in which the first value added for a match wins. Apply lazily
 * compiles them into a MultiSearchReplaceStrings and runs it over input text, sending the results
 * to an IApplyStrategy. Add and Merge discard the compiled form, so the next Apply rebuilds it.
 */
using System.Collections.Generic;

using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.TransmuterWriters
{
  /// <summary>
  /// maps match strings to replacement strings for transmuter file generation
  /// </summary>
  public class StringMap
  {
    public StringMap()
    {
      mMap = new Dictionary<string, string>();
      mSearchReplace = null;
    }

    public int Count
    {
      get
      { return mMap.Count; }
    }

    public void Clear()
    {
      mMap.Clear();
    }

    public void Add(string match, string replacement)
    {
      // A repeated match is ignored and the earlier replacement stays; Merge relies on this to
      // keep this map's own entries over the merged ones.
      if (!mMap.ContainsKey(match))
      {
        mMap[match] = replacement;
      }
      mSearchReplace = null;
    }

    public void Merge(StringMap stringMap)
    {
      foreach (KeyValuePair<string, string> replacement in stringMap.mMap)
      {
        Add(replacement.Key, replacement.Value);
      }
      mSearchReplace = null;
    }

    /// <summary>
    /// strategy pattern to apply a map differently
    /// </summary>
    public interface IApplyStrategy : SyveTia.Common.Util.MultiSearchReplaceStrings.IReplaceStrategy
    {
      void Reset();
    }

    public void Apply(IApplyStrategy applyStrategy, string input)
    {
      // Rebuilt only after Add or Merge has invalidated it; later calls reuse it.
      if (mSearchReplace == null)
      {
        mSearchReplace = new MultiSearchReplaceStrings();

        foreach (KeyValuePair<string, string> replacement in mMap)
        {
          SearchReplaceStringsEntry newEntry = new SearchReplaceStringsEntry(replacement.Key.ToString(), replacement.Value);
          mSearchReplace.Add(newEntry);
        }
      }

      mSearchReplace.ReplaceAll(applyStrategy, input);
    }

    private Dictionary<string, string> mMap;
    private MultiSearchReplaceStrings  mSearchReplace;
  }
}

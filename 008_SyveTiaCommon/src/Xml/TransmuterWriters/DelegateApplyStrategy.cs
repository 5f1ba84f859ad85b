using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.TransmuterWriters
{
  /// <summary>
  /// allows a delegate to act as the apply strategy (where root is not a problem)
  /// </summary>
  public class DelegateApplyStrategy : StringMap.IApplyStrategy, MultiSearchReplaceStrings.IReplaceStrategy
  {
    /// <summary>
    /// Passthrough receives text that no entry matched, and Replace receives each replacement. Both
    /// handlers are called without a null check.
    /// </summary>
    public DelegateApplyStrategy(OnCallback passthroughHandler, OnCallback replaceHandler)
    {
      mPassthroughHandler = passthroughHandler;
      mReplaceHandler = replaceHandler;
    }

    public delegate void OnCallback(string text);

    private OnCallback mPassthroughHandler;
    private OnCallback mReplaceHandler;

    /// <summary>
    /// Holds no state, so there is nothing to reset.
    /// </summary>
    public void Reset()
    { }

    public void Passthrough(string passthrough)
    {
      mPassthroughHandler(passthrough);
    }

    public void Replace(string replacement)
    {
      mReplaceHandler(replacement);
    }
  }
}

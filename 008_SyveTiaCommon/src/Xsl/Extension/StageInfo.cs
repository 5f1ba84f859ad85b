/*
 * Holds a string key/value map describing the current stage, compared by contents so Progress can
 * tell whether a stage changed. The copy constructor takes a snapshot of another instance's
 * entries. Get returns an empty string for missing keys. GetLogMessage lists the entries sorted by
 * key. Set, Get and GetLogMessage take a per-instance lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using SyveTia.Common.Logging;

namespace SyveTia.Common.Xsl.Extension
{
  public class StageInfo
  {
    private Dictionary<string, string> mStageInfo;

    public StageInfo()
    {
      mStageInfo = new Dictionary<string, string>();
    }

    public StageInfo(StageInfo param_stage_info)
    {
      mStageInfo = new Dictionary<string, string>();

      foreach (var info in param_stage_info.mStageInfo)
      {
        mStageInfo[info.Key] = info.Value;
      }
    }

    public int Count
    {
      get { return mStageInfo.Count; }
    }

    public override int GetHashCode()
    {
      return mStageInfo.GetHashCode();
    }


    /// <summary>
    /// Object.Equals gives true for two nulls and false when only one is null, and otherwise calls
    /// Equals.
    /// </summary>
    public static bool operator ==(StageInfo param_alpha, StageInfo param_beta)
    {
      return Object.Equals(param_alpha, param_beta);
    }

    public static bool operator !=(StageInfo param_alpha, StageInfo param_beta)
    {
      return !Object.Equals(param_alpha, param_beta);
    }

    /// <summary>
    /// With equal counts, finding every key of the other map here with an equal value means both
    /// maps hold the same keys and values.
    /// </summary>
    public override bool Equals(Object param_object)
    {
      bool result = false;

      if (param_object != null && param_object is StageInfo)
      {
        StageInfo param_stage_info = param_object as StageInfo;

        if (param_stage_info.mStageInfo.Count == mStageInfo.Count)
        {
          result = true;

          foreach (var param_info in param_stage_info.mStageInfo)
          {
            if (mStageInfo.ContainsKey(param_info.Key))
            {
              // String values are compared by content through the string inequality operator.
              if (mStageInfo[param_info.Key] != param_info.Value)
              {
                result = false;
                break;
              }
            }
            else
            {
              result = false;
              break;
            }
          }
        }
      }

      return result;
    }

    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-StageInfo";

    private readonly object mSyncRoot = new object();

    public void Set(string param_key, string param_value)
    {
      lock (mSyncRoot)
      {
        mStageInfo[param_key] = param_value;
      }
    }

    public string Get(string param_key)
    {
      lock (mSyncRoot)
      {
        string result = String.Empty;

        if (mStageInfo.ContainsKey(param_key))
        {
          result = mStageInfo[param_key];
        }

        return result;
      }
    }

    /// <summary>
    /// Example: entries b="2" and a="1" with modifier "Current" give: Current StageInfo state: a =
    /// "1", b = "2".
    /// </summary>
    public string GetLogMessage(string modifier = null)
    {
      var stageInfoMessageBuilder = new StringBuilder();
      var msgSuffix = string.IsNullOrWhiteSpace(modifier) ? "Current StageInfo state:" : modifier + " StageInfo state: ";
      stageInfoMessageBuilder.Append(msgSuffix);
      List<string> entries;

      // Entries are copied under the lock so formatting runs outside it.
      lock (mSyncRoot)
      {
        entries = mStageInfo
        .OrderBy(entry => entry.Key)
        .Select(kvp => kvp.Key + " = \"" + kvp.Value + "\"")
        .ToList();
      }

      if (entries.Count > 0)
      {
        stageInfoMessageBuilder.Append((String.Join(", ", entries)));
      }

      return stageInfoMessageBuilder.ToString();
    }
  }
}

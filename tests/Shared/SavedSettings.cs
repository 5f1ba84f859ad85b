using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace SyveTia.Automap.Tests
{
  /// <summary>
  /// Files outside the test run's folder as they were when this was made: Dispose writes back the
  /// bytes of each file that was there and deletes each one that was not.
  /// </summary>
  internal sealed class SavedFiles : IDisposable
  {
    readonly Dictionary<string, byte[]> mSaved = new Dictionary<string, byte[]>();

    public SavedFiles(params string[] paths)
    {
      foreach (string path in paths)
        mSaved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    public void Dispose()
    {
      foreach (KeyValuePair<string, byte[]> saved in mSaved)
      {
        if (saved.Value != null)
          File.WriteAllBytes(saved.Key, saved.Value);
        else if (File.Exists(saved.Key))
          File.Delete(saved.Key);
      }
    }
  }

  /// <summary>
  /// A key of the user's registry taken out of the way, so that a test starts without it: Dispose
  /// puts its values back, or, when it was not there, removes it and the keys above it that were
  /// made with it (while nothing else is in them).
  /// </summary>
  internal sealed class SavedRegistryKey : IDisposable
  {
    readonly string mName;
    readonly List<string> mMissing = new List<string>();
    readonly Dictionary<string, object> mValues;
    readonly Dictionary<string, RegistryValueKind> mKinds = new Dictionary<string, RegistryValueKind>();

    public SavedRegistryKey(string name)
    {
      mName = name;
      string path = null;
      foreach (string part in name.Split('\\'))
      {
        string parent = path;
        path = parent == null ? part : parent + "\\" + part;
        if (mMissing.Count > 0 || !HasSubKey(parent, part))
          mMissing.Insert(0, path);
      }
      if (mMissing.Count == 0)
      {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(name))
        {
          mValues = new Dictionary<string, object>();
          foreach (string value in key.GetValueNames())
          {
            mValues[value] = key.GetValue(value);
            mKinds[value] = key.GetValueKind(value);
          }
        }
      }
      Registry.CurrentUser.DeleteSubKeyTree(name, false);
    }

    public void Dispose()
    {
      Registry.CurrentUser.DeleteSubKeyTree(mName, false);
      if (mValues != null)
      {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(mName))
        {
          foreach (KeyValuePair<string, object> value in mValues)
            key.SetValue(value.Key, value.Value, mKinds[value.Key]);
          key.Flush();
        }
        return;
      }
      foreach (string path in mMissing)
      {
        if (path == mName)
          continue;
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
        {
          if (key != null && (key.SubKeyCount > 0 || key.ValueCount > 0))
            return;
        }
        Registry.CurrentUser.DeleteSubKey(path, false);
      }
    }

    /// <summary>
    /// Asked of the key above, since Mono makes a top-level key that is only opened.
    /// </summary>
    static bool HasSubKey(string path, string name)
    {
      using (RegistryKey key = path == null ? null : Registry.CurrentUser.OpenSubKey(path))
        return (key ?? Registry.CurrentUser).GetSubKeyNames().Contains(name, StringComparer.OrdinalIgnoreCase);
    }
  }
}

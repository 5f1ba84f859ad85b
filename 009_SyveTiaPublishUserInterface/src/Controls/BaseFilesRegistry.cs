/*
 * Builds in-memory, case-insensitive indexes of directory trees so that a relative path can be
 * looked up across several base directories. HierarchyRegistry scans one directory recursively
 * when it is built or updated, storing every file and folder under its relative path, with the
 * root under the empty string. BaseFilesRegistry asks the resolver where a probe file could
 * resolve and builds one registry for each matching location that follows the override directory.
 * Lookups walk these registries in resolver order, so earlier directories shadow later ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.UserInterface.Controls 
{
  internal class HierarchyEntry
  {
    // Data members
    // -------------------------------------------------------------------------

    private FileSystemInfo    mFSInfo     = null;
    private bool              mIsDirectory;
    /// <summary>
    /// Keyed by the full relative path from the registry root, not by the bare name, matching the
    /// keys in the registry's flat map.
    /// </summary>
    private Dictionary<string, HierarchyEntry> mChildren;
    
    // Constructors / destructors
    // -------------------------------------------------------------------------
    public HierarchyEntry(FileSystemInfo fsInfo) 
    {
      mFSInfo      = fsInfo;
      mIsDirectory = (mFSInfo is DirectoryInfo);
      mChildren    = new Dictionary<string, HierarchyEntry>(System.StringComparer.OrdinalIgnoreCase);
    }
    
    // Public properties
    // -------------------------------------------------------------------------
    
    public FileSystemInfo FSInfo       { get { return mFSInfo; }           }
    public bool           IsDirectory  { get { return mIsDirectory; }      }
    public bool           IsFile       { get { return !mIsDirectory; }     }
    public Dictionary<string, HierarchyEntry> Children { get { return mChildren; } }
  } /* End of class HierarchyEntry */
  
  internal class HierarchyRegistry
  {
    // Data members
    // -------------------------------------------------------------------------

    private string mDirectoryPath;
    /// <summary>
    /// Flat map of every scanned entry. The root sits under the empty string, and keys such as
    /// "css\a.css" are built with Path.Combine. They compare case-insensitively, so "CSS\A.css"
    /// finds the same entry.
    /// </summary>
    private Dictionary<string, HierarchyEntry> mHierarchy;

    // Constructors / destructors
    // -------------------------------------------------------------------------
    
    public HierarchyRegistry(string directoryPath) 
    {
      mDirectoryPath     = directoryPath;
      mHierarchy         = new Dictionary<string, HierarchyEntry>(System.StringComparer.OrdinalIgnoreCase);
      
      // Scans at once. If the directory does not exist, the map stays empty and every Find,
      // including Find(""), returns null.
      Update();
    }
    // Public properties
    // -------------------------------------------------------------------------
    public string DirectoryPath { get { return mDirectoryPath; } }
    
    // Private methods
    private void ScanDirectory(HierarchyEntry paramHierarchyEntry,
        string paramPathPrefix)
    {
      if (paramHierarchyEntry.FSInfo is DirectoryInfo) 
      {
        DirectoryInfo dir = (DirectoryInfo) paramHierarchyEntry.FSInfo;
        foreach (FileSystemInfo fsInfo in dir.GetFileSystemInfos()) 
        {
          // With the prefix "" and the name "css" this gives "css". A file inside it then gets
          // "css\a.css" with the Windows separator.
          string combinedRelativePath = Path.Combine(paramPathPrefix, fsInfo.Name);
          HierarchyEntry newHierarchyEntry = new HierarchyEntry(fsInfo);
          // The same object goes into the flat map and into its parent's Children, so Find and
          // AllChildren see identical entries.
          mHierarchy[combinedRelativePath] = newHierarchyEntry;
          paramHierarchyEntry.Children[combinedRelativePath] = newHierarchyEntry;
          if (fsInfo is DirectoryInfo) 
          {
            // Recursion passes the child's path as the prefix, so keys accumulate the full path at
            // every depth.
            ScanDirectory(newHierarchyEntry, combinedRelativePath);
          }
        }
      }
    }
    
    // Public methods
    public void Update()
    {
      // Clearing first lets entries for deleted files disappear. If the directory is gone, the
      // registry ends up empty.
      mHierarchy.Clear();
      DirectoryInfo directoryBaseline = new DirectoryInfo(mDirectoryPath);
      if (directoryBaseline.Exists) 
      {
        HierarchyEntry hierarchyEntry = new HierarchyEntry(directoryBaseline);
        mHierarchy[string.Empty] = hierarchyEntry;
        ScanDirectory(hierarchyEntry, string.Empty);
      }
    }
    
    public HierarchyEntry Find(string paramRelativePath) 
    {
      HierarchyEntry value = null;
      
      if (mHierarchy.ContainsKey(paramRelativePath))
      {
        value = mHierarchy[paramRelativePath];
      }
      
      return value;
    }
    
  } /* End of class HierarchyRegistry */

  internal class BaseFilesRegistry
  {
    // Data members
    // -------------------------------------------------------------------------

    private Uri mOverrideDirectoryUri;
    private MappingUrlResolver mResolver;
    private List<HierarchyRegistry> mHierarchyRegistries;

    // Constructors / destructors
    // -------------------------------------------------------------------------
    
    public BaseFilesRegistry(Uri paramOverrideDirectoryUri, MappingUrlResolver paramResolver)
    {
      mOverrideDirectoryUri = paramOverrideDirectoryUri;
      mResolver = paramResolver;
      mHierarchyRegistries = new List<HierarchyRegistry>();
      UpdateHierarchyRegistries();
    }
    
    private void UpdateHierarchyRegistries()
    {
      mHierarchyRegistries.Clear();
      // The cast throws InvalidCastException when the resolver is not an ExtendedUrlResolver.
      List<Uri> dirs = ((ExtendedUrlResolver)mResolver).PossibleResolvedUris("wwformat:dummy.component");
      bool overrideFound = false;
      foreach (Uri dirStr in dirs) {
        // URIs up to and including the first one under the override directory are skipped. If none
        // lies under it, no registry is created at all.
        if (!overrideFound) {
          if (dirStr.LocalPath.StartsWith(mOverrideDirectoryUri.LocalPath, System.StringComparison.OrdinalIgnoreCase)) {
            overrideFound = true;
          }
        }
        else {
          // Only candidates ending in the probe file name count. Their containing directory
          // becomes a registry.
          if (string.Compare(Path.GetFileName(dirStr.LocalPath),
            "dummy.component", System.StringComparison.OrdinalIgnoreCase) == 0) {
          
              HierarchyRegistry hierarchyRegistry = new HierarchyRegistry(FileUtil.GetDirectoryName(dirStr.LocalPath));
              mHierarchyRegistries.Add(hierarchyRegistry);
          }
        }
      }
    }
    
    // Public methods
    public HierarchyEntry Find(string paramRelativePath) 
    {
      HierarchyEntry value = null;
      
      foreach (HierarchyRegistry hierarchyRegistry in mHierarchyRegistries)
      {
        HierarchyEntry entry = hierarchyRegistry.Find(paramRelativePath);
        if (entry != null)
        {
          value = entry;
          // The first registry that holds the path wins, following the resolver's order.
          break;
        }
      }
      return value;
    }

    public List<HierarchyEntry> AllChildren(string paramRelativePath) 
    {
      List<HierarchyEntry> value = new List<HierarchyEntry>();
      Dictionary<string, HierarchyEntry> allChildMap = new Dictionary<string, HierarchyEntry>(System.StringComparer.OrdinalIgnoreCase);
      
      foreach (HierarchyRegistry hierarchyRegistry in mHierarchyRegistries)
      {
        HierarchyEntry entry = hierarchyRegistry.Find(paramRelativePath);
        if (entry != null)
        {
          foreach (KeyValuePair<string, HierarchyEntry> pair in entry.Children) 
          {
            // Keys are full relative paths, so a child present in two directories is listed once,
            // as the entry from the earlier registry. The result lists the first registry's
            // children first, followed by new ones from later registries.
            if (!allChildMap.ContainsKey(pair.Key)) 
            {
              allChildMap[pair.Key] = pair.Value;
              value.Add(pair.Value);
            }
          }
        }
      }
      return value;
    }
  } /* End of class BaseFilesRegistry */ 
}

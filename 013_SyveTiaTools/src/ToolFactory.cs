/*
 * Finds tool adapter classes by reflection, first in this assembly and then in each .dll of the
 * adapter directory, and keeps a registry of them. The registry maps tool names to adapter info,
 * maps file extensions to tool names, and holds the filter string for Open/Save dialogs.
 * LoadAdapters has to run first, because it fills the registry and stores the application object
 * that Create and CreateCapabilities use later. RegisterTool updates the name map, the extension
 * map and the filter list together, then rebuilds the filter string. Create makes a new instance
 * of a registered adapter type, and CreateCapabilities goes through every registered tool to write
 * a plain-text capability file for the licensed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Windows;
using SyveTia.License;

namespace SyveTia.Tools
{
  public class ToolFactory : IEnumerable<ToolAdapterInfo>
  {
    #region Data

    public static readonly string AdaptersDirectoryName = "Adapters";
    public static readonly string AdaptersDirectoryPath = AppConfig.GetProgramRelativeFullPath("AdaptersDirectoryPath", Path.Combine("..", AdaptersDirectoryName));
    /// <summary>
    /// Static initializers run in text order, so AdaptersDirectoryPath is already set when
    /// InitAdapterDllDirectoryPath may return it.
    /// </summary>
    public static readonly string AdapterDllDirectoryPath = InitAdapterDllDirectoryPath();

    // Associates tool names with corresponding tool info
    private Dictionary<string, ToolAdapterInfo> mTools;
    // Maps file extensions to a list of applicable tool names 
    private Dictionary<string, StringCollection> mFileMappings;
    private ISyveTiaApplication mApplication;
    // Used to filter file types in Open/Save dialogs
    private StringBuilder mFilterString;
    private StringCollection mFilterList;

    #endregion //Data

    #region Properties

    public static ToolFactory Instance
    {
      get
      {
        return Singleton<ToolFactory>.Instance;
      }
    }

    public string FilterString
    {
      get { return mFilterString.ToString(); }
    }

    public int Count
    {
      get 
      {
        return mTools.Count;
      }
    }
    
    #endregion //Properties
  
    #region Constructor

    public ToolFactory()
    {
      mTools = new Dictionary<string, ToolAdapterInfo>();
      mFilterString = new StringBuilder();
      mFilterList = new StringCollection();
      // Extension keys ignore case, so ".TXT" and ".txt" share one tool list, while tool names in
      // mTools are compared with case.
      mFileMappings = new Dictionary<string, StringCollection>(StringComparer.OrdinalIgnoreCase);
    }    

    #endregion //Constructor

    #region Auxiliary functions

    /// <summary>
    /// Returns null when the type is not an IToolAdapter, reports an empty name, or has no
    /// extension attribute; the temporary instance is disposed in every case.
    /// </summary>
    private ToolAdapterInfo GetAdapterInfo(Type adapterType)
    {
      ToolAdapterInfo adapterInfo = null;

      using( IToolAdapter adapter = Activator.CreateInstance(adapterType) as IToolAdapter )
      {                
        if ( adapter == null )
          // bail out, not much point going on from here
          return null;
        
        int pluginVersion = 0;
        int pluginID = 0;
        string productName = String.Empty;
        string name = adapter.Name;

        if ( String.IsNullOrEmpty(name) )
          return null;
                    
        // Tools that do not implement ISyveTiaLicensedProduct keep product name empty, and plugin
        // ID and version zero.
        if (adapter is ISyveTiaLicensedProduct)
        {
          ISyveTiaLicensedProduct licProduct = adapter as ISyveTiaLicensedProduct;         
          productName = licProduct.ProductName;
          pluginID = licProduct.PluginID;
          pluginVersion = licProduct.PluginVersion;
        }

        ToolAdapterExtensionAttributeCollection extAttribs = new ToolAdapterExtensionAttributeCollection();
        // Passing false means attributes declared only on a base class are not seen.
        ToolAdapterExtensionAttribute[] attribs = (ToolAdapterExtensionAttribute[])adapterType.GetCustomAttributes(typeof(ToolAdapterExtensionAttribute), false );
        if ( attribs.Length == 0 )
          // the tool does not export any file extensions, so why are we adapting it?
          return null;

        extAttribs.AddRange(attribs);

        XRefOptionsAttribute[] xrefAttribs = (XRefOptionsAttribute[])adapterType.GetCustomAttributes(typeof(XRefOptionsAttribute), false);
        // A type without the attribute gets options built with both flags false.
        XRefOptionsAttribute optionsAttribute = xrefAttribs.Length != 0 ? xrefAttribs[0] : new XRefOptionsAttribute(false, false);
        
        adapterInfo = new ToolAdapterInfo(name, productName, pluginID, pluginVersion, adapterType, optionsAttribute, extAttribs);
      }

      return adapterInfo;
    }

    public ToolAdapterInfo GetAdapterInfo(string toolName)
    {
      // Throws KeyNotFoundException for an unknown name, so callers may need ContainsTool first.
      return mTools[toolName];
    }

    public ToolAdapterInfo GetAdapterInfo(int pluginID)
    {
      ToolAdapterInfo adapterInfo = null;

      // Linear scan that returns the first match in dictionary order, or null if there is none.
      // Tools without licensing have PluginID zero, so a search for zero can match any of them.
      IDictionaryEnumerator enumerator = (IDictionaryEnumerator)mTools.GetEnumerator();
      while( enumerator.MoveNext() )
      {        
        ToolAdapterInfo info = enumerator.Value as ToolAdapterInfo;
        if ( info != null && info.PluginID == pluginID )
        {
          adapterInfo = info;
          break;
        }
      }

      return adapterInfo;
    }
    
    private static string InitAdapterDllDirectoryPath()
    {
      // Only checks whether the setting is present; the path is then resolved from the same key.
      string value = AppConfig.Get("AdapterDllDirectoryPath");
      if (value != null)
        return AppConfig.GetProgramRelativeFullPath("AdapterDllDirectoryPath");
      else
        return AdaptersDirectoryPath;
    }

    public int LoadAdapters(ISyveTiaApplication syveTiaApp)
    {
      // After a successful load, later calls return the existing count without rescanning and
      // without replacing mApplication. If nothing was registered, the next call scans again.
      if( mTools.Count > 0)
        return mTools.Count;

      Log.User.Info(Resources.GetString(Resources.Strings.LoadingAdapters));
      mApplication = syveTiaApp;
      Assembly asmb = Assembly.GetAssembly(typeof(ToolFactory));
      // This assembly is scanned before the DLL folder. RegisterTool keeps the first tool with a
      // given name, so these tools win name clashes. The returned count can exceed Count because
      // it includes skipped duplicates.
      int count = LoadAdapters(asmb);
      if (LongPathIO.DirectoryExists(AdapterDllDirectoryPath))
      {
        string[] fileNames = LongPathIO.GetFiles(AdapterDllDirectoryPath, "*.dll");
        foreach (string fileName in fileNames)
        {
          try
          {
            // A DLL that fails to load or whose types can't be read is skipped, and the remaining
            // files are still processed.
            Assembly assembly = Assembly.LoadFile(fileName);
            count += LoadAdapters(assembly);
          }
          catch
          {}
        }
      }
      return count;
    }      
    
    private int LoadAdapters(Assembly assembly)
    {
      int count = 0;
      //check all the types
      string sApaterTypeName = typeof(IToolAdapter).ToString();

      foreach (Type assemType in assembly.GetTypes())
      {
        //see if the type is a class and if it implements the interface
        //for adapters
        if (assemType.IsClass && !assemType.IsAbstract &&
            assemType.GetInterface(sApaterTypeName) != null)
        {
          //get the adapter info
          ToolAdapterInfo info = this.GetAdapterInfo(assemType);
          if( info != null )
          {
            this.RegisterTool(info);
            count++;
          }
        }
      }
      return count;
    }

    public void CreateCapabilities( string path )
    {
      // Writers of the same file are serialized by a named handle built from the path. For
      // example, C:\caps.txt becomes "capabilities-C..caps.txt".
      string semaphoreName = "capabilities-"+path.Replace(':','.').Replace('\\','.');
      using( new WaitHandleClass(semaphoreName) )
      {
        ISyveTiaLicensedApplication licApp = mApplication as ISyveTiaLicensedApplication;
        if( licApp != null )
        {
          ISyveTiaLicenseCollection capsCollection = SyveTiaLicenseCollection.CreatePlainText(path);
          // The file's contents are rebuilt from scratch on each call.
          capsCollection.RemoveAll();

          // Every adapter gets the same configuration dictionary, and initialize is false, so the
          // adapters' own Create is never called here.
          Dictionary<String,String> sharedConfiguration = new Dictionary<String,String>();
          foreach( ToolAdapterInfo adapterInfo in this )
          {
            using( IToolAdapter adapter = Create( adapterInfo.ToolName, sharedConfiguration, false ) )
            {       
              // don't bother taking tools that don't support syvetia licensing mechanism
              if( adapter is ISyveTiaLicensedProduct )
              {
                ISyveTiaLicensedProduct ww = (ISyveTiaLicensedProduct)adapter;
                SyveTiaCapability cap = new SyveTiaCapability( mApplication.ID, mApplication.Version, ww.PluginID, ww.PluginVersion );
                capsCollection.AddCapability( licApp, ww.Name, cap.KeyValue );
              }
            }
          }
          // When no licensed tool was recorded, the file is deleted rather than left empty.
          if( capsCollection.Count == 0 )
          {
            FileUtil.DeleteFile(path, true, false);
          }
        }
      }
    }

    private void RegisterTool(ToolAdapterInfo adapterInfo)
    {
      // When a later adapter has the same name, it is dropped silently.
      if ( mTools.ContainsKey(adapterInfo.ToolName) ) return;
      
      mTools.Add(adapterInfo.ToolName, adapterInfo);
      foreach (ToolAdapterExtensionAttribute extAttrib in adapterInfo.ExtensionAttributes)
      {
        // A filter is added only if none of its extensions were mapped before. For example, with
        // ".txt" already known, an attribute listing ".txt" and ".log" adds no filter, even though
        // ".log" is new.
        bool addFilter = true;

        foreach (string s in extAttrib.Extensions)
        {
          StringCollection tools;
          if ( mFileMappings.ContainsKey(s) )
          {
            tools = mFileMappings[s];
            addFilter = false;
          }
          else
          {
            tools = new StringCollection();
            mFileMappings.Add(s, tools);
          }
          tools.Add(adapterInfo.ToolName);
        }
        if ( addFilter )
          mFilterList.Add(extAttrib.Filter);
      }
      MakeFilterString();
    }

    private void MakeFilterString()
    {
      // Sorting makes the order independent of load order, and the all-files entry is always
      // placed first.
      mFilterList.Sort();
      // Clearing the builder lets each registration rebuild the whole string.
      mFilterString.Length = 0;
      mFilterString.Append(Resources.GetString(Resources.Strings.AllFilesDialogFilter));
      foreach (string s in mFilterList)
      {
        mFilterString.Append('|');
        mFilterString.Append(s);
      }
    }

    public bool ContainsTool(string toolName)
    {
      return mTools.ContainsKey(toolName);
    }

    public string[] GetToolNames()
    {
      string[] names = new string[mTools.Count];
      mTools.Keys.CopyTo(names, 0);
      return names;
    }

    public IStringCollection GetToolListForExtension(string extension)
    {
      // Throws KeyNotFoundException for an unmapped extension; the lookup ignores case.
      return mFileMappings[extension];
    }
    
    public StringCollection GetFileExtensions()
    {
      // Returns a copy, so callers can change it without affecting the map.
      StringCollection extList = new StringCollection();
      foreach (string s in mFileMappings.Keys)
      {
        extList.Add(s);
      }
      return extList;
    }
  
    public IToolAdapter Create(string adapterName, Dictionary<string,string> configuration, bool initialize )
    {
      IToolAdapter adapter = null;
      ToolAdapterInfo info;
      if ( mTools.TryGetValue(adapterName, out info) )
      {
        // Each call makes a new instance that the caller owns. The result is null if the name is
        // unknown or the type is not an IToolAdapter.
        adapter = Activator.CreateInstance(info.Type) as IToolAdapter;
        if ( adapter != null && initialize )
        {
          // Initialization uses the application stored by LoadAdapters, which is null until
          // LoadAdapters has run.
          adapter.Create(mApplication, configuration);
        }
      }
      return adapter;
    }
    #endregion //Auxiliary functions

    #region IEnumerable<ToolAdapterInfo> Members

    public IEnumerator<ToolAdapterInfo> GetEnumerator()
    {
      // Values are produced lazily, so registering tools while enumerating throws.
      foreach( ToolAdapterInfo adapterInfo in mTools.Values )
      {
        yield return adapterInfo;
      }
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}

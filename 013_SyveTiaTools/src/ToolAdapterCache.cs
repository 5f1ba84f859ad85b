using System;
using System.Collections.Generic;
using SyveTia.Common;

namespace SyveTia.Tools
{
	/// <summary>
	/// Tool Adapter Cache class
	/// Helps save improve performance by maintaining per-conversion or longer life spans
	/// </summary>
	public class ToolAdapterCache : DisposableBase
	{
		/// <summary>
		/// One lock guards both lookup-and-create and flush, so a name is never created twice.
		/// </summary>
		private readonly object mSyncRoot = new object();

		/// <summary>
		/// Holds the cached tools
		/// </summary>
		private System.Collections.Hashtable mCache;

		public ToolAdapterCache()
		{
			mCache = new System.Collections.Hashtable();
		}

		/// <summary>
		/// OnDispose
		/// </summary>
		/// <param name="disposing">Indicates whether to dispose managed resources</param>
		protected override void OnDispose(bool disposing)
		{
			if (disposing)
			{
				Flush();
			}
			// Cleared even when not disposing, so later calls fail instead of reaching disposed
			// adapters.
			mCache = null;
		}

		/// <summary>
		/// Flush the cache
		/// </summary>
		private void Flush()
		{
			lock (mSyncRoot)
			{
				foreach (IToolAdapter tool in mCache.Values)
				{
					// Each cached adapter is disposed once here and the cache owns them, so
					// callers must not dispose adapters they got from it.
					tool.Dispose();
				}
				mCache.Clear();
			}
		}

		/// <summary>
		/// Get a particular tool adapter from the cache
		/// </summary>
		/// <param name="name">String that identifies a tool adapter</param>
		/// <param name="configuration">The configuration to use when getting the adapter</param>
		/// <returns></returns>
		public IToolAdapter GetAdapter(String name, Dictionary<String, String> configuration)
		{
			if(name == null)
			{
				throw new ArgumentNullException("name");
			}

			lock (mSyncRoot)
			{
				IToolAdapter adapter = null;
				// The first configuration used for a name wins; later calls with another
				// configuration get the cached adapter unchanged.
				if (mCache.Contains(name))
				{
					adapter = mCache[name] as IToolAdapter;
				}
				else
				{
					// An unknown name returns null and nothing is cached, so the factory is asked
					// again on each call.
					if (ToolFactory.Instance.ContainsTool(name))
					{
						adapter = ToolFactory.Instance.Create(name, configuration, true);
						mCache[name] = adapter;
					}
				}

				return adapter;
			}
		}
	}
}

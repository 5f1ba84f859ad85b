/*
 * Gives derived resource classes one shared ResourcesManager and counts their live instances, so
 * the manager can be released once none remain. Each constructor raises the count under a lock,
 * and each disposing OnDispose lowers it. When the count reaches zero, every loaded resource set
 * is released and the manager is dropped. The ResourceManager property then creates a new one on
 * next use.
 */
using System.Resources;
using System.Windows.Forms;
namespace SyveTia.Common
{
	#region ResourcesBase
	//*****************************************************************************
	//**CLASS: ResourcesBase
	//-----------------------------------------------------------------------------
	//	No Base
	//*****************************************************************************
	//** PURPOSE:
	//*****************************************************************************
    public abstract class ResourcesBase : DisposableBase
	{
		private static ResourcesManager sResourcesManager = null;

		/// <summary>
		/// Number of live ResourcesBase instances sharing the manager.
		/// </summary>
		private static int sInstanceCount = 0;
		/// <summary>
		/// Guards sInstanceCount and the release of the manager in OnDispose.
		/// </summary>
		private static readonly object sInstanceLock = new object();

		protected ResourcesBase()
		{
			lock(sInstanceLock)
			{
				sInstanceCount++;
			}
		}
		
		#region Resource Management
		protected static ResourcesManager ResourceManager
		{
			get
			{
				// Created on first access, and created again after the last instance's disposal
				// has set it back to null.
				if (sResourcesManager == null)
				{
					sResourcesManager = new ResourcesManager();
				}
				return sResourcesManager;
			}
		}
		#endregion

		#region Overrides
		//*****************************************************************************
		//**SUB: OnDispose
		//-----------------------------------------------------------------------------
		//	disposing
		//*****************************************************************************
		//** PURPOSE:
		//	Releases the shared resource manager.
		//*****************************************************************************
		protected override void OnDispose(bool disposing)
		{
			// The shared manager is released when the last live instance is disposed.
			if(disposing)
			{
				lock(sInstanceLock)
				{
					sInstanceCount--;
					if(sInstanceCount <= 0)
					{
						// Clamped to zero so that a count driven below zero does not cancel out
						// the increments of later constructors.
						sInstanceCount = 0;
						if(sResourcesManager!=null)
						{
							sResourcesManager.ReleaseAllResources();			
						}
						sResourcesManager = null;		
					}
				}
			}
		}
		#endregion
	}
	#endregion
}

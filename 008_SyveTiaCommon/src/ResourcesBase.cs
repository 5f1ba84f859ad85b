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
		/// <summary>
		/// One manager is shared by every ResourcesBase subclass and instance.
		/// </summary>
		private static ResourcesManager sResourcesManager = null;
		
		#region Resource Management
		protected static ResourcesManager ResourceManager
		{
			get
			{
				// Created on first use. After OnDispose clears it, the next access makes a new,
				// empty manager, so resource files must be loaded again.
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
			// Disposing any one instance releases the shared manager for all of them.
			if(disposing)
			{
				if(sResourcesManager!=null)
				{
					sResourcesManager.ReleaseAllResources();			
				}
				sResourcesManager = null;		
			}
		}
		#endregion
	}
	#endregion
}

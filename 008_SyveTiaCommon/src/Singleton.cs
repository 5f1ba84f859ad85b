using System;
using System.Diagnostics.CodeAnalysis;

namespace SyveTia.Common
{
	//*****************************************************************************
	//**CLASS: Singleton
	//-----------------------------------------------------------------------------
	//	No Base
	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------
	//*****************************************************************************
	//** PURPOSE:
	//	Since some services have a static instance there is a need to be able to 
	//	have one for services that require a specific instance
	//*****************************************************************************	
	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveDefaultConstructors", Justification = "Required for generic with the 'new' restriction.")]
	public class Singleton<T> where T : new()
	{
		//*****************************************************************************
		//**SUB: Constructor
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	T's are required to have a default parameterless constructor
		//*****************************************************************************
		static Singleton()
		{
			// The runtime runs this once per closed type, before the first use of Instance, and
			// serializes it across threads. If T's constructor throws, every later access to
			// Instance throws TypeInitializationException.
			s_Instance = Activator.CreateInstance<T>();
		}

		//S_instance is created by the static constructor of this type.
		//  It should be the only one created for 
		//  this type and resides as long as the process is running.
		private static T s_Instance;

		//*****************************************************************************
		//**FUNC: Instance
		//-----------------------------------------------------------------------------
		//	Returns T
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	Returns the one and only instance
		//*****************************************************************************
		public static T Instance
		{
			get 
			{
				// This is the only instance Singleton<T> creates; T can still be constructed
				// elsewhere with new.
				return s_Instance;
			}
		}
	}
}

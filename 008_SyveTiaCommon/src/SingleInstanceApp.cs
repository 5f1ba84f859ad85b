using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace SyveTia.Common
{
	//*****************************************************************************
	//**SUB: SingleInstanceApp
	//-----------------------------------------------------------------------------
	//*****************************************************************************
	//** PURPOSE:
	// This handles the startup functions of SyveTia.
	//*****************************************************************************
	public class SingleInstanceApp : ApplicationContext
	{
		#region Static Data

		//The mutex created for each application. 
		//As long as this instance lives, no other app instance can enter the startup seq.
		static Mutex sAppMutex;

		#endregion

		#region Constructor
		//*****************************************************************************
		//**SUB: SingleInstanceApp
		//-----------------------------------------------------------------------------
		//	N/A
		//*****************************************************************************
		//** PURPOSE:
		//	This is the constructor for the single instance app
		//*****************************************************************************
		public SingleInstanceApp()
		{
		}

		#endregion Constructor

		#region Public Methods
		//*****************************************************************************
		//**FUNC: IsAlreadyRunning
		//-----------------------------------------------------------------------------
		//	bool
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string appName
		//*****************************************************************************
		//** PURPOSE:
		//	Check if an app via its name is already running in the same computer, 
		//  with the same user.
		//*****************************************************************************
		public bool IsAlreadyRunning(string appName)
		{
			string theAppName;
			// Only the empty string selects the executable name; null is not treated as empty.
			if(appName!=string.Empty)
				theAppName = appName;
			else
				theAppName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);

			string userName = Environment.UserName;
			string domain = Environment.UserDomainName;
			// The name is per application, domain and user, for example "App/DOMAIN/user", so
			// other users on the same machine get their own mutex.
			string id = string.Format("{0}/{1}/{2}",theAppName, domain, userName);

			// The mutex is kept in a static field so that, once owned, it stays held for the life
			// of the process. WaitOne(0) does not block: true means this process now owns it and
			// is the first instance.
			sAppMutex = new Mutex(false, id);

			//For this session instance (user, app), are we already running? 
			if(sAppMutex.WaitOne(0, false))
			{
				return false;
			}
			// Another process for the same application, domain and user already owns the mutex.
			return true;
		}
		#endregion
	}
}

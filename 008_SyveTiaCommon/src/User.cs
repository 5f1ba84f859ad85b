using System;
using System.Diagnostics;
using System.DirectoryServices;

namespace SyveTia.Common
{
	#region User
	//*****************************************************************************
	//**CLASS: User
	//-----------------------------------------------------------------------------
	//*****************************************************************************
	//** PURPOSE:
	// Provides information about users of the system.
	//*****************************************************************************
	public class User
	{
		#region Public Methods
		
		//*****************************************************************************
		//**FUNC: GetLogin
		//-----------------------------------------------------------------------------
		//	string
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	Retrieve the username of the session in a string.
		//*****************************************************************************
		public static string GetLogin()
		{
			// Returns the logon name without the domain.
			return Environment.UserName;
		}

		//*****************************************************************************
		//**FUNC: GetFullName
		//-----------------------------------------------------------------------------
		//	string
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string strLogin
		//*****************************************************************************
		//** PURPOSE:
		//	Returns the full name of the user
		//*****************************************************************************
		public static string GetFullName(string strLogin)
		{
			string fullName = string.Empty;
			// A null login throws here, before the try, instead of returning an empty string.
			int domainSep = strLogin.IndexOf('\\');

			// If this is "machine\username" or "domain\username" the separator is 
			//  a backslash, but in the "username@domain" (UserPrincipal 
			//  Format) it is the @ showing up in the username
			bool isUpn = false;
			if (domainSep == -1)
			{
				domainSep = strLogin.IndexOf('@');
				isUpn = domainSep != -1;
			}

			string machineName;
			string userName;

			if (domainSep != -1)
			{
				machineName = isUpn ? strLogin.Substring(domainSep + 1) : strLogin.Substring(0, domainSep);
				userName = isUpn ? strLogin.Substring(0, domainSep) : strLogin.Substring(domainSep + 1);
			}
			else
			{
				machineName = System.Environment.MachineName;
				userName = strLogin;
			}

			try
			{
				DirectoryEntry dEntry = new DirectoryEntry("WinNT://" + machineName + "/" + userName);
				// A missing account, an unreachable host or an account without a FullName value
				// all end in the catch, so the caller gets an empty string rather than an
				// exception.
				fullName = dEntry.Properties["FullName"].Value.ToString();
			}
			catch (Exception ex)
			{
				fullName = string.Empty;
				Trace.Write(ex.Message);
			}
			return fullName;
		}
		#endregion
	}
	#endregion
}

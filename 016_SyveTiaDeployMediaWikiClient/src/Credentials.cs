/*
 * Holds a login's username, password and domain; the constructor sets all three, and each property
 * reads or replaces its one field with no checks or conversion.
 */
namespace SyveTia.Deploy.MediaWiki.Client
{
	class Credentials
	{
		private string mUsername = string.Empty;
		private string mPassword = string.Empty;
		private string mDomain = string.Empty;
		public Credentials(string username, string password, string domain){
			mUsername = username;
			mPassword = password;
			mDomain = domain;
		}
		public string Username {
			set { mUsername = value; }
			get { return mUsername; }
		}

		public string Password {
			set { mPassword = value; }
			get { return mPassword; }
		}

		public string Domain {
			set { mDomain = value; }
			get { return mDomain; }
		}
	}
}

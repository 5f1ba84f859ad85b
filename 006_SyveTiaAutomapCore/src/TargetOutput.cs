/*
 * Holds one output destination (name, path, NORMAL or NETWORK type, login and password), with all
 * strings starting empty rather than null. ToString flattens it into a semicolon-terminated
 * string.
 */
using System;

namespace SyveTia.Automap.Core
{
	/// <summary>
	/// DataClass to help with Access work easier.
	/// </summary>
 
	public class TargetOutput : ICloneable
	{
		private EOutputType mType = EOutputType.NORMAL;
		private string mName = "";
		private string mPath = "";
		private string mLogin = "";
		private string mPassword = "";
		
		public TargetOutput()
		{
		}

		public Object Clone()
		{
			// Shallow copy is fine because all members are value types or immutable strings
			return this.MemberwiseClone();
		} 
		#region Properties
		public string Name
		{
			get { return mName;}
			set { mName = value;}
		}
		public string Path
		{
			get { return mPath;}
			set { mPath = value;}
		}
		public EOutputType Type
		{
			get { return mType;}
			set { mType = value;}
		}
		public string Login
		{
			get { return mLogin;}
			set { mLogin = value;}
		}		 
		public string Password
		{
			get { return mPassword;}
			set { mPassword = value;}
		}
		#endregion

		public override string ToString()
		{
			string text;
			// A type other than NORMAL is labelled "NETWORK"; for example Name "a", NORMAL, Path
			// "b" gives "a;NORMAL;b;".
			text = string.Format("{0};{1};{2};",Name,Type == EOutputType.NORMAL ? "NORMAL":"NETWORK",Path);
			// Login and password are appended only for NETWORK, giving "a;NETWORK;b;user;pw;".
			if(Type == EOutputType.NETWORK)
			{
				text += string.Format("{0};{1};",Login,Password);
			}
			return text;
		}
	}

}

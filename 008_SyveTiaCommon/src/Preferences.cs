using System;
using System.Collections.Generic;
using System.Drawing;

namespace SyveTia.Common
{
	/// <summary>
	/// A store of named preference values. A store made from another one shares its data and sees
	/// only the keys below its own Path; paths are made of names separated by '/'.
	/// </summary>
	public abstract class Preferences
	{
		private string mPath;

		protected Preferences()
		{
			mPath = string.Empty;
		}

		protected Preferences(Preferences store, string path)
		{
			mPath = store.Path + path;
			if (mPath.Length > 0 && !mPath.EndsWith("/"))
			{
				mPath += "/";
			}
		}

		/// <summary>
		/// The prefix of every key of this store: empty for the root, else ending with '/'.
		/// </summary>
		public string Path
		{
			get { return mPath; }
		}

		public abstract T GetProperty<T>(string name, T defaultValue);
		public abstract void SetProperty(string name, object value);
		public abstract void Remove(string key);
		public abstract void Clear();
		public abstract void Flush();
		public abstract bool ContainsProperty(string name);
		public abstract List<string> Keys { get; }

		/// <summary>
		/// Returns a store of the same kind for the node below this one, sharing this store's data.
		/// </summary>
		public Preferences GetUserNode(string path)
		{
			return (Preferences)Activator.CreateInstance(GetType(), new object[] { this, path });
		}

		public Preferences GetSubnode(string path)
		{
			return GetUserNode(path);
		}

		/// <summary>
		/// Stores the rectangle in its converter's invariant form ("x, y, width, height"), which
		/// GetProperty reads back as a Rectangle.
		/// </summary>
		public void SetRectangle(string name, Rectangle rectangle)
		{
			SetProperty(name, System.ComponentModel.TypeDescriptor.GetConverter(typeof(Rectangle)).ConvertToInvariantString(rectangle));
		}
	}
}

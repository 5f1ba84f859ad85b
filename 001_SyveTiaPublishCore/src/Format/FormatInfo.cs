/*
 * Describes a format by its name and type. Two infos are equal when their names match ignoring
 * case and their types match, so "Html" and "HTML" of the same type are one format. The hash uses
 * only the name, which keeps it consistent with that equality.
 */
using System;

namespace SyveTia.Publish.Core.Format
{
	public class FormatInfo
	{
		public FormatInfo(string name, FormatType type)
		{
			mName = name;
			mType = type;
		}

		public FormatInfo(FormatInfo formatInfo)
		{
			mName = formatInfo.Name;
			mType = formatInfo.Type;
		}

		public string Name
		{
			get { return mName; }
		}

		public FormatType Type
		{
			get { return mType; }
		}

		/// <summary>
		/// Hashing ignores the type, so infos with the same name and different types share a hash
		/// code while still being unequal.
		/// </summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(mName);
		}

		public static bool operator ==(FormatInfo info1, FormatInfo info2)
		{
			// Object.Equals treats two nulls as equal and a single null as unequal, then calls
			// Equals below.
			return Object.Equals(info1, info2);
		}

		public static bool operator !=(FormatInfo info1, FormatInfo info2)
		{
			return !Object.Equals(info1, info2);
		}

		public override bool Equals(object obj)
		{
			bool isEqual = false;

			if (obj != null && obj is FormatInfo)
			{
				FormatInfo other = obj as FormatInfo;

				isEqual = (String.Compare(mName, other.mName, StringComparison.OrdinalIgnoreCase) == 0) &&
					(mType == other.mType);
			}

			return isEqual;
		}

		private string mName;
		private FormatType mType;
	}
}

/*
 * Turns a version string into integer parts once, when built or read from XML, and keeps the
 * trimmed text beside them. Comparison, equality and hashing use only the parts; ToString and XML
 * writing give back the text unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SyveTia.Common
{
	/// <summary>
	/// A version of a program or file format written as numbers separated by dots ("7.2",
	/// "2019.0.4"); letters inside a part are ignored ("9.0p255" reads as 9.0.255). Versions
	/// compare part by part, a missing part counting as 0, and a null version is never less or
	/// greater than another. In XML it is the element's text.
	/// </summary>
	public class ModuleVersion : IComparable, IXmlSerializable
	{
		private string mText;
		/// <summary>
		/// One entry per run of digits; it may be empty, and then every Part reads 0.
		/// </summary>
		private int[] mParts;

		public ModuleVersion()
			: this("0")
		{
		}

		public ModuleVersion(string version)
		{
			Parse(version);
		}

		public int Major
		{
			get { return Part(0); }
		}

		public int Minor
		{
			get { return Part(1); }
		}

		public int Build
		{
			get { return Part(2); }
		}

		public int Revision
		{
			get { return Part(3); }
		}

		private void Parse(string version)
		{
			mText = (version ?? string.Empty).Trim();
			List<int> parts = new List<int>();
			int value = 0;
			bool inNumber = false;
			// Any non-digit ends the current part, and repeated separators add no empty parts:
			// "v1..2" gives [1, 2].
			foreach (char c in mText)
			{
				if (char.IsDigit(c))
				{
					value = value * 10 + (c - '0');
					inNumber = true;
				}
				else if (inNumber)
				{
					parts.Add(value);
					value = 0;
					inNumber = false;
				}
			}
			// Adds a number still running at the end of the text.
			if (inNumber)
			{
				parts.Add(value);
			}
			mParts = parts.ToArray();
		}

		private int Part(int index)
		{
			return (index < mParts.Length) ? mParts[index] : 0;
		}

		public int CompareTo(object obj)
		{
			ModuleVersion other = obj as ModuleVersion;
			if (other == null)
			{
				throw new ArgumentException("object is not a ModuleVersion");
			}
			// Goes over the longer part list so that "1.0" and "1" compare equal, the missing part
			// reading 0.
			int count = Math.Max(mParts.Length, other.mParts.Length);
			for (int i = 0; i < count; ++i)
			{
				int compare = Part(i).CompareTo(other.Part(i));
				if (compare != 0)
				{
					return compare;
				}
			}
			return 0;
		}

		public override bool Equals(object obj)
		{
			ModuleVersion other = obj as ModuleVersion;
			return other != null && CompareTo(other) == 0;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			int count = mParts.Length;
			// Drops trailing zeros so that versions that are equal, such as "1.0" and "1", hash
			// alike; "1" hashes to 17 * 31 + 1 = 528.
			while (count > 0 && mParts[count - 1] == 0)
			{
				--count;
			}
			for (int i = 0; i < count; ++i)
			{
				hash = hash * 31 + mParts[i];
			}
			return hash;
		}

		public override string ToString()
		{
			return mText;
		}

		/// <summary>
		/// Either operand null gives false, so a &lt; b and a &gt;= b can both be false.
		/// </summary>
		public static bool operator <(ModuleVersion a, ModuleVersion b)
		{
			return a != null && b != null && a.CompareTo(b) < 0;
		}

		public static bool operator >(ModuleVersion a, ModuleVersion b)
		{
			return a != null && b != null && a.CompareTo(b) > 0;
		}

		public static bool operator <=(ModuleVersion a, ModuleVersion b)
		{
			return a != null && b != null && a.CompareTo(b) <= 0;
		}

		public static bool operator >=(ModuleVersion a, ModuleVersion b)
		{
			return a != null && b != null && a.CompareTo(b) >= 0;
		}

		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			// Replaces both the text and the parts of this instance.
			Parse(reader.ReadElementContentAsString());
		}

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			writer.WriteString(mText);
		}
	}
}

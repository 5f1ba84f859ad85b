using System;
using System.ComponentModel;

namespace SyveTia.License
{
	/// <summary>
	/// Design-time license for a licensed component type.
	/// </summary>
	internal class DesigntimeLicense : System.ComponentModel.License
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Type</param>
		public DesigntimeLicense(Type type)
		{
			if (type == null)
			{
				throw new NullReferenceException("Type Reference Invalid!");
			}
			this.type = type;
		}

		/// <summary>
		/// Creates a string identifier used by the host to
		/// validate the license.
		/// </summary>
		/// <remarks>
		/// The host will match this string identifier to the host-based
		/// and component-based lock keys when deciding whether to
		/// instance the component.
		/// </remarks>
		public override string LicenseKey
		{
			get
			{
				// The key is the type's GUID alone, so every instance of a type, on any machine,
				// reports the same key string.
				return type.GUID.ToString();
			}
		}

		/// <summary>
		/// Dispose the design-time license
		/// </summary>
		public override void Dispose()
		{
		}

		/// <summary>
		/// Type
		/// </summary>
		private Type type;
	}
}

using System;

namespace SyveTia.Common
{
	/// <summary>
	/// Property identifiers that collections report in a PropertyChangeInfo.
	/// </summary>
	public enum CollectionPropertyIDs
	{
		None,
		Collection,
		Content,
		Count,
		Entries,
		ItemOrder
	}

	/// <summary>
	/// Names the object whose property changed and which property it was; a change passed up
	/// from a child keeps the child's info as the inner info.
	/// </summary>
	public class PropertyChangeInfo
	{
		private object mSource;
		private Enum mPropertyID;
		private PropertyChangeInfo mInnerChangeInfo;

		public PropertyChangeInfo(object source, Enum propertyID)
			: this(source, propertyID, null)
		{
		}

		public PropertyChangeInfo(object source, Enum propertyID, PropertyChangeInfo innerChangeInfo)
		{
			mSource = source;
			mPropertyID = propertyID;
			mInnerChangeInfo = innerChangeInfo;
		}

		public object Source
		{
			get { return mSource; }
		}

		public Enum PropertyID
		{
			get { return mPropertyID; }
		}

		public PropertyChangeInfo InnerChangeInfo
		{
			get { return mInnerChangeInfo; }
		}
	}
}

using System;

namespace SyveTia.Common
{
	//*****************************************************************************
	// DELEGATE: ProperyChangedEvent
	//-----------------------------------------------------------------------------
	// Returns: void
	//*****************************************************************************
	//-----------------------------------------------------------------------------	
	// PropertyChangeInfo changeInfo - information representing the property
	//                                 changes
	//*****************************************************************************
	// PURPOSE:
	// signals that the object properties changed, the delegate will use an object
	// of type PropertyChangeInfo as a container for event info
	//*****************************************************************************
	public delegate void SubObjectPropertyChangedEventHandler(PropertyChangeInfo changeInfo);	

	//*****************************************************************************
	//**CLASS: ISubObject
	//-----------------------------------------------------------------------------
	//	Base
	//*****************************************************************************
	//** PURPOSE:
	//	This object represents any object that is a member of a parent object.  In
	//	most cases the parent object is a changable and contains children objects
	//	that may also be changable.  These children objects may also contain child
	//	objects.  This object provides the standard calls and members that are 
	//	required to inherit into an object to become a child object.
	//	
	//*****************************************************************************
	public interface ISubObject
	{
		/// <summary>
		/// Raised with a PropertyChangeInfo describing which property of the object changed.
		/// </summary>
		event SubObjectPropertyChangedEventHandler SubObjectPropertyChanged;
	}

	//*****************************************************************************
	//**CLASS: SubObjectBase
	//-----------------------------------------------------------------------------
	//	ISubObject
	//*****************************************************************************
	//** PURPOSE:
	//	This object represents any object that is a member of a parent object.  
	//*****************************************************************************
	public abstract class SubObjectBase : ISubObject
	{
		/// <summary>
		/// Backing delegate for SubObjectPropertyChanged; handlers run in the order they
		/// subscribed.
		/// </summary>
		private event SubObjectPropertyChangedEventHandler mPropertyChanged;

		#region Public Properties

		//*****************************************************************************
		//**FUNC: SubObjectPropertyChanged
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public event SubObjectPropertyChangedEventHandler SubObjectPropertyChanged
		{
			add { mPropertyChanged += value; }
			remove { mPropertyChanged -= value; }
		}
		#endregion

		#region Protected Methods

		//*****************************************************************************
		//**FUNC: NotifyPropertyChanged
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	PropertyChangeInfo - Information regarding the property changing
		//*****************************************************************************
		//** PURPOSE:
		//	This is called by the derived class to notify that a property has changed
		//*****************************************************************************
		protected virtual void NotifyPropertyChanged(PropertyChangeInfo changeInfo)
		{
			// Notify everyone about the change
			if (mPropertyChanged != null)
			{
				// All overloads end here, so a derived class can override this one method to
				// intercept or forward every notification. Handlers run synchronously on the
				// caller's thread; an exception in one stops the rest and reaches the caller.
				mPropertyChanged(changeInfo);
			}
		}

		//*****************************************************************************
		//**FUNC: NotifyPropertyChanged
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	Enum - Identifies the property that changed for the sub object
		//	PropertyChangeInfo - Information regarding the property changing
		//*****************************************************************************
		//** PURPOSE:
		//	This is called by a derived class to notify the change of a property
		//*****************************************************************************				
		protected void NotifyPropertyChanged(Enum propertyID, PropertyChangeInfo changeInfo)
		{
			// Notify everyone about the change
			if (mPropertyChanged != null)
			{
				// The incoming info is nested inside a new one that names this object and
				// propertyID, so a parent can report a child's change as a change of one of its
				// own properties. Checking for subscribers first skips building the wrapper when
				// nobody listens.
				NotifyPropertyChanged(new PropertyChangeInfo(this, propertyID, changeInfo));
			}
		}

		//*****************************************************************************
		//**FUNC: NotifyPropertyChanged
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	Enum - Identifies the property that changed for the sub object
		//*****************************************************************************
		//** PURPOSE:
		//	This is called by a derived class to notify the change of a property
		//*****************************************************************************				
		protected void NotifyPropertyChanged(Enum propertyID)
		{
			// Notify everyone about the change
			if (mPropertyChanged != null)
			{
				// A change of this object's own property carries no inner info.
				NotifyPropertyChanged(new PropertyChangeInfo(this, propertyID, null));
			}
		}
		#endregion
	}
}

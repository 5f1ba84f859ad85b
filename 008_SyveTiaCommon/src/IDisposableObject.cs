using System;

namespace SyveTia.Common
{
  public interface IDisposableObject : IDisposable
	{
		bool IsDisposed { get; }
	}

	public abstract class DisposableBase : IDisposableObject
	{
		// Member variables

		bool mDisposed; // Whether this resource has been disposed

		/// <summary>
		/// Releases the managed resources.
		/// </summary>
		/// <remarks>
		/// Called when this resource is being destroyed.
		/// </remarks>
		/// <param name="disposing">Provides a means of differentiating between deterministic and non-deterministic disposal.</param>
		protected abstract void OnDispose(bool disposing);

		// Properties

		/// <summary>
		/// Gets whether this resource has been disposed.
		/// </summary>
		public bool IsDisposed { get { return mDisposed; } }

		// Events

		private event EventHandler mDisposedEvent;
		/// <summary>
		/// Occurs when this resource is being destroyed.
		/// </summary>
		public event EventHandler Disposed
		{
			add { mDisposedEvent += value; }
			remove { mDisposedEvent -= value; }
		}

		// Construction and destruction

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected DisposableBase()
		{
			mDisposed = false;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~DisposableBase()
		{
			Dispose(false);
		}


		// Methods

		/// <summary>
		/// Frees managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
				if (disposing)
				{
					// Stops the destructor from later calling Dispose(false) on an object already
					// released.
					GC.SuppressFinalize(this);
				}

				// Marked disposed before the event and OnDispose run, so a Dispose call made from
				// a handler or from OnDispose returns without repeating the cleanup.
				mDisposed = true;

				if (disposing)
				{
					// only fire events when disposed by app not by destructor
					RaiseDisposedEvent();
				}

				// delegate clean up to derived class
				OnDispose(disposing);
			}
		}

		/// <summary>
		/// Raises the <see cref="Disposed"></see> event.
		/// </summary>
		private void RaiseDisposedEvent()
		{
			// Copied to a local so a handler removed between the null check and the call cannot
			// leave a null delegate to invoke.
			EventHandler disposedEvent = mDisposedEvent;
			if (disposedEvent != null)
			{
				disposedEvent(this, EventArgs.Empty);
			}
		}
	}

  /// <summary>
	/// Adapted from IDisposableObject adding reference counting. Clients *should* call AddReference()
	/// if they are pointing to it more than once (to keep this symantically identical to Microsoft's 
	/// COM-derived reference counting).
	/// </summary>
	public abstract class DisposableRefCountBase : DisposableBase
	{
		int mRefCount;

		protected DisposableRefCountBase() : base()
		{		
			// The creator holds the first reference.
			mRefCount = 1;
		}

		public void AddReference()
		{
			mRefCount++;
		}

		protected override void Dispose(bool disposing)
		{
			if (!disposing)
			{
				base.Dispose(disposing);
			}
			else
			{
				mRefCount--;
				// Released only when the count reaches exactly zero: created at 1, one
				// AddReference makes 2, the first Dispose leaves 1, the second releases.
				if (mRefCount == 0)
				{
					base.Dispose (disposing);
				}		
			}
		}	
	}
}

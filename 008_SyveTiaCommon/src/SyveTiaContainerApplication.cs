using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace SyveTia.Common
{
	//*****************************************************************************
	//**CLASS: SyveTiaContainerApplication
	// Container.
	//-----------------------------------------------------------------------------
	//*****************************************************************************
	//** PURPOSE:
	// This is the base class for the main package class in every SyveTia 
	// application
	//*****************************************************************************
	public abstract class SyveTiaContainerApplication : Container, ISyveTiaApplication, IServiceProvider
	{
		#region Static Data

		/// <summary>
		/// The one application object for the process, set by the constructor; the static service
		/// helpers route through it. It is not cleared anywhere in this class, including Dispose.
		/// </summary>
		static SyveTiaContainerApplication	smApplication	= null;

		#endregion

		#region Abstract Properties

		public abstract int ID
		{
			get;
		}

		public abstract int Version
		{
			get;
		}

		public abstract string FamilyPreferencesDirectoryPath
		{
			get;
		}

		public abstract string ApplicationPreferencesDirectoryPath
		{
			get;
		}

		public abstract ISyveTiaHelp Help
		{
			get;
		}

		#endregion

		#region Public Operators
		
		//*****************************************************************************
		//**FUNC: Services
		//-----------------------------------------------------------------------------
		//	IServiceContainer
		//-----------------------------------------------------------------------------
		//	N/A
		//*****************************************************************************
		//** PURPOSE:
		//	Returns the core services container.
		//*****************************************************************************
		public IServiceContainer Services
		{
			get
			{
				// Only services added through AddService live here; GetService also falls back to
				// the base Container.
				return mServices;
			}
		}

		public string ExecutablePath
		{
			get
			{
				// The entry assembly is the process's startup executable, not this library.
				return Assembly.GetEntryAssembly().Location;
			}
		}

		public string ExecutableDirectory
		{
			get
			{
				return FileUtil.GetDirectoryName(ExecutablePath);
			}
		}

		#endregion


		#region Private Data

		ServiceContainer mServices;

		#endregion

		#region Constructor

		//*****************************************************************************
		//**FUNC: SyveTiaContainerApplication
		//-----------------------------------------------------------------------------
		//	N/A
		//*****************************************************************************
		//** PURPOSE:
		//	This is the constructor for the application container
		//*****************************************************************************
		protected SyveTiaContainerApplication()
		{
			// Only one instance may be constructed per process; a second one throws, even after
			// the first is disposed, since the static reference stays set.
			if (smApplication != null)
				throw new Exception("Application already exists");

			smApplication = this;
			// mServices must exist before the AddService call below. That call is virtual, so a
			// derived override runs before the derived constructor body and sees fields assigned
			// there not yet set.
			mServices = new ServiceContainer();

			//Add the core svcs.
			AddService(typeof(ISyveTiaApplication), this);

		}

		#endregion

		#region Public Static Operators


		//*****************************************************************************
		//**FUNC: GetService
		//-----------------------------------------------------------------------------
		//	Returns an interface of the generic type
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	generic interface type
		//*****************************************************************************
		//** PURPOSE:
		//	Return a service of type T
		//*****************************************************************************
		public static T GetService<T>() where T : class
		{
			// Before an application exists, or when the registered object is not a T, this returns
			// null.
			T service = null;

			if (smApplication != null)
			{
				service = smApplication.GetService(typeof(T)) as T;
			}

			return service;
		}

		//*****************************************************************************
		//**FUNC: AddService
		//-----------------------------------------------------------------------------
		//	void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	generic interface type
		//	instance object of type T
		//*****************************************************************************
		//** PURPOSE:
		//	add a service of type T
		//*****************************************************************************
		public static void AddService<T>(object serviceInstance) where T : class
		{
			// The call is silently ignored before an application exists; adding a type that is
			// already registered makes ServiceContainer throw ArgumentException.
			if (smApplication != null)
			{
				smApplication.AddService(typeof(T), serviceInstance);
			}
		}

		//*****************************************************************************
		//**FUNC: RemoveService
		//-----------------------------------------------------------------------------
		//	Type
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	Remove the services of type T
		//*****************************************************************************
		public static void RemoveService<T>() where T : class
		{
			// Ignored before an application exists; removing a type that is not registered does
			// nothing.
			if (smApplication != null)
			{
				smApplication.RemoveService(typeof(T));
			}
		}
		#endregion

		#region Protected Operators

		//*****************************************************************************
		//**FUNC: AddService
		//-----------------------------------------------------------------------------
		//	void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	Protected add service to allow the core services to be added correctly
		//*****************************************************************************
		protected virtual void AddService(Type serviceType, object serviceInstance)
		{
			// Every registration passes through here, so an override can watch or redirect it.
			mServices.AddService(serviceType, serviceInstance);
		}

		//*****************************************************************************
		//**FUNC: RemoveService
		//-----------------------------------------------------------------------------
		//	void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	Type - Type identifying the service
		//*****************************************************************************
		//** PURPOSE:
		//	Removes the service of the given type
		//*****************************************************************************
		protected virtual void RemoveService(Type serviceType)
		{
			mServices.RemoveService(serviceType);
		}

		#endregion

		#region Overrides

		//*****************************************************************************
		//**FUNC: GetService
		//-----------------------------------------------------------------------------
		//	Returns object
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	Type
		//*****************************************************************************
		//** PURPOSE:
		//	Looks up the service in the services container first, then in the 
		//	base container.
		//*****************************************************************************
		protected override object GetService(Type serviceType)
		{
			//Get service from the container.
			object service = mServices.GetService(serviceType);

			// Types not registered here fall back to Container, which supplies itself for
			// IContainer.
			if (service == null)
			{
				service = base.GetService(serviceType);
			}

			return service;
		}

		//*****************************************************************************
		//**FUNC: Dispose
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	bool disposing
		//*****************************************************************************
		//** PURPOSE:
		//	Removes the application service and disposes the services container.
		//*****************************************************************************
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// ServiceContainer disposes every IDisposable it holds, and this object is
				// registered in it; removing it first keeps the container from calling back into
				// this Dispose.
				RemoveService(typeof(ISyveTiaApplication));

				mServices.Dispose();
			}

			// Disposes the components added to this Container.
			base.Dispose(disposing);
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			// Container.GetService is protected; this explicit implementation exposes it through
			// IServiceProvider with the same lookup order.
			return GetService(serviceType);
		}

		#endregion

	}
}

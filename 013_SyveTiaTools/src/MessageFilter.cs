// MessageFilter.cs
// http://msdn2.microsoft.com/en-us/library/ms228772.aspx

using System;
using System.Runtime.InteropServices;

namespace SyveTia.Tools
{
	/// <summary>Class containing the IOleMessageFilter
	/// thread error-handling functions.</summary>
	public class MessageFilter : IOleMessageFilter
	{
		// Start the filter.
		public static void Register()
		{
			// COM message filters exist only on Windows; elsewhere there is no COM server to filter.
			if (!Win32.IsWindows)
				return;
			IOleMessageFilter newFilter = new MessageFilter(); 
			IOleMessageFilter oldFilter = null; 
			// The filter applies only to the calling thread, which must be a single-threaded
			// apartment; the earlier filter is discarded, not restored.
			CoRegisterMessageFilter(newFilter, out oldFilter);
		}

		// Done with the filter, close it.
		public static void Revoke()
		{
			if (!Win32.IsWindows)
				return;
			IOleMessageFilter oldFilter = null; 
			// Registering null removes the current filter for this thread; call on the same thread
			// that registered.
			CoRegisterMessageFilter(null, out oldFilter);
		}

		//
		// IOleMessageFilter functions.
		// Handle incoming thread requests.
		int IOleMessageFilter.HandleInComingCall(int dwCallType,
			IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo) 
		{
			//Return the flag SERVERCALL_ISHANDLED.
			return 0;
		}

		// Thread call was rejected, so try again.
		int IOleMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount,
			int dwRejectType)
		{
			// Only a retry-later rejection is retried, at once and repeatedly; any other rejection
			// cancels the call.
			if (dwRejectType == 2)
				// flag = SERVERCALL_RETRYLATER.
			{
				// Retry the thread call immediately if return >=0 & 
				// <100.
				return 99; 
			}
			// Too busy; cancel call.
			return -1;
		}

		/// <summary>
		/// Pending messages wait for default processing so the blocked call can finish.
		/// </summary>
		int IOleMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount,
			int dwPendingType)
		{
			//Return the flag PENDINGMSG_WAITDEFPROCESS.
			return 2; 
		}

		// Implement the IOleMessageFilter interface.
		[DllImport("Ole32.dll")]
		private static extern int 
			CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);
	}
}

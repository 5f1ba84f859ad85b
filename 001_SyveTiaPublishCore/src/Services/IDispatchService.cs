/*
 * Takes a delegate with optional arguments for invocation, in a Dispatch form and a DispatchSync
 * form.
 */
using System;

namespace SyveTia.Publish.Core.Services
{
	public interface IDispatchService
	{
		void Dispatch(Delegate message);
		void Dispatch(Delegate message, params object[] args);
		void DispatchSync(Delegate message);
		void DispatchSync(Delegate message, params object[] args);
	}
}

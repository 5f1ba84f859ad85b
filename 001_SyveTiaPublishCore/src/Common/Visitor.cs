/*
 * Dispatches a visit through reflection to the subclass's public Visit overload whose parameter
 * type exactly matches the visited object's runtime type. If no overload matches, the call does
 * nothing.
 */
using System;
using System.Reflection;

namespace SyveTia.Publish.Core.Common
{
	/// <summary>
	/// Abstract base class.
	/// </summary>
	public abstract class Visitor : IVisitor
	{
		private MethodInfo mLastMethod = null;
		private object mLastVisitable = null;

		public void Visit(object visitable)
		{
			try	
			{
				MethodInfo method = GetType().GetMethod("Visit", BindingFlags.Public | BindingFlags.Instance | BindingFlags.ExactBinding, null, new Type[1]{visitable.GetType()}, null);

				if (method != null)
				{
					// An immediate repeat of the same method on the same object is skipped, so
					// visiting one object twice in a row runs the handler once.
					if (method != mLastMethod || visitable != mLastVisitable)
					{
						mLastMethod = method;
						mLastVisitable = visitable;
						method.Invoke(this, new object[]{visitable});
					}
				}
			}
			catch (Exception ex)
			{
				// Invoke wraps a handler's exception in a TargetInvocationException, so the inner
				// exception is rethrown in its place.
				if (ex.InnerException != null)
				{
					throw ex.InnerException;
				}
				else
				{
					throw ex;
				}
			}
		}
	}
}

using System;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Class that contains information associated with a <see cref="TargetManager.TargetAdded"/>, <see cref="TargetManager.TargetRemoved"/>, or
	/// <see cref="TargetManager.GenerateComplete"/> event.
	/// </summary>
	public class TargetEventArgs : EventArgs
	{
		private readonly TargetID mTargetId;
		private readonly Target mTarget;

		/// <summary>
		/// Gets the target id associated with this event.
		/// </summary>
		public TargetID TargetId => mTargetId;

		/// <summary>
		/// Gets the <see cref="Target"/> that is associated with this event.  This could be null in the case where
		/// the <see cref="Target"/> is not accessible (e.g. it has been removed).
		/// </summary>
		public Target Target => mTarget;

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetEventArgs"/> class.
		/// </summary>
		/// <param name="target">The <see cref="Target"/> that is associated with this event.</param>
		public TargetEventArgs(Target target)
		{
			mTarget = target;
			// With a null target the ID is built from null instead of being left unset, so
			// TargetId always holds a value.
			mTargetId = target != null ? target.TargetID : new TargetID(null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetEventArgs"/> class.
		/// </summary>
		/// <param name="targetID">The <see cref="SyveTia.Publish.Core.Project.TargetID"/> of the target that is associated with this event.</param>
		public TargetEventArgs(TargetID targetID)
		{
			mTarget = null;
			mTargetId = targetID;
		}
	}
}

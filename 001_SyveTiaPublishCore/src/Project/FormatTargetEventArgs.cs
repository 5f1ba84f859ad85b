using System;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Event args used for a format target event.
	/// </summary>
	public class FormatTargetEventArgs : EventArgs
	{
		/// <summary>
		/// Set once by the constructor and may be null, because the constructor does not check its
		/// argument.
		/// </summary>
		private readonly FormatTarget m_FormatTarget;

		/// <summary>
		/// The format target the event belongs to.
		/// </summary>
		public FormatTarget Target
		{
			get
			{
				return m_FormatTarget;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormatTargetEventArgs"/> class.
		/// </summary>
		/// <param name="formatTarget">The format target the event belongs to.</param>
		public FormatTargetEventArgs(FormatTarget formatTarget)
		{
			m_FormatTarget = formatTarget;
		}
	}
}

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Describes the scope a user has selected to deploy.
	/// </summary>
	public enum DeployScope
	{
		/// <summary>
		/// Deploy all changed and deleted content within the project.
		/// </summary>
		Everything,
		/// <summary>
		/// Deploy all changed and deleted content within the targets and groups.
		/// </summary>
		Groups,
		/// <summary>
		/// Deploy all changed and deleted content within the shell.
		/// </summary>
		Shell,
	}
}

/*
 * Contract for a runnable action; Execute reports success as a boolean.
 */
namespace SyveTia.Deploy.Confluence.Actions
{
	interface IAction
	{
		bool Execute();
	}
}

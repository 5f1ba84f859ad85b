
/*
 * Pairs a task group's name with the list of tasks it holds.
 */
namespace SyveTia.Publish.Core.Format
{
	public interface IFormatTaskGroup
	{
		string Name{get;}
		IFormatTaskList Tasks{get;}
	}
}

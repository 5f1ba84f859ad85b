/*
 * Declares the single visit entry point that the reflective Visitor base implements.
 */
namespace SyveTia.Publish.Core.Common
{
	public interface IVisitor
	{
		void Visit(object visitable);
	}
}

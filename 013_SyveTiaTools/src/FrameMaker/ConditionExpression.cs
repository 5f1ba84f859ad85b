namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// A named Boolean condition expression, the element type of the IConditionExpression lists.
	/// </summary>
	public class ConditionExpression
	{
	}
}

/*
 * Describes one stage: its parameters, type and action strings, and whether its type is XSL.
 */
using System;

namespace SyveTia.Publish.Core.Format
{
	public interface IStage
	{
		IParameters Parameters {get;}
		string Type{get;}
		string Action{get;}
		bool IsTypeXSL {get;}
	}
}

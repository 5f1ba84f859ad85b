/*
 * Two views that receive scan results: variables, and conditions together with a list of
 * expression strings.
 */
using System;
using System.Collections.Generic;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Controls
{
	public interface IVariablesView
	{
		void SetData( VariableCollection variables );
	}

	public interface IConditionsView
	{
		void SetData( ConditionCollection dataCollection, List<String> expressions );
	}
}

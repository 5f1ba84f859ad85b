using System;
using Infragistics.Win;
using SyveTia.Automap.Core;

namespace AutomapAdmin.UI
{
	internal class EStatusFilter : IEditorDataFilter
	{
		public object Convert(EditorDataFilterConvertArgs conversionArgs)
		{
			Object result = null;

			//  Converting StatusResult to its display string:
			if (
				(conversionArgs.Value != null)
				&& (conversionArgs.Value.GetType() == typeof(StatusResult))
				&& (conversionArgs.Direction == ConversionDirection.OwnerToEditor)
				)
			{
				// Only a non-null value of exactly StatusResult type going to the editor is
				// converted; anything else returns null unhandled, leaving it to other filters.
				result = Util.GetStatusDisplayString((StatusResult) conversionArgs.Value);

				//  Prevent processing by other filters in the chain:
				conversionArgs.Handled = true;
			}

			return result;
		}
	}
}

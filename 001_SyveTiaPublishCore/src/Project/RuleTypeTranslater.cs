/*
 * Translates between RuleType values and their names using two tables filled once from every enum
 * value.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.Collections.Generic;

	public static class RuleTypeTranslater
	{
		/// <summary>
		/// Name lookups ignore case, so "none" and "None" both map to RuleType.None.
		/// </summary>
		private static Dictionary<string, RuleType> mStringToType = new Dictionary<string, RuleType>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<RuleType, string> mTypeToString = new Dictionary<RuleType, string>();

		static RuleTypeTranslater()
		{
			foreach (object type in Enum.GetValues(typeof(RuleType)))
			{
				Add((RuleType)type);
			}
		}

		private static void Add(RuleType ruleType)
		{
			mStringToType.Add(ruleType.ToString(), ruleType);
			mTypeToString.Add(ruleType, ruleType.ToString());
		}

		public static RuleType Translate(string ruleType)
		{
			if (mStringToType.ContainsKey(ruleType))
				return mStringToType[ruleType];

			return RuleType.None;
		}

		public static string Translate(RuleType ruleType)
		{
			// A value that is not a defined member has no entry, so this indexer throws
			// KeyNotFoundException.
			return mTypeToString[ruleType];
		}
	}
}

using System;
using System.IO;
using SyveTia.Automap.Core;
using SyveTia.Automap.Core.Collections;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;
using ConditionCollection = SyveTia.Automap.Core.Collections.ConditionCollection;
using VariableCollection = SyveTia.Automap.Core.Collections.VariableCollection;

namespace SyveTia.Automap.Core
{
	public sealed class ProjectUtils
	{
		/// <summary>
		/// Picks the first free name among "Automap Temp", "Automap Temp 1", "Automap Temp 2", and
		/// so on, so an existing folder is never reused. Checking and creating are separate steps,
		/// so two callers may still pick the same name.
		/// </summary>
		public static string GetTempDirectory(string path)
		{
			string strTempPath;
			string strTempDir = "Automap Temp";
			strTempPath = Path.Combine(path, strTempDir);
			int i = 0;
			while (LongPathIO.DirectoryExists(strTempPath))
			{
				i++;
				strTempDir = string.Format("{0} {1}", "Automap Temp", i);
				strTempPath = Path.Combine(path, strTempDir);
			}
			// create temp directory
			LongPathIO.CreateDirectory(strTempPath);
			return strTempPath;
		}

		public static TargetCollection GetTargets(Project project)
		{
			TargetCollection targets = new TargetCollection();
			foreach (FormatTarget target in project.TargetManager.FormatTargets)
			{
				Target t = new Target(target.Name, target.FormatInfo.Name, target.FormatInfo.Type, true);
				t.DeployTarget = target.DeploySettingKey;
				targets.Add(t);
			}

			return targets;
		}

		public static ConditionCollection GetConditions(FormatTarget formatTarget)
		{
			ConditionCollection conditions = new ConditionCollection();
			foreach (SyveTia.Publish.Core.Project.Condition projectCondition in formatTarget.Configuration.Conditions)
			{
				Condition condition = new Condition(projectCondition);
				conditions.Add(condition);
			}

			return conditions;
		}

		public static VariableCollection GetVariables(FormatTarget formatTarget)
		{
			VariableCollection variables = new VariableCollection();
			foreach (SyveTia.Publish.Core.Project.Variable projectVariable in formatTarget.Configuration.Variables)
			{
				Variable variable = new Variable(projectVariable);
				variables.Add(variable);
			}

			return variables;
		}

		public static FormatSettingCollection GetFormatSettings(FormatTarget formatTarget)
		{
			FormatSettingCollection settings = new FormatSettingCollection();
			foreach (ConfigurationSetting projectSetting in formatTarget.Configuration.Settings)
			{
				FormatSetting setting = new FormatSetting(projectSetting.Name, projectSetting.Value);
				settings.Add(setting);
			}
			return settings;
		}

		/// <summary>
		/// Removes job targets that don't exist in project, 
		/// Adds targets that exist in project but not in job
		/// </summary>
		public static void SyncTargets(Project project, Job job)
		{
			// Only project is checked; a null job throws on first use.
			if( project == null )
			{
				throw new ArgumentNullException("project");
			}

			// remove job targets that don't exist in the project
			for (int i= job.Targets.Count-1; i>=0; --i)
			{
				if (project.TargetManager.FormatTargets.GetByName(job.Targets[i].Name) == null)
				{
					job.Targets.RemoveAt(i);
				}
			}			
			
			// update job targets for existing job targets that are in the project
			foreach (FormatTarget target in project.TargetManager.FormatTargets)
			{
				Target jobTarget = job.Targets[target.Name];
				if (jobTarget != null)
				{
					// Existing job targets keep their own condition and variable values; only
					// missing names are added from the project below.
					jobTarget.Conditions.InheritExpressionSettings(target.Configuration.Conditions);

					//update Conditions of the JOB that exist in target configuration
					foreach (SyveTia.Publish.Core.Project.Condition condition in target.Configuration.Conditions)
					{
						if (!jobTarget.Conditions.ContainsKey(condition.Name))
						{
							Condition newCondition = new Condition(condition);
							jobTarget.Conditions.Add(newCondition);
						}
					}

					// update Variables of the JOB that exist in target configuration
					foreach (SyveTia.Publish.Core.Project.Variable variable in target.Configuration.Variables)
					{
						if (!jobTarget.Variables.ContainsKey(variable.Name))
						{
							Variable newVariable = new Variable(variable);
							jobTarget.Variables.Add(newVariable);
						}
					}
				}

			}

			// add targets not included in the job
			// If new job (doesn't have a path), set TargetOn to true.
			// If existing job (has a path), targets not in the job file were probably added to the project from outside Automap.  Don't want projects to be effected when
			//      that happens, so only change them when adding a new job.
			bool changeTargetOn = string.IsNullOrEmpty(job.Path);
			foreach (FormatTarget target in project.TargetManager.FormatTargets)
			{
				if (!job.Targets.ContainsKey(target.Name))
				{
					Target jobTarget = new Target(target.Name,
												  target.FormatInfo.Name,
												  target.FormatInfo.Type,
												  changeTargetOn);
					jobTarget.IsDeclared = changeTargetOn;

					// The target is added to the job before its conditions and variables are
					// filled in, so it is in the job even if filling in throws.
					job.Targets.Add(jobTarget);
					jobTarget.Conditions.InheritExpressionSettings(target.Configuration.Conditions);
					//update Conditions of the JOB with those defined in target configuration
					foreach (SyveTia.Publish.Core.Project.Condition condition in target.Configuration.Conditions)
					{
						Condition newCondition = new Condition(condition);
						jobTarget.Conditions.Add(newCondition);
					}
					//update Variables of the JOB with those defined in target configuration
					foreach (SyveTia.Publish.Core.Project.Variable variable in target.Configuration.Variables)
					{
						Variable newVariable = new Variable(variable);
						jobTarget.Variables.Add(newVariable);
					}
				}
			}
		}
	}
}

using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using SyveTia.Automap.Core.Resources;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core
{
	public class Script
	{
		public Script()
		{
		}

		/// <summary>
		/// try to create a Process object associated with the given script 
		/// </summary>
		/// <param name="job">job object associated with this script (might be null)</param>
		/// <param name="scriptloc">default location of the script if job is null</param>
		/// <param name="project">project object associated with this script (might be null)</param>
		/// <param name="target">target format object associated with this script (might be null)</param>
		/// <param name="action">build action associated with this script (might be null)</param>
		/// <param name="scriptText">string contents of the script</param>
		/// <returns>prepared Process object containing the script otherwise, null if cannot create the Process object</returns>
		public static Process CreateProcess( Job job, string scriptloc, Project project, FormatTarget target, StringBuilder scriptText, ScriptAction action)
		{
			// An empty script gives no process; RunScript then returns false for the null.
			if (scriptText.Length == 0)
			{
				return null;
			}

			AutomapPreferences preferences = SyveTiaContainerApplication.GetService<AutomapPreferences>();
			foreach (ScriptVariable variable in preferences.Variables)
			{
				// the variable format is ${name}
				string variableName = string.Format("{0}{1}{2}", "${", variable.Name, "}");
				string variableValue = GetVariableValue(job, variable, project, target, action);

				// Variables with no value are left as literal ${name} text in the script. Replace
				// works on the StringBuilder in place, so the caller's builder changes too.
				if (variableValue != string.Empty)
				{
					scriptText = scriptText.Replace(variableName, variableValue);
				}
			}
			// create a batch file to run the script in the job's folder
			string batchFilename = "script.bat";
			// GetTempFile makes the name unique in scriptloc, so several scripts in one folder
			// don't overwrite each other's batch file.
			string batchFilePath = FileUtil.GetTempFile(System.IO.Path.Combine(scriptloc, batchFilename));

			Process process = null;

			if (CreateScriptFile(batchFilePath, scriptText))
			{
				// found a script. create a process to run it.
				ProcessStartInfo start = new ProcessStartInfo();
				start.FileName = batchFilePath;
				// Off Windows the script runs through the shell.
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					start.FileName = "/bin/sh";
					start.Arguments = string.Format("\"{0}\"", batchFilePath);
				}
				// Scripts run from the job's folder when the job has a path, and otherwise from
				// scriptloc.
				if (job != null && job.Path != string.Empty)
				{
					start.WorkingDirectory = FileUtil.GetDirectoryName(job.Path);
				}
				else
				{
					start.WorkingDirectory = scriptloc;
				}
				// Output can only be redirected when UseShellExecute is false.
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				start.RedirectStandardError = true;
				start.WindowStyle = ProcessWindowStyle.Hidden;
				process = new Process();
				process.StartInfo = start;
			}

			return process;
		}

		/// <summary>
		/// try to write the given text into the given batch file
		/// </summary>
		/// <param name="batchFilePath">full filename (i.e. C:\temp\script.bat) of the batch file to write</param>
		/// <param name="scriptText">text to write into the batch file</param>
		/// <returns>true if was able to write the script text into the batch file</returns>
		private static bool CreateScriptFile( string batchFilePath, StringBuilder scriptText )
		{
			bool success = false;
			System.IO.TextWriter sw = null;
			try
			{
				// try to create a batch file to run the script from
				sw = LongPathIO.CreateTextFile(batchFilePath);
				// "@echo off" stops cmd from echoing every command into the logged output.
				if (Environment.OSVersion.Platform != PlatformID.Unix)
				{
					sw.WriteLine( "@echo off" );
				}
				sw.WriteLine();
				sw.Write( scriptText.ToString() );
				success = true;
			}
			catch ( Exception e )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append(Errors.ErrorRunningScriptFormat(batchFilePath));
				builder.Append(Environment.NewLine);
				builder.Append("\t");
				builder.Append(e.Message);
				Log.User.Error(builder.ToString());
				success = false;
			}
			finally
			{
				if (sw != null)
				{
					sw.Close();
				}
			}
			return success;
		}

		/// <summary>
		/// given an automap variable, try to find its value from the given data
		/// </summary>
		/// <param name="job">job object associated with this variable (might be null)</param>
		/// <param name="variable">automap variable to find value of</param>
		/// <param name="project">project object associated with this variable (might be null)</param>
		/// <param name="target">target format object associated with this variable (might be null)</param>
		/// <param name="action">build action associated with this variable (might be null)</param>
		/// <returns>value of the given automap variable if it can be found, otherwise an empty string</returns>
		private static string GetVariableValue(Job job, ScriptVariable variable, Project project, FormatTarget target, ScriptAction action)
		{
            string retVal = string.Empty;
			switch (variable.Name)
			{
				case "JobName":
				    if (job != null)
				    {
				        retVal = job.Name;
				    }
					break;
                case "JobFile":
				if (job != null && job.Path != string.Empty)
				{
                    retVal = job.Path;
				}
					break;
				case "JobDir":
				    if (job != null && job.Path != string.Empty)
				    {
                        retVal = FileUtil.GetDirectoryName(job.Path);
				    }
					break;
				case "ProjectFile":
				if (project != null)
				{
                    retVal = project.Path;
				}
					break;
				case "ProjectDir":
				    if (project != null)
				    {
                        retVal = FileUtil.GetDirectoryName(project.Path);
				    }
					break;
				case "TargetName":
				if (target != null)
				{
                    retVal = target.Name;
				}
					break;
                case "ErrorCount":
                    if (AutomapApplication.Instance.AutomapCLI != null)
                    {
                        int errorCount = AutomapApplication.Instance.AutomapCLI.ErrorCount;
                        retVal = errorCount.ToString();
                    }
                    break;
				case "BuildAction":
                    // BuildAction has no null check, unlike the other cases.
                    retVal = action.ToString();
					break;
				case "TargetOutputDir":
				if (target != null)
				{
                    retVal = target.OutputPath;
				}
					break;
				case "TargetDeployKey":
					if (target != null)
					{
                        retVal = target.DeploySettingKey;
					}
					break;
				case "DeployFolder":
					if (target != null)
					{
                        retVal = GetDeployPath(target);
					}
					break;
			}
            return retVal;
		}

		/// <summary>
		/// get the path where the given build target will be deployed
		/// </summary>
		/// <param name="target">the target object to get the path for</param>
		/// <returns>deploy path where the given build target will be deployed, if it can be found.  Otherwise an empty string</returns>
		private static string GetDeployPath( FormatTarget target )
		{
			string path = string.Empty;
			string deploySettingKey = target.DeploySettingKey;

			if (deploySettingKey == null || deploySettingKey == string.Empty)
			{
				return string.Empty;
			}

			IDeploySetting deploySetting = SyveTiaContainerApplication.GetService<PublisherPreferences>().DeploySettings[deploySettingKey];

			if (deploySetting != null)
			{
				// Only folder deploy settings give a path; any other deploy action gives an empty
				// string.
				if (deploySetting.Action == FolderDeploySetting.ACTION)
				{
					path = deploySetting.Configuration;
				}
			}
			return path;
		}

		public static bool RunScript( Process process )
		{
			bool success = true;
			// o is a fresh local object, so this lock never blocks another caller.
			object o = new object();
			if (process == null)
			{
				return false;
			}

			try
			{
				lock (o)
				{
					// run the script
					if (process.Start())
					{
						if (process.StartInfo.RedirectStandardOutput || process.StartInfo.RedirectStandardError)
						{
							while (!process.HasExited)
							{
								// ReadToEnd blocks until the stream closes, so in practice the
								// first call reads everything up to process exit; the loop and
								// sleep then only wait.
								ReadStreams(process);
								System.Threading.Thread.Sleep(500);
							}
						}
						// wait for the process to exit
						process.WaitForExit();
						// get the exit code
						// 0 : success
						success = (process.ExitCode == 0);
					}
				}
			}
			catch ( Exception e )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append(Errors.ErrorRunningScriptFormat(process.StartInfo.FileName));
				builder.Append(Environment.NewLine);
				builder.Append("\t");
				builder.Append(e.Message);
				Log.User.Error(builder.ToString());
				success = false;
			}
			finally
			{
				// Runs even after errors so leftover output is logged before the batch file is
				// deleted.
				ReadStreams(process);

				// delete the temp file (off Windows it is the shell's argument)
				string scriptFile = (Environment.OSVersion.Platform == PlatformID.Unix) ? process.StartInfo.Arguments.Trim('"') : process.StartInfo.FileName;
				if (LongPathIO.FileExists(scriptFile))
				{
					LongPathIO.DeleteFile(scriptFile);
				}
			}
			// return the result
			return success;
		}

		private static void ReadStreams(Process process)
		{
			string output;
			// Output is logged only when a command-line instance is running; otherwise it is read
			// and dropped, which still keeps the pipes from filling.
			Logger logger = AutomapApplication.Instance.AutomapCLI != null ? AutomapApplication.Instance.AutomapCLI.Logger : null;
			// Standard error is read while standard output is, so a script that fills the error
			// pipe before closing its output cannot block.
			System.Threading.Tasks.Task<string> error = process.StartInfo.RedirectStandardError ? process.StandardError.ReadToEndAsync() : null;

			if (process.StartInfo.RedirectStandardOutput)
			{
				output = process.StandardOutput.ReadToEnd();
				if (output != string.Empty && logger != null)
				{
					logger.User.Info(output);
				}
			}

			if (error != null)
			{
				output = error.Result;
				if (output != string.Empty && logger != null)
				{
					logger.User.Info(output);
				} 
			}
		}
	}

	/// <summary>
	/// A type safe system.collections.arraylist which expects only ScriptVariable objects
	/// </summary>
	/// <remarks>
	/// Import: .Contains only verifies that two entries are different object references, not how they are constructed.
	/// So it is possible to add identical items to a list!
	/// </remarks>
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]		 
	public class ScriptVariableCollection : System.Collections.ArrayList
	{
		/// <summary>Add a preconstructed node to the list</summary>
		public ScriptVariable Add(ScriptVariable obj)
		{
			// Duplicates, including the same reference twice, are allowed.
			base.Add(obj);
			return obj;
		}

		/// <summary>Create a node of the specified type and add it to the list</summary>
		public ScriptVariable Add()
		{
			return this.Add(new ScriptVariable());
		}
		
		/// <summary>Add the given node to the list at the specified location</summary>
		public void Insert(int index, ScriptVariable obj) 
		{
			base.Insert(index, obj);
		}

		/// <summary>Remove the specified item from the list</summary>
		public void Remove(ScriptVariable obj) 
		{
			base.Remove(obj);
		}

		/// <summary>Get or set the node at the specified index </summary>
		public new ScriptVariable this[int index] 
		{
			get { return (ScriptVariable)base[index]; }
			set { base[index] = value; }
		}

		public void AddRange(ScriptVariableCollection list)
		{
			foreach (ScriptVariable item in list)
			{
				this.Add(item);
			}
		}
	}
}

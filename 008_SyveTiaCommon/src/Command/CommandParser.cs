using System;
using System.Collections;
using System.IO;

namespace SyveTia.Common.Command
{
	/// <summary>
	/// Matches command-line arguments against the options of its listeners. Arguments that are no
	/// option, unknown options and everything after "--" are kept as UnhandledArguments.
	/// </summary>
	public class CommandParser
	{
		private const int DefaultMissingArgExitCode = 1;

		private readonly string _appName;
		private readonly string _argHelp;
		private readonly ArrayList _listeners = new ArrayList();
		private string[] _unhandled = new string[0];

		private bool _autohelp = false;
		private bool _exitOnHelp = true;
		private bool _exitOnMissingArg = true;
		private int _missingArgExitCode = DefaultMissingArgExitCode;
		private TextWriter _out = Console.Out;
		private TextWriter _error = Console.Error;

		public CommandParser(string appName)
			: this(appName, string.Empty)
		{
		}

		/// <param name="appName">program name shown in the usage line</param>
		/// <param name="argHelp">what the free arguments are, shown in the usage line</param>
		public CommandParser(string appName, string argHelp)
		{
			_appName = appName;
			_argHelp = argHelp;
		}

		public string[] UnhandledArguments
		{
			get { return _unhandled; }
		}

		public void AddCommandListener(ICommandListener listener)
		{
			_listeners.Add(listener);
		}

		public void RemoveCommandListener(ICommandListener listener)
		{
			_listeners.Remove(listener);
		}

		/// <summary>
		/// With autohelp on, -h, -? and --help print the help text; with exit on, the process
		/// then ends with exit code 0.
		/// </summary>
		public void EnableAutohelp(bool enabled, bool exit)
		{
			_autohelp = enabled;
			_exitOnHelp = exit;
		}

		/// <summary>
		/// With exit on, an option missing its argument prints the usage and ends the process with
		/// exitCode (-1 for the default code 1); with exit off, Parse throws ArgumentException.
		/// </summary>
		public void SetExitOnMissingArg(bool exit, int exitCode)
		{
			_exitOnMissingArg = exit;
			_missingArgExitCode = (exitCode == -1) ? DefaultMissingArgExitCode : exitCode;
		}

		public void Parse(string[] args)
		{
			ArrayList unhandled = new ArrayList();

			foreach (ICommandListener listener in _listeners)
			{
				foreach (CommandOption option in listener.Options)
				{
					option.Reset();
				}
			}

			for (int i = 0; i < args.Length; ++i)
			{
				string arg = args[i];

				if (arg == "--")
				{
					for (++i; i < args.Length; ++i)
					{
						unhandled.Add(args[i]);
					}
					break;
				}

				if (_autohelp && (arg == "-h" || arg == "-?" || arg == "--help"))
				{
					Help();
					if (_exitOnHelp)
					{
						System.Environment.Exit(0);
					}
					continue;
				}

				if (arg.StartsWith("--") && arg.Length > 2)
				{
					string name = arg.Substring(2);
					string value = null;
					int equals = name.IndexOf('=');
					if (equals >= 0)
					{
						value = name.Substring(equals + 1);
						name = name.Substring(0, equals);
					}

					ICommandListener listener;
					CommandOption option = FindLong(name, out listener);
					if (option == null || (!option.ExpectsArgument && value != null))
					{
						unhandled.Add(arg);
						continue;
					}

					if (option.ExpectsArgument && value == null)
					{
						if (i + 1 >= args.Length)
						{
							MissingArg(arg);
							continue;
						}
						value = args[++i];
					}

					Matched(listener, option, value);
				}
				else if (arg.StartsWith("-") && arg.Length > 1)
				{
					// A run of short options such as -cu; an option with an argument takes the
					// rest of the token, or the next argument when nothing is left.
					bool known = true;
					for (int c = 1; c < arg.Length && known; ++c)
					{
						ICommandListener listener;
						CommandOption option = FindShort(arg[c], out listener);
						if (option == null)
						{
							known = false;
						}
						else if (!option.ExpectsArgument)
						{
							Matched(listener, option, null);
						}
						else
						{
							string value = arg.Substring(c + 1);
							if (value.Length == 0)
							{
								JoinedCommandOption joined = option as JoinedCommandOption;
								if (i + 1 >= args.Length || (joined != null && !joined.ArgCanSplit))
								{
									MissingArg("-" + arg[c]);
									break;
								}
								value = args[++i];
							}
							Matched(listener, option, value);
							break;
						}
					}

					if (!known)
					{
						unhandled.Add(arg);
					}
				}
				else
				{
					unhandled.Add(arg);
				}
			}

			_unhandled = (string[])unhandled.ToArray(typeof(string));
		}

		/// <summary>
		/// Prints the usage line and every shown option of each listener.
		/// </summary>
		public void Help()
		{
			Usage(_out);

			foreach (ICommandListener listener in _listeners)
			{
				_out.WriteLine();
				_out.WriteLine(listener.Description + ":");
				foreach (CommandOption option in listener.Options)
				{
					if (option.Show)
					{
						WriteOption(_out, option.GetHelpName(), option.Description);
					}
				}
			}

			if (_autohelp)
			{
				_out.WriteLine();
				_out.WriteLine(Strings.HelpCommand);
				WriteOption(_out, "-h, --help", Strings.HelpCommandDescription);
			}
		}

		private void Usage(TextWriter writer)
		{
			string usage = "Usage: " + _appName + " [options]";
			if (!string.IsNullOrEmpty(_argHelp))
			{
				usage += " " + _argHelp;
			}
			writer.WriteLine(usage);
		}

		private static void WriteOption(TextWriter writer, string name, string description)
		{
			writer.WriteLine("  {0,-30} {1}", name, description);
		}

		private void MissingArg(string option)
		{
			string message = string.Format("{0}: option '{1}' requires an argument", _appName, option);
			if (!_exitOnMissingArg)
			{
				throw new ArgumentException(message);
			}

			_error.WriteLine(message);
			Usage(_error);
			System.Environment.Exit(_missingArgExitCode);
		}

		private static void Matched(ICommandListener listener, CommandOption option, string value)
		{
			option.OptionMatched(value);
			listener.OptionMatched(option, value);
		}

		private CommandOption FindLong(string name, out ICommandListener owner)
		{
			foreach (ICommandListener listener in _listeners)
			{
				foreach (CommandOption option in listener.Options)
				{
					if (!string.IsNullOrEmpty(option.LongName) && option.LongName == name)
					{
						owner = listener;
						return option;
					}
				}
			}
			owner = null;
			return null;
		}

		private CommandOption FindShort(char name, out ICommandListener owner)
		{
			foreach (ICommandListener listener in _listeners)
			{
				foreach (CommandOption option in listener.Options)
				{
					if (option.ShortName != '\0' && option.ShortName == name)
					{
						owner = listener;
						return option;
					}
				}
			}
			owner = null;
			return null;
		}
	}
}

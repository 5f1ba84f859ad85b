using System;

namespace SyveTia.Common.Command
{
	/// <summary>
	/// One command-line option, given as --longName or -s (the short name '\0' or a null long name
	/// leaves that form out). An option that expects an argument takes it from --longName=value,
	/// from the rest of a short option token (-dvalue) or from the next argument.
	/// </summary>
	public class CommandOption
	{
		private readonly string _longName;
		private readonly Char _shortName;
		private readonly bool _hasArg;
		private readonly string _argHelp;
		private readonly string _description;
		private readonly bool _show;
		private readonly Object _default;

		private bool _matched;
		private string _arg;

		public CommandOption(
			string longName,
			Char shortName,
			bool hasArg,
			string argHelp,
			string argDesc)
			: this(longName, shortName, hasArg, argHelp, argDesc, true, null)
		{
		}

		public CommandOption(
			string longName,
			Char shortName,
			bool hasArg,
			string argHelp,
			string argDesc,
			bool show,
			Object def)
		{
			_longName = longName;
			_shortName = shortName;
			_hasArg = hasArg;
			_argHelp = argHelp;
			_description = argDesc;
			_show = show;
			_default = def;
		}

		public virtual string LongName
		{
			get { return _longName; }
		}

		public virtual char ShortName
		{
			get { return _shortName; }
		}

		public bool ExpectsArgument
		{
			get { return _hasArg; }
		}

		public string ArgumentHelp
		{
			get { return _argHelp; }
		}

		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Whether the option is listed in the help text.
		/// </summary>
		public bool Show
		{
			get { return _show; }
		}

		public Object DefaultValue
		{
			get { return _default; }
		}

		public bool Matched
		{
			get { return _matched; }
		}

		/// <summary>
		/// The argument of the last match; without a match, the default value as text (or null).
		/// </summary>
		public string Arg
		{
			get
			{
				if (_matched)
				{
					return _arg;
				}
				return (_default == null) ? null : _default.ToString();
			}
		}

		/// <summary>
		/// Called by the parser for each match; arg is null for an option without argument.
		/// </summary>
		public virtual void OptionMatched(string arg)
		{
			_matched = true;
			_arg = arg;
		}

		/// <summary>
		/// Forgets earlier matches; the parser calls it before each parse.
		/// </summary>
		public virtual void Reset()
		{
			_matched = false;
			_arg = null;
		}

		/// <summary>
		/// The option as the help text shows it, e.g. "-d, --deployfolder directory".
		/// </summary>
		internal string GetHelpName()
		{
			string name = string.Empty;
			if (ShortName != '\0')
			{
				name = "-" + ShortName;
			}
			if (!string.IsNullOrEmpty(LongName))
			{
				name = (name.Length > 0) ? (name + ", --" + LongName) : ("--" + LongName);
			}
			if (ExpectsArgument && !string.IsNullOrEmpty(ArgumentHelp))
			{
				name += " " + ArgumentHelp;
			}
			return name;
		}
	}
}

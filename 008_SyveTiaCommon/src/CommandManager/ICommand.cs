using System;
using System.Collections.Generic;

namespace SyveTia.Common.CommandManager
{
	/// <summary>
	/// A command named by its key; its invokers decide whether it is enabled and carry it out.
	/// </summary>
	public interface ICommand
	{
		string Key { get; }

		void UpdateStatus(CommandStatusEventArgs eventArgs);
		void Execute();
		void AddInvoker(ICommandInvoker executer);
		void RemoveInvoker(ICommandInvoker executer);
	}

	/// <summary>
	/// Handles the commands whose keys it lists: reports their status and executes them.
	/// </summary>
	public interface ICommandInvoker
	{
		string[] Commands { get; }

		void GetCommandStatus(CommandStatusEventArgs eventArgs);
		void Execute(ICommand command);
	}

	/// <summary>
	/// Holds the commands of a window and routes them to their invokers.
	/// </summary>
	public interface ICommandManager
	{
		IDictionary<string, ICommand> Commands { get; }

		void UpdateCommands();
		ICommand AddCommand(string commandKey);
		void AddCommand(ICommand command);
		void RemoveCommand(string commandKey);
		void RemoveCommand(ICommand command);
		void AddInvoker(string commandKey, ICommandInvoker invoker);
		void AddInvoker(ICommandInvoker invoker);
		void RemoveInvoker(ICommandInvoker invoker);
		void RemoveInvoker(string commandKey, ICommandInvoker invoker);
	}

	/// <summary>
	/// The status an invoker reports for one command. A command starts disabled, visible and
	/// without a caption of its own.
	/// </summary>
	public class CommandStatusEventArgs : EventArgs
	{
		private string mKey;
		private bool mEnabled = false;
		private bool mVisible = true;
		private string mCaption = null;

		public CommandStatusEventArgs(string key)
		{
			mKey = key;
		}

		public string Key
		{
			get { return mKey; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}

		public string Caption
		{
			get { return mCaption; }
			set { mCaption = value; }
		}
	}
}

using System.Collections.Generic;

using System.Windows.Forms;

using SyveTia.Common.Exceptions;



namespace SyveTia.Common.CommandManager

{

    /// <summary>

    /// This is a basic skelton implementation of ICommandManager. 

    /// Inheritors must implement the UpdateCommand method for their UI to update the commands in their own way.

    /// </summary>

    public abstract class CommandManager : ICommandManager

    {

		/// <summary>

		/// The Dictionary of commands by CommandKeys.

		/// 1 to many CommandKey -> Command, but CommandKey -> Many Invokers.

		/// </summary>

        private Dictionary<string, ICommand> m_Commands;



        /// <summary>

		/// Inheritor MUST implement this method to update the UI for the command that updates

		/// </summary>

        /// <param name="command">The command we are updating</param>

        /// <param name="args">Which holds the status for the Command.</param>

        protected abstract void UpdateCommand( ICommand command, CommandStatusEventArgs args );



        /// <summary>

		/// Constructor

		/// </summary>

        public CommandManager()

        {

            m_Commands = new Dictionary<string, ICommand>();

        }



        /// <summary>

        /// A helper function that sets up the command status down in the tree first, and then returns the

		/// command status back.

        /// </summary>

        /// <param name="command">Command to Update</param>

        /// <returns>The command status that was determined as a result of the update</returns>

        protected CommandStatusEventArgs GetCommandStatus( ICommand command )

        {

            // Fresh args are made for each call, so one command's status never carries into
            // another's.
            CommandStatusEventArgs args = new CommandStatusEventArgs( command.Key );

            command.UpdateStatus( args );

            return args;

        }



        /// <summary>

		/// Convenience helper function for GetCommandStatus(ICommand) by just key value.

        /// </summary>

        /// <param name="key">command to be updated</param>

        /// <returns>The command status of the Command.</returns>

        protected CommandStatusEventArgs GetCommandStatus( string key )

        {

            // This throws KeyNotFoundException if the key is not registered.
            return GetCommandStatus( m_Commands[key] );

        }



        /// <summary>

        /// List of current commands is accessible through this property.  

		/// Do not make modifications to this list, add commands this way.

        /// </summary>

        public System.Collections.Generic.IDictionary<string, ICommand> Commands

        {

            get

            {

                // This returns the live dictionary, not a copy. Adding through it skips the
                // KeyExistsException check in AddCommand.
                return m_Commands;

            }

        }



        /// <summary>

        /// Cause the CommandManager to research the status of all commands.

        /// </summary>

        public void UpdateCommands()

        {

            // UpdateCommand must not add or remove commands, because changing the dictionary
            // during this loop makes the enumerator throw InvalidOperationException.
            foreach ( System.Collections.Generic.KeyValuePair<string, ICommand> cmd in m_Commands )

            {

                // The status is gathered before the UI update, so UpdateCommand sees what the
                // invokers reported.
                CommandStatusEventArgs args = GetCommandStatus( cmd.Value );

                UpdateCommand( cmd.Value, args );

            }

        }   



		/// <summary>

		/// Same as ICommandManager.AddCommand(string), but returns it instead of requiring you to 

		/// fetch it back out again.

		/// </summary>

		/// <param name="commandKey">Unique key of command to add</param>

        /// <returns>Interface to the command we created.</returns>

        public ICommand AddCommand( string commandKey )

        {

            Command cmd;



            // A null key makes ContainsKey throw ArgumentNullException. A duplicate key throws
            // KeyExistsException and leaves the existing command in place.
            if ( m_Commands.ContainsKey( commandKey ) == false ) 

            {

                cmd = new Command( commandKey );

                m_Commands.Add( commandKey, cmd );

            } 

            else 

            {

                throw new SyveTia.Common.Exceptions.KeyExistsException( commandKey );

            }



            return cmd;

        }



        /// <summary>

        /// Removes the command by key from the list of commands.

        /// </summary>

        /// <param name="commandKey">Key of the command to remove.</param>

        public void RemoveCommand( string commandKey )

        {

            // An unknown key does nothing, and the removed command keeps its invokers.
            m_Commands.Remove( commandKey );

        }



        /// <summary>

        /// Adds a custom command to the CommandManager; not needed for normal ICommandInvoker

        /// operations.

        /// </summary>

        /// <param name="command">The ICommand interface to add.</param>

        public void AddCommand( ICommand command )

        {

            if ( m_Commands.ContainsKey( command.Key ) == false ) 

            {

                m_Commands.Add( command.Key, command );

            } 

            else

            {

                throw new KeyExistsException( command.Key );

            }

        }



        /// <summary>

        /// Remove a command directly by it's ICommand interface.

        /// </summary>

        /// <param name="command">The ICommand to remove.</param>

        public void RemoveCommand( ICommand command )

        {

            // This removes whatever command holds this key, even a different instance. An unknown
            // key does nothing.
            m_Commands.Remove( command.Key );

        }



        /// <summary>

        /// Add an ICommandInvoker to a specific command.

        /// </summary>

        /// <param name="commandKey"></param>

        /// <param name="invoker"></param>

        public void AddInvoker( string commandKey, ICommandInvoker invoker )

        {

            // The command must already exist, and an unknown key throws KeyNotFoundException.
            // AddInvoker(ICommandInvoker) instead creates any missing commands.
            m_Commands[commandKey].AddInvoker( invoker );

        }



        /// <summary>

        /// Add any number of Command Invokers; they all provide a list of the command keys they can process, and

        /// are added to the command dictionary (And created for you) and this data structure.

        /// </summary>

        /// <param name="invoker"></param>

        public void AddInvoker( ICommandInvoker invoker )

        {

            ICommand command;

            // The invoker is appended to every command it lists, so it ranks after invokers added
            // earlier for that command. A key listed twice adds it twice.
            foreach ( string key in invoker.Commands )

            {

                if ( m_Commands.ContainsKey( key ) == true )

                {

                    command = m_Commands[ key ];

                }

                else

                {

                    // The ContainsKey check above keeps this call from throwing
                    // KeyExistsException.
                    command = AddCommand( key );

                }



                command.AddInvoker( invoker );

            }



        }



        /// <summary>

        /// Remove ALL instances of this invoker from the commands it is a participant in.

        /// </summary>

        /// <param name="invoker"></param>

        public void RemoveInvoker( ICommandInvoker invoker )

        {

            foreach ( string key in invoker.Commands )

            {

                // Keys with no registered command are skipped.
                if ( m_Commands.ContainsKey( key ) == true ) m_Commands[key].RemoveInvoker( invoker );

            }

        }



        /// <summary>

        /// Remove ALL instances of this invoker from the specified command.

        /// </summary>

        /// <param name="commandKey"></param>

        /// <param name="invoker"></param>

        public void RemoveInvoker( string commandKey, ICommandInvoker invoker )

        {

            if ( m_Commands.ContainsKey( commandKey ) == true ) m_Commands[commandKey].RemoveInvoker( invoker );

        }

    }

}

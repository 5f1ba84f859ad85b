using System.Collections.Generic;

using System.Windows.Forms;



namespace SyveTia.Common.CommandManager

{

    /// <summary>

    /// Implementation of ICommand.

    /// </summary>

    public class Command : ICommand

    {

        private string m_Key;



		/// <summary>

		/// A list of ICommandInvokers for this command, if multiple are defined, 

		/// then the first that reports back a valid GetCommandStatus result is used.

		/// </summary>

        private List<ICommandInvoker> m_Executers;



        /// <summary>

        ///the last Command invocker that updated its status when UpdateStatus() was called.

        /// </summary> 

        private ICommandInvoker m_CurrentExecuter;



        /// <summary>

        /// Constructor.

        /// </summary>

        /// <param name="key">The key for the Command.</param>

        public Command( string key )

        {

            m_Key = key;

            m_Executers = null;

            m_CurrentExecuter = null;

        }



        /// <summary>

        /// Command Key value.

        /// </summary>

        public string Key { get { return m_Key; } }



        /// <summary>

        /// After calling this function, the state of this command correctly reflects what the 

		/// CommandManager found.

        /// </summary>

        /// <param name="eventArgs"></param>

        public virtual void UpdateStatus( CommandStatusEventArgs eventArgs )

        {

            if ( m_Executers == null ) return;



            // Invokers are asked in the order they were added, and all of them share the same
            // event args. The first one to set Enabled becomes the current invoker, and the
            // invokers after it are not asked.
            foreach ( ICommandInvoker exec in m_Executers )

            {

                exec.GetCommandStatus( eventArgs );

                if ( eventArgs.Enabled == true )

                {

                    m_CurrentExecuter = exec;

                    return;

                }

            }

        }



        /// <summary>

        /// Executes the command through the current invoker, or the only invoker if there is just one.

        /// </summary>

        public virtual void Execute()

        {

            if ( m_Executers != null )

            {

                // With several invokers, only the one chosen by UpdateStatus runs. If none has
                // reported enabled yet, nothing runs.
                if ( m_Executers.Count > 1 && m_CurrentExecuter != null )

                {

                    m_CurrentExecuter.Execute( this ); 

                    return;

                }

              

                // A single invoker runs without its status being checked. With no invokers,
                // nothing happens.
                if ( m_Executers.Count == 1 )

                {

                    m_Executers[0].Execute( this );

                }

            }

        }



        /// <summary>

        /// Add a new Invoker to the queue to be called to execute this command. 

		/// Checked in order added for command status first.

        /// </summary>

        /// <param name="executer">The CommandInvoker to be added.</param>

        public virtual void AddInvoker( ICommandInvoker executer )

        {

            if ( m_Executers == null )

            {

                // The list is created on first use. Duplicates are kept, and each copy is asked in
                // turn.
                m_Executers = new List<ICommandInvoker>( 4 );

            }



            m_Executers.Add( executer );

        }



        /// <summary>

        /// Removes the CommandInvoker from the list of command Invokers.

        /// </summary>

        /// <param name="executer">The CommandInvoker.</param>

        public virtual void RemoveInvoker( ICommandInvoker executer ) 

        {

            // List.Remove drops only the first matching entry.
            if ( m_Executers != null ) m_Executers.Remove( executer );

        }

    }

}

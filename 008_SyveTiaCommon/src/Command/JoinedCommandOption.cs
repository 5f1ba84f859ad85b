/*
 * A repeatable option with a short name only, carrying a flag that states whether its argument may
 * be split, read through ArgCanSplit.
 */
using System;


namespace SyveTia.Common.Command
{
	public class JoinedCommandOption : RepeatableCommandOption
	{
        private readonly bool _cansplit;

        /// <summary>
        /// The base receives null as the long name and null as the default value.
        /// </summary>
        public JoinedCommandOption(
            Char shortName,
            bool canSplit,
            string argHelp,
            string argDesc,
            bool show)
            : base(null, shortName, argHelp, argDesc, show, null)
        {
            this._cansplit = canSplit;
        }
    

        virtual public bool ArgCanSplit
        {
            get
            {
                return _cansplit;
            }
        }

	}

}

/*
 * A command option that always takes an argument and may occur several times, keeping every
 * matched argument in order until Reset clears the list.
 */
using System;
using System.Collections;

namespace SyveTia.Common.Command
{
	public class RepeatableCommandOption : CommandOption
	{
        private ArrayList _list = new ArrayList();

        public RepeatableCommandOption(
            string longName, 
            Char shortName, 
            string argHelp, 
            string argDesc)
			: base(longName, shortName, true, argHelp, argDesc, true, null)
		{
        }

        public RepeatableCommandOption(
            string longName, 
            Char shortName, 
            string argHelp, 
            string argDesc,
            bool show,
            Object def)
            : base(longName, shortName, true, argHelp, argDesc, show, def)
        {
        }

		/// <summary>
		/// Base matching runs first, then the argument goes to AddArg, the hook subclasses override
		/// to change how values are stored.
		/// </summary>
		public override void OptionMatched(string arg) 
		{
			base.OptionMatched(arg);
			AddArg(arg);
		}

        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later additions but
        /// cannot change it.
        /// </summary>
        virtual public IList GetArgs()
        {
            return ArrayList.ReadOnly(_list);
        }

		public override void Reset()
		{
			base.Reset();
			_list.Clear();
		}

        virtual protected void AddArg(string arg)
        {
            _list.Add(arg);
        }

    }
}

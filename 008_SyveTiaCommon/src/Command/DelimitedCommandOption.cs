/*
 * A repeatable option that splits each matched argument on a delimiter before recording it, so one
 * occurrence on the command line can supply several values; the short constructor uses "," as the
 * delimiter and null as the default.
 */
using System;


namespace SyveTia.Common.Command
{
    public class DelimitedCommandOption : RepeatableCommandOption
    {
        private readonly string _delim;


        public DelimitedCommandOption(
            string longName,
            Char shortName,
            string argHelp,
            string argDesc)
            : this(longName, shortName, argHelp, argDesc, true, null, ",")
        {
        }


        public DelimitedCommandOption(
            string longName,
            Char shortName,
            string argHelp,
            string argDesc,
            bool show,
            Object def,
            string delim)
            : base(longName, shortName, argHelp, argDesc, show, def) 
        {
            this._delim = delim;
        }

        /// <summary>
        /// Each character of the delimiter string is a separator on its own, and empty pieces are
        /// kept: with ",", "a,b,,c" records "a", "b", "" and "c".
        /// </summary>
        protected override void AddArg(string arg)
        {
            string[] args = arg.Split(this._delim.ToCharArray());
            foreach (var a in args)
            {
                base.AddArg(a);
            }
        }

    }
}

/*
 * A fixed command listener: Description and Options return exactly the description and option
 * array passed to the constructor, overriding the abstract members of AbstractCommandListener.
 */
namespace SyveTia.Common.Command
{
    public class DefaultCommandListener : AbstractCommandListener
    {
        private readonly string      	_description;
        private readonly CommandOption[]	_options;

        public override string Description
        {
            get
            {
                return _description;
            }
        }

        public override CommandOption[] Options
        {
            get 
            {
                return _options;
            }
        }

        /// <summary>
        /// The option array is stored by reference, so element changes a caller makes later show
        /// through Options.
        /// </summary>
        public DefaultCommandListener(string desc, CommandOption[] opts)
        {
            _description = desc;
            _options = opts;
        }
    }
}

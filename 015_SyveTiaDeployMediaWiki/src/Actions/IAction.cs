/*
 * Contract for an action whose Execute reports success as a boolean.
 */
namespace SyveTia.Deploy.MediaWiki.Actions
{
  interface IAction
  {
    bool Execute();
  }
}

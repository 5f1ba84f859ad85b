/*
 * Common contract for actions that run and report success as a boolean.
 */
namespace SyveTia.Deploy.MoinMoin.Actions
{
  internal interface IAction
  {
    bool Execute();
  }
}

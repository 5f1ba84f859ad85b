/*
 * Receives composition messages at three severities and reports how many errors and warnings it
 * has counted.
 */
namespace SyveTia.Publish.Core.Composition
{
    public interface IComposeLog
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);

        int ErrorCount
        {
            get;
        }

        int WarningCount
        {
            get;
        }
    }
}

/*
 * Three choices for scanning: ask, always or never.
 */
namespace SyveTia.Publish.UserInterface
{
	public enum ScanSetting
	{
		Ask,
		Always,
		Never
	}
}

#pragma warning disable CS1591

namespace SyveTia.License
{
    /// <summary>
    /// Application IDs as the applications report them through ISyveTiaLicensedApplication.ID and
    /// as they are written into keys, so the values must not change.
    /// </summary>
    public static class ApplicationID
    {
        public const int SyveTiaPublisherProfessional = 10;
        public const int SyveTiaPublisherPro = 20;
    }
}

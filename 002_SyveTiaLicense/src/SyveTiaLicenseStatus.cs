/*
 * Builds the status the licence dialogs show in one pass. Create picks the state and status line
 * from whether the application is licensed and which keys it has. It then picks the detail line
 * from whether licensing is online and what the payload says. The static text members supply the
 * fixed strings the dialogs show around the status, and IsLicensed folds the two licensed states
 * into one flag.
 */
using System;

namespace SyveTia.License
{
    /// <summary>
    /// The licence state of an application as the licence dialogs show it: a status line, a
    /// detail line and whether the application is licensed.
    /// </summary>
    public class SyveTiaLicenseStatus
    {
        private SyveTiaLicenseState mState;
        private string mStatusText;
        private string mDetailText;

        /// <summary>
        /// The constructor is private, so instances come only from Create, and the fields never
        /// change after construction.
        /// </summary>
        private SyveTiaLicenseStatus(SyveTiaLicenseState state, string statusText, string detailText)
        {
            mState = state;
            mStatusText = statusText;
            mDetailText = detailText;
        }

        public static string HeaderText(string applicationName, string version)
        {
            return string.Format("{0} {1}", applicationName, version);
        }

        public static string ServerMessageLabel
        {
            get { return "Message from the license server:"; }
        }

        public static string ContractIDText(string groupID)
        {
            return string.Format("Contract ID: {0}", groupID);
        }

        public static string NoLicenseKeysForVersion
        {
            get { return "No license keys for this version"; }
        }

        public static string NotLicensedForVersionMessage(string applicationName, string version)
        {
            return string.Format("{0} is not licensed for version {1}.", applicationName, version);
        }

        /// <summary>
        /// Licensed or evaluation when the application is licensed; otherwise not licensed for this
        /// version when keys for the application exist, and not licensed when none do. The detail
        /// line comes from the payload for network licences and from the keys otherwise.
        /// </summary>
        public static SyveTiaLicenseStatus Create(ISyveTiaLicensedApplication application, string versionDirectoryName, SyveTiaLicenseInfo licenseInfo, SyveTiaLicensePayload payload)
        {
            SyveTiaLicenseState state;
            string statusText;

            // The collection is fetched before branching because both the key scan and the offline
            // key count use it.
            ISyveTiaLicenseCollection licenses = application.GetLicenseCollection();
            if (application.Licensed)
            {
                if (application.EvaluationOnly())
                {
                    state = SyveTiaLicenseState.LicensedEvaluation;
                    statusText = "Licensed for evaluation";
                }
                else
                {
                    state = SyveTiaLicenseState.Licensed;
                    statusText = "Licensed";
                }
            }
            else
            {
                state = SyveTiaLicenseState.NotLicensed;
                statusText = "Not licensed";
                // The first key whose ApplicationID matches the application's ID decides the
                // state. For example, an unlicensed application with ID 10 and a key for ID 10
                // from another version gets NotLicensedForVersion; with no matching key it stays
                // NotLicensed.
                foreach (ISyveTiaLicense license in licenses)
                {
                    if (license.ApplicationID == application.ID)
                    {
                        state = SyveTiaLicenseState.NotLicensedForVersion;
                        statusText = NotLicensedForVersionMessage(application.ApplicationName, versionDirectoryName);
                        break;
                    }
                }
            }

            string detailText;
            // The detail line depends only on Online and the payload, not on the state chosen
            // above, so a licensed application can still show the no-information line.
            if (licenseInfo.Online)
            {
                if (payload == null)
                {
                    detailText = "No license information has been received from the license server yet.";
                }
                else if (payload.Active)
                {
                    // The date is formatted with the current culture's short date pattern.
                    detailText = string.Format("The license server grants this license until {0}.", payload.ExpirationDate.ToShortDateString());
                }
                else
                {
                    detailText = "The license server holds no license for this contract.";
                }
            }
            else
            {
                // The count covers every key in the collection, not just this application's. With
                // three keys of which one matches, the line still reads "3 license key(s)
                // entered."
                detailText = string.Format("{0} license key(s) entered.", licenses.Count);
            }

            return new SyveTiaLicenseStatus(state, statusText, detailText);
        }

        public string StatusText
        {
            get { return mStatusText; }
        }

        public string DetailText
        {
            get { return mDetailText; }
        }

        public bool IsLicensed
        {
            // NotLicensed and NotLicensedForVersion both give false here.
            get { return (mState == SyveTiaLicenseState.Licensed) || (mState == SyveTiaLicenseState.LicensedEvaluation); }
        }
    }
}

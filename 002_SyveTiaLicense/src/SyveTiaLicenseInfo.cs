using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using SyveTia.Common;

namespace SyveTia.License
{
    /// <summary>
    /// The user's licensing details: contract (group) ID, e-mail, machine name and the location the
    /// license server assigned at registration. A contract ID means the keys come from the license
    /// server (Online); without one, keys are entered by hand. Stored as an XML document in the
    /// licensing info namespace.
    /// </summary>
    public class SyveTiaLicenseInfo
    {
        /// <summary>
        /// Lets each application choose the kind of licensing info the client loads.
        /// </summary>
        public delegate SyveTiaLicenseInfo CreateLicenseInfoDelegate();

        private string mGroupID;
        private string mEmail;
        private string mMachineName;
        private string mLocation;

        public SyveTiaLicenseInfo()
        {
            ResetFields();
        }

        /// <summary>
        /// Identity of this machine, derived from the machine anchor; null when the machine has
        /// no usable anchor.
        /// </summary>
        public static string MachineID
        {
            get
            {
                string anchor = MachineIdentity.GetAnchor();
                if (string.IsNullOrEmpty(anchor))
                {
                    return null;
                }
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(MachineIdentity.AnchorNamespace + ":" + anchor.ToUpperInvariant()));
                    byte[] guid = new byte[16];
                    Array.Copy(hash, guid, guid.Length);
                    return new Guid(guid).ToString().ToUpperInvariant();
                }
            }
        }

        /// <summary>
        /// Identity of the user running the application.
        /// </summary>
        public static string UserID
        {
            get { return Environment.UserName; }
        }

        public static string UnlicensedProduct
        {
            get { return Resources.Strings.UnlicensedProduct; }
        }

        public static string PayloadUpdated
        {
            get { return Resources.Strings.LicenseKeysRetrieved; }
        }

        /// <summary>
        /// Empty (no contract, keys entered by hand) or letters, digits, '-' and '_'.
        /// </summary>
        public static bool ValidGroupIDString(string groupID)
        {
            return (groupID != null) && Regex.IsMatch(groupID, @"^[A-Za-z0-9_-]*$");
        }

        public static bool ValidEmailString(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+$");
        }

        public static bool ValidMachineNameString(string machineName)
        {
            return !string.IsNullOrEmpty(machineName) && Regex.IsMatch(machineName, @"^[^\p{C}]+$");
        }

        public string GroupID
        {
            get { return mGroupID; }
            set { mGroupID = value ?? string.Empty; }
        }

        public string Email
        {
            get { return mEmail; }
            set { mEmail = value ?? string.Empty; }
        }

        public string MachineName
        {
            get { return mMachineName; }
            set { mMachineName = value ?? string.Empty; }
        }

        public string Location
        {
            get { return mLocation; }
            set { mLocation = value ?? string.Empty; }
        }

        public bool ValidUserInfo
        {
            get { return ValidGroupIDString(mGroupID) && ValidEmailString(mEmail) && ValidMachineNameString(mMachineName); }
        }

        public bool ValidLocation
        {
            get { return !string.IsNullOrEmpty(mLocation); }
        }

        /// <summary>
        /// True when a contract ID is given, so the keys are kept up to date by the license server.
        /// </summary>
        public bool Online
        {
            get { return !string.IsNullOrEmpty(mGroupID); }
        }

        private void ResetFields()
        {
            mGroupID = string.Empty;
            mEmail = string.Empty;
            mMachineName = string.Empty;
            mLocation = string.Empty;
        }

        /// <summary>
        /// A missing file leaves every field empty; a file that cannot be parsed throws.
        /// </summary>
        public void Load(string infoPath)
        {
            ResetFields();

            if (LongPathIO.FileExists(infoPath))
            {
                XmlDocument document = new XmlDocument();
                using (Stream stream = new FileStream(infoPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                {
                    document.Load(reader);
                }

                XmlElement element = document.DocumentElement;
                if ((element != null) &&
                    (element.LocalName == SyveTiaLicenseInfoElements.ElementLicensingInfo) &&
                    (element.NamespaceURI == SyveTiaLicenseInfoElements.Namespace))
                {
                    GroupID = element.GetAttribute(SyveTiaLicenseInfoElements.AttributeGroupID);
                    Email = element.GetAttribute(SyveTiaLicenseInfoElements.AttributeEmail);
                    MachineName = element.GetAttribute(SyveTiaLicenseInfoElements.AttributeMachineName);
                    Location = element.GetAttribute(SyveTiaLicenseInfoElements.AttributeLocation);
                }
            }
        }

        public void Serialize(string infoPath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);

            using (Stream stream = new FileStream(infoPath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(SyveTiaLicenseInfoElements.ElementLicensingInfo, SyveTiaLicenseInfoElements.Namespace);
                writer.WriteAttributeString(SyveTiaLicenseInfoElements.AttributeGroupID, mGroupID);
                writer.WriteAttributeString(SyveTiaLicenseInfoElements.AttributeEmail, mEmail);
                writer.WriteAttributeString(SyveTiaLicenseInfoElements.AttributeMachineName, mMachineName);
                writer.WriteAttributeString(SyveTiaLicenseInfoElements.AttributeLocation, mLocation);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
    }
}

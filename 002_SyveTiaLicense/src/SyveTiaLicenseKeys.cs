using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SyveTia.License
{
    /// <summary>
    /// Holds the licence and capability keys from one storage in memory. The whole file is
    /// rewritten after every add or remove.
    /// </summary>
    internal sealed class SyveTiaLicenseKeys : ISyveTiaLicenseCollection, IEnumerable<ISyveTiaLicense>
    {
        private ISyveTiaLicenseStorage mStorage = null;
        private bool mFileMissing = false;

        // example collection of licenses data items
        private List<ISyveTiaLicense> mLicenses = new List<ISyveTiaLicense>();

        // constructor to load new file
        internal SyveTiaLicenseKeys(ISyveTiaLicenseStorage storage)
        {
            mStorage = storage;
            mFileMissing = false;

            // load the file
            LoadFile();

            // A missing file is recreated empty straight away. A write failure here is swallowed,
            // so construction still succeeds with whatever was loaded.
            if (mFileMissing)
            {
                // create the file
                try
                {
                    WriteFile();
                }
                catch
                {
                }
            }

        }

        // return number of licenses in collection
        public int Count
        {
            get
            {
                return mLicenses.Count;
            }
        }

        // remove all licenses
        public void RemoveAll()
        {
            // Key values are copied first because RemoveLicense changes mLicenses, and changing a
            // List while enumerating it throws InvalidOperationException. Each removal rewrites
            // the file, so n licences cost n writes.
            List<string> licKeyValues = new List<string>();
            foreach(ISyveTiaLicense license in this)
            {
                licKeyValues.Add(license.KeyValue);
            }
            foreach(string keyValue in licKeyValues)
            {
                RemoveLicense(keyValue);
            }
        }

        // add license to the license collection
        public void AddLicense(
            ISyveTiaLicensedApplication application,
            string name,
            string key)
        {
            AddLicenseOrCapability(application, name, key, false);
        }

        // add capability to the capability collection
        public void AddCapability(
            ISyveTiaLicensedApplication application,
            string name,
            string key)
        {
            AddLicenseOrCapability(application, name, key, true);
        }

        // add license or capability to corresponding collection
        private void AddLicenseOrCapability(
            ISyveTiaLicensedApplication application,
            string name,
            string key,
            bool capability)
        {
            // A null name or key is rejected as Invalid. Nothing is added or written unless the
            // key passes every check below.
            if ((name != null) && (key != null))
            {
                // clean the key string to remove spaces and dashes
                key = CleanKeyString(key);

                ISyveTiaLicense wwLicense = null;

                // After cleaning, keys of 28 characters or more are parsed as the current format
                // and named after the application or plugin. Shorter keys are legacy keys and keep
                // the given name.
                if (key.Length >= 28)
                {
                    SyveTiaLicense license = new SyveTiaLicense(this, name, key);
                    wwLicense = license;
                    if (wwLicense.PluginID == 0)
                    {
                        license.KeyName = application.ApplicationName;
                    }
                    else
                    {
                        license.KeyName = application.GetPluginName(wwLicense.PluginID);
                    }
                }
                else
                {
                    wwLicense = new LegacySyveTiaLicense(this, name, key);
                }

                // The key must carry this application's ID whatever its plugin ID. This is checked
                // before the duplicate test, so a foreign key always reports IncorrectApplication.
                if (wwLicense.ApplicationID != application.ID)
                {
                    // incorrect application
                    string message = Resources.Strings.IncorrectApplication;
                    message = string.Format(message, application.ApplicationName);
                    throw new LicenseException(application.GetType(), application, message);
                }

                // check for a duplicate
                foreach (ISyveTiaLicense wwTestLicense in mLicenses)
                {
                    // Duplicates are matched on the cleaned key value, so the same key typed with
                    // other dashes or spaces still counts as a duplicate.
                    if (wwTestLicense.KeyValue == wwLicense.KeyValue)
                    {
                        throw new LicenseException(
                            application.GetType(),
                            application,
                            Resources.Strings.Duplicate);
                    }
                }

                // Capabilities skip the validity and expiry checks. A licence must be valid, and a
                // temporary one must also be unexpired, or an exception is thrown.
                if (capability)
                {
                    // a capability so we do not care about valid
                    mLicenses.Add(wwLicense);
                }
                else
                {
                    // does the license key pass verification?
                    if (wwLicense.IsValid)
                    {
                        // it's valid but is it EVAL and expired?
                        if ((wwLicense.IsTemporary && (!wwLicense.IsExpired)) ||
                            (!wwLicense.IsTemporary))
                        {
                            // add it to our collection of licenses
                            mLicenses.Add(wwLicense);
                        }
                        else if (wwLicense.IsExpired)
                        {
                            // license expired
                            throw new LicenseException(
                                application.GetType(), 
                                application, 
                                Resources.Strings.Expired);
                        }
                    }
                    else
                    {
                        // license key is not valid
                        throw new LicenseException(
                            application.GetType(), 
                            application, 
                            Resources.Strings.Invalid);
                    }
                }
            }
            else
            {
                // there was an argument that was null
                throw new LicenseException(
                    application.GetType(),
                    application,
                    Resources.Strings.Invalid);
            }

            //the license or capability was added
            //write the file
            WriteFile();
        }

        // remove the license from the collection
        public void RemoveLicense(
            string keyValue)
        {
            // Only the first key that compares equal is removed; CompareTo uses the current
            // culture's rules. The file is rewritten even when nothing matched.
            for (int index = 0; index < mLicenses.Count; index++)
            {
                if (mLicenses[index].KeyValue.CompareTo(keyValue) == 0)
                {
                    mLicenses.RemoveAt(index);
                    // we have deleted the license
                    break;
                }

            }

            WriteFile();
        }

        // take list of licenses and write them to XML file
        internal void WriteFile()
        {
            // create the container object
            SyveTiaLicenses licenses = new SyveTiaLicenses();

            // serialize our data
            foreach (ISyveTiaLicense wwLicense in mLicenses)
            {
                // Only the name and key value are stored; everything else is derived again from
                // the key when the file is loaded.
                License license = new License();
                license.Name = wwLicense.KeyName;

                license.Key = wwLicense.KeyValue;

                licenses.Add(license);
            }

            // serialize away
            try
            {
                using (ISyveTiaLicenseSession session = mStorage.WriteSession())
                {
                    // create an XmlTextWriter using the w stream
                    using (XmlTextWriter textWriter = new XmlTextWriter(session.Writer))
                    {

                        // use formatting that is indented
                        textWriter.Formatting = Formatting.Indented;

                        XmlSerializer serializer = new XmlSerializer(typeof(SyveTiaLicenses));
                        serializer.Serialize(textWriter, licenses);
                        textWriter.Close();
                        session.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from the serializer, is rethrown as a
                // LicenseException holding the resource text, a blank line and the original
                // message.
                StringBuilder sb = new StringBuilder(Resources.Strings.FileWriteError);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(e.Message);
                throw new LicenseException(typeof(ISyveTiaLicensedApplication), null, sb.ToString());
            }
        }

        // return true if file was loaded properly and was not corrupt
        private bool LoadFile()
        {
            // Licences are gathered locally and appended only in finally, so a file that fails
            // part way still contributes the entries parsed before the failure. The method returns
            // false on any failure.
            List<ISyveTiaLicense> licenses = new List<ISyveTiaLicense>();
            bool returnStatus = true;

            try
            {
                using (ISyveTiaLicenseSession session = mStorage.ReadSession())
                {
                    if (session.Reader == null)
                    {
                        // set flag so we know the file is missing
                        mFileMissing = true;
                    }
                    else
                    {
                        using (XmlTextReader textReader = new XmlTextReader(session.Reader))
                        {
                            // set the whitespace handling
                            textReader.WhitespaceHandling = WhitespaceHandling.None;
                            // DTDs are refused, so a licence file cannot declare or expand
                            // entities.
                            textReader.DtdProcessing = DtdProcessing.Prohibit;

                            // create serializer
                            XmlSerializer serializer = new XmlSerializer(typeof(SyveTiaLicenses));

                            // deserialize from file and cast the object to our collection class
                            SyveTiaLicenses syveTiaLicenses = (SyveTiaLicenses)serializer.Deserialize(textReader);
                            foreach (License license in syveTiaLicenses)
                            {
                                ISyveTiaLicense wwLicense;
                                // Stored keys of exactly 34 characters are the current format; any
                                // other length is read as legacy. A License with no Key attribute
                                // keeps the empty string its constructor sets, giving length 0.
                                if (license.Key.ToCharArray().Length == 34)
                                {
                                    wwLicense = new SyveTiaLicense(this, license.Name, license.Key);
                                }
                                else
                                {
                                    wwLicense = new LegacySyveTiaLicense(this, license.Name, license.Key);
                                }
                                // An entry is dropped only when both its name and key value come
                                // back null.
                                if ((wwLicense.KeyName != null) || (wwLicense.KeyValue != null))
                                {
                                    licenses.Add(wwLicense);
                                }
                            }

                            // close the textReader
                            textReader.Close();
                        }
                    }

                    // close the TextReader
                    session.Close();
                }
            }
            catch
            {
                // something went wrong when loading the file
                returnStatus = false;
            }
            finally
            {
                // if any licensees were loaded make them the actual license collection
                if (licenses.Count != 0)
                {
                    licenses.TrimExcess();
                    // This appends rather than replaces. LoadFile is only called from the
                    // constructor, while mLicenses is still empty.
                    mLicenses.AddRange(licenses);
                }
            }

            return returnStatus;
        }

        // find valid license based upon parameters
        public ISyveTiaLicense GetLicense(
            int applicationID,
            int applicationVersion,
            int pluginID,
            int pluginVersion)
        {
            // loop through local collection looking for ID match
            // then use any match that passes the key verification as valid
            // could there be multiple keys with the app & plugin ids
            //  not likely once GX3 completely released
            ISyveTiaLicense workingLicense = null;

            // All four IDs must match exactly and the key must be valid. The order of preference
            // is an unexpired full key, then an unexpired evaluation key, then an expired key so
            // the caller can report expiry. Ties go to the earliest entry in the file, and the
            // result is null when nothing matches.
            List<ISyveTiaLicense> licenses = new List<ISyveTiaLicense>();
            List<ISyveTiaLicense> corivedLicenses = new List<ISyveTiaLicense>();
            List<ISyveTiaLicense> notEvalLicenses = new List<ISyveTiaLicense>();

            foreach (ISyveTiaLicense license in mLicenses)
            {
                // check the app ID and version
                if ((license.ApplicationID == applicationID) &&
                    (license.ApplicationVersionNumber == applicationVersion) &&
                    (license.PluginID == pluginID) &&
                    (license.PluginVersionNumber == pluginVersion) &&
                    (license.IsValid))
                {
                    licenses.Add(license);
                    if (!license.IsExpired)
                    {
                        // these are licenses that we can work with the software in some way
                        corivedLicenses.Add(license);
                        if (!license.IsEvaluationKey)
                        {
                            // these are full licenses that we can derive from
                            notEvalLicenses.Add(license);
                        }
                    }
                }
            }

            // now we can get a result
            if (notEvalLicenses.Count > 0)
            {
                // there are valid licenses that are not eval key invalid or otherwise
                // we can use the first one for our resulting license
                workingLicense = notEvalLicenses[0];
            }
            else if (corivedLicenses.Count > 0)
            {
                // there are derived licenses but they are all eval keys
                // we can use the first one for our resulting license
                workingLicense = corivedLicenses[0];
            }
            else if (licenses.Count > 0)
            {
                // we need to return this license, it is expired or something
                // that will allow the calling context to be aware of the issue
                workingLicense = licenses[0];
            }

            // return the result
            return workingLicense;
        }

        // clean key string to remove spaces and dashes
        private string CleanKeyString(string key)
        {
            char[] keys = key.ToCharArray();
            ArrayList alChar = new ArrayList();

            // add all of the characters to an array list
            // except those that aren't needed
            foreach (char c in keys)
            {
                // Only spaces and dashes are removed; tabs, other whitespace and letter case are
                // kept. For example, "AB12-CD34 EF56" becomes "AB12CD34EF56".
                switch (c)
                {
                    case ' ': // space
                        { continue; }
                    case '-': // dash
                        { continue; }
                }
                alChar.Add(c);
            }

            alChar.TrimToSize();

            // transfer array list into an array
            char[] finalKey = new char[alChar.Count];
            int index = 0;
            foreach (char c in alChar)
            {
                finalKey[index] = c;
                index++;
            }

            return new string(finalKey);
        }

        // does the collection contain license(s) for the app
        public bool Licensed(int applicationID, int applicationVersion, ISyveTiaLicenseCollection capabilities)
        {
            // initial after code released we want this to stay false
            // this means the program will only execute for the proper license
            bool returnStatus = false;

            // Each capability for this application and version looks up a licence using the
            // capability's own plugin ID and version. The first unexpired match is enough. No
            // matching capability, or an empty collection, gives false.
            foreach (ISyveTiaLicense capability in capabilities)
            {
                if ((capability.ApplicationID == applicationID) &&
                    (capability.ApplicationVersionNumber == applicationVersion))
                {
                    ISyveTiaLicense workingLicense = GetLicense(capability.ApplicationID, capability.ApplicationVersionNumber, capability.PluginID, capability.PluginVersionNumber);

                    if ((workingLicense != null) && (!workingLicense.IsExpired))
                    {
                        returnStatus = true;
                        break;
                    }
                }
            }

            return returnStatus;
        }

        // return TRUE if all licenses are eval only
        public bool EvaluationOnly(int applicationID, int applicationVersion)
        {
            // initial always start with true before the examples
            // so examples can only have there status changed to false
            bool returnStatus = true;

            // loop through list of licenses looking for app id and version
            foreach (ISyveTiaLicense license in mLicenses)
            {
                // The result is also true when no licence exists for this application and version.
                // A single valid, unexpired, non-evaluation key makes it false.
                if ((license.ApplicationID == applicationID) &&
                    (license.ApplicationVersionNumber == applicationVersion))
                {
                    if ((license.IsValid) &&
                        (!license.IsEvaluationKey) &&
                        (!license.IsExpired))
                    {
                        returnStatus = false;
                        break;
                    }
                }
            }

            return returnStatus;
        }

        // return TRUE if valid, not expired and execAllowed is true
        public bool ExecAllowed(int applicationID, int applicationVersion)
        {
            // initial always start with false before the examples
            // so examples can only have there status changed to true
            bool returnStatus = false;

            // loop through list of licenses looking for app id and version
            foreach (ISyveTiaLicense license in mLicenses)
            {
                // One valid, unexpired key with IsExecAllowed is needed. No matching key gives
                // false.
                if ((license.ApplicationID == applicationID) &&
                    (license.ApplicationVersionNumber == applicationVersion))
                {
                    if ((license.IsValid) &&
                        (!license.IsExpired) &&
                        (license.IsExecAllowed))
                    {
                        returnStatus = true;
                        break;
                    }
                }
            }

            return returnStatus;
        }

        #region IEnumerable Members

        /// <summary>
        /// This yields from the live list, so adding or removing during enumeration throws.
        /// </summary>
        public IEnumerator<ISyveTiaLicense> GetEnumerator()
        {
            foreach (ISyveTiaLicense lic in mLicenses)
            {
                yield return lic;
            }
            yield break;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}

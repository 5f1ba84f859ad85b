/*
 * Holds an HTTP deployment target as one UriBuilder and stores it in project XML. Port, Address,
 * Path, UserName and Password each read or write one part of that builder. Configuration gets or
 * replaces the whole URI. Serialize writes the full URI, credentials included, through
 * Crypt.Encrypt. Deserialize rebuilds the builder from whatever Crypt.Decrypt returns.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Encryption;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
    public class WebdavDeploySetting : IDeploySetting, ICloneable
    {
        public static readonly string ACTION = "http";

        #region "Members"
        
        /// <summary>
        /// The only state this class keeps. Setting Configuration or a successful Deserialize
        /// replaces the builder, so parts set earlier are lost.
        /// </summary>
        private UriBuilder mUriBuilder;

        #endregion

        #region "Properties"
        public string Configuration
        {
            get { return mUriBuilder.ToString(); }
            // Replaces the builder with one parsed from the string; any exception UriBuilder
            // raises on bad input is not caught here.
            set { mUriBuilder = new UriBuilder(value); }
        }

        public int Port
        {
            get { return mUriBuilder.Port; }
            set { mUriBuilder.Port = value; }
        }

        public string Address
        {
            get { return mUriBuilder.Host; }
            set { mUriBuilder.Host = value; }
        }

        public string Path
        {
            get { return mUriBuilder.Path; }
            set { mUriBuilder.Path = value; }
        }

        public string UserName
        {
            get { return mUriBuilder.UserName; }
            set { mUriBuilder.UserName = value; }
        }

        public string Password
        {
            get { return mUriBuilder.Password; }
            set { mUriBuilder.Password = value; }
        }
        #endregion

        #region constructor
        public WebdavDeploySetting()
        {
            mUriBuilder = new UriBuilder();
            mUriBuilder.Scheme = Uri.UriSchemeHttp;
        }
        #endregion

        #region IDeploySetting Members

        public string Action
        {
            get { return ACTION; }
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ProjectElements.DeploymentConfiguration);
            // Writes only the DeploymentConfiguration element, never URI, even though Deserialize
            // looks for URI first.
            writer.WriteAttributeString(ProjectElements.Value, Crypt.Encrypt(mUriBuilder.ToString()));
            writer.WriteEndElement();
        }

        public bool Deserialize(XPathNavigator navigator)
        {
            bool configsSet = false;
            XPathNodeIterator iterator = navigator.SelectChildren(ProjectElements.URI, string.Empty);

            //For backward compatibility
            if (iterator.Count == 0)
            {
                // Falls back to this element only when no URI child exists.
                iterator = navigator.SelectChildren(ProjectElements.DeploymentConfiguration, string.Empty);
            }

            // Only the first matching element is read; any later ones are ignored.
            if (iterator.MoveNext())
            {
                string decryptString = iterator.Current.GetAttribute(ProjectElements.Value, string.Empty);
                try
                {
                    decryptString = Crypt.Decrypt(decryptString);
                    mUriBuilder = new UriBuilder(decryptString);
                    configsSet = true;
                }
                catch { }
            }

            return configsSet;
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // Copies by writing out the URI string and parsing it again, so the clone shares no
            // builder with this instance.
            return new WebdavDeploySetting { Configuration = this.Configuration };
        }

        #endregion
    }
}

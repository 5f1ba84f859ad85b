/*
 * Holds one named condition with visibility, passthrough and use-document-value flags, read from
 * and written to a Condition XML element. Each property setter raises a change notification only
 * when the value actually changes and then marks the condition as declared. Load marks it declared
 * unconditionally, while the constructors leave it undeclared. Key maps onto Name, so keyed
 * collections index conditions by name.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Automap.Core
{
    public class Condition : KeyedObject, ICloneable
    {
        #region Member Variables
        private bool mVisible;
        private string mName;
        private bool mPassThrough;
        private bool mUseDocumentValue;
        // Set once a Name/Visible/Passthrough/UseDocumentValue value is written (or loaded).
        private bool mDeclared;
        #endregion

        #region Properties
        public string Name
        {
            get { return mName; }
            set
            {
                if (mName != value)
                {
                    mName = value;
                    mDeclared = true;
                    this.NotifyPropertyChanged(ConditionPropertyID.Name);
                }
            }
        }

        public override string Key
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (mVisible != value)
                {
                    mVisible = value;
                    mDeclared = true;
                    this.NotifyPropertyChanged(ConditionPropertyID.Visible);
                }
            }
        }

        public bool Passthrough
        {
            get { return mPassThrough; }
            set
            {
                if (mPassThrough != value)
                {
                    mPassThrough = value;
                    mDeclared = true;
                    this.NotifyPropertyChanged(ConditionPropertyID.PassThrough);
                }
            }
        }

        public bool UseDocumentValue
        {
            get { return mUseDocumentValue; }
            set
            {
                if (mUseDocumentValue != value)
                {
                    mUseDocumentValue = value;
                    mDeclared = true;
                    this.NotifyPropertyChanged(ConditionPropertyID.UseDocumentValue);
                }
            }
        }

        internal bool IsDeclared
        {
            get { return mDeclared; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults to an empty name, visible and no passthrough; UseDocumentValue stays false from
        /// the field default.
        /// </summary>
        public Condition()
        {
            mName = string.Empty;
            mVisible = true;
            mPassThrough = false;
        }

        /// <summary>
        /// Passthrough is not set here, so it keeps the field default of false.
        /// </summary>
        public Condition(string name, bool visible, bool useDocumentValue)
        {
            mName = name;
            mVisible = visible;
            mUseDocumentValue = useDocumentValue;
        }

        /// <summary>
        /// Copies all four values from the project-level condition; mDeclared stays false, so the
        /// copy does not count as declared.
        /// </summary>
        public Condition(SyveTia.Publish.Core.Project.Condition projCondition)
        {
            mName = projCondition.Name;
            mVisible = projCondition.Visible;
            mPassThrough = projCondition.Passthrough;
            mUseDocumentValue = projCondition.UseDocumentValue;
        }
        #endregion

        #region Copy Constructor
        /// <summary>
        /// A shallow copy of the fields, so the clone keeps the same declared state as the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region Load Method
        /// <summary>
        /// Assigns fields directly, so no change notifications are raised. A missing attribute
        /// gives an empty name, and missing or empty flag attributes leave the current flags
        /// untouched. Non-empty text that fails to parse sets the flag to false, because TryParse
        /// writes false on failure. Visibility is read from the "value" attribute, and the method
        /// always returns true.
        /// </summary>
        public bool Load(XPathNavigator xPathNav)
        {
            mDeclared = true;
            mName = xPathNav.GetAttribute("name", string.Empty);

            //Visible
            string attrVal = xPathNav.GetAttribute("value", string.Empty);
            if (!string.IsNullOrEmpty(attrVal))
                bool.TryParse(attrVal, out mVisible);

            //Passthrough
            attrVal = xPathNav.GetAttribute("Passthrough", string.Empty);
            if (!string.IsNullOrEmpty(attrVal))
                bool.TryParse(attrVal, out mPassThrough);

            //UseDocumentValue
            attrVal = xPathNav.GetAttribute("UseDocumentValue", string.Empty);
            if (!string.IsNullOrEmpty(attrVal))
                bool.TryParse(attrVal, out mUseDocumentValue);

            return true;
        }
        #endregion

        #region Serialize Method
        /// <summary>
        /// bool.ToString writes "True" or "False", which bool.TryParse in Load accepts, so a
        /// serialize-then-load round trip keeps all three flags.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Condition");
            writer.WriteAttributeString("name", mName);
            writer.WriteAttributeString("value", mVisible.ToString());
            writer.WriteAttributeString("Passthrough", mPassThrough.ToString());
            writer.WriteAttributeString("UseDocumentValue", mUseDocumentValue.ToString());
            writer.WriteEndElement();
        }
        #endregion

    }
}

/*
 * Wraps a WinForms HTML element and reads its data-id, data-style and data-type attributes. A null
 * element yields empty strings.
 */
using System;
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.WebBrowser
{
    public class HTMLElement
    {
        private HtmlElement mElement;
        private RuleType mType;

        public string ID
        {
            get { return GetAttribute("data-id"); }
        }

        public string Style
        {
            get { return GetAttribute("data-style"); }
        }

        public RuleType Type
        {
            get
            {
                // A parsed type is cached, but None is re-read on every call. Parsing ignores case
                // and throws ArgumentException for text that matches no RuleType member.
                if (mType == RuleType.None)
                {
                    string type = GetAttribute("data-type");
                    if (type != string.Empty)
                    {
                        mType = (RuleType)Enum.Parse(typeof(RuleType), type, true);
                    }
                }
                return mType;
            }
        }

        public HTMLElement Parent
        {
            get
            {
                HTMLElement retval = null;

                if (mElement != null && mElement.Parent != null)
                {
                    // Each call builds a new wrapper, and the root element gives null.
                    retval = new HTMLElement(mElement.Parent);
                }
                return retval;
            }
        }

        public HTMLElement(HtmlElement element)
        {
            mElement = element;
        }

        public string GetAttribute(string attrName)
        {
            string retval = string.Empty;

            if (mElement != null)
            {
                retval = mElement.GetAttribute(attrName);
            }

            return retval;
        }
    }
}

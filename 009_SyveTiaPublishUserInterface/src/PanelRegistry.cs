/*
 * Maps property categories to panel types found by reflection and builds a panel for a requested
 * category. The first GetPanel or LoadPanels call scans this assembly once for classes
 * implementing IPropertyPanel that carry a PropertyPanelAttribute, registering each under its
 * attribute's category. Categories with no registered type get a fill-docked PropertyGridPanel.
 */
using System;
using System.Collections.Generic;
using SyveTia.Publish.UserInterface.Panels;
using System.Windows.Forms;
using System.Reflection;

namespace SyveTia.Publish.UserInterface
{
    public sealed class PanelRegistry
    {
        /// <summary>
        /// Lookup ignores case, so "Fonts" and "fonts" reach the same type.
        /// </summary>
        private static Dictionary<string, Type> mPanels = null;
        private static bool mLoadedPanels = false;

        static PanelRegistry()
        {
            mLoadedPanels = false;
            mPanels = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        }

        public PanelRegistry()
        {
        }

        public static Control GetPanel(string category, bool inheritable)
        {
            Control panel = null;
            if (mLoadedPanels == false)
                LoadPanels();

            if (mPanels.ContainsKey(category))
            {
                // Registered types are built through their parameterless constructor; inheritable
                // and Dock are not applied to them.
                panel = Activator.CreateInstance(mPanels[category]) as Control;
            }
            else
            {
                panel = new PropertyGridPanel(category, inheritable); 
                panel.Dock = DockStyle.Fill;
            }

            return panel;
        }

        public static int LoadPanels()
        {
            if (mLoadedPanels)
                return mPanels.Count;

            // Set before scanning, so later calls return the count without scanning again.
            mLoadedPanels = true;
            int countLoaded = 0;

            Assembly currentAssembly = Assembly.GetAssembly(typeof(PanelRegistry));

            string panelInterface = typeof(IPropertyPanel).ToString();

            foreach (Type t in currentAssembly.GetTypes())
            {
                if (t.IsClass && t.GetInterface(panelInterface) != null)
                {
                    object[] attributes = t.GetCustomAttributes(typeof(PropertyPanelAttribute), false);
                    // The break stops after the first attribute, so each type counts once. Add
                    // throws if two types claim the same category, ignoring case.
                    for(int i = 0; i < attributes.Length; ++i)
                    {
                        PropertyPanelAttribute attribute = (PropertyPanelAttribute)attributes[i];
                        mPanels.Add(attribute.Category, t);
                        countLoaded++;
                        break;
                    }            
                }
            }

            // The first call returns the number registered by this scan, and later calls return
            // mPanels.Count.
            return countLoaded;
        }
    }
}

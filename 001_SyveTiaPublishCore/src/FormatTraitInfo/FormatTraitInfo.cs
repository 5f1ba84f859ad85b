/*
 * Gathers format trait definitions from one or more XML files into four lookups that keep growing
 * across Load calls until Clear empties them. Load walks each root element and reads its Classes,
 * Groups, Settings and RuleTraitsSet sections in that fixed order, passing this instance on so
 * settings and rule trait sets can resolve names against what was filled before them.
 */
using System;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// The format trait definitions of a format: classes of values, groups, settings and the rule
    /// trait sets by category. Each Load adds the definitions of one file to those already held;
    /// a name already present keeps its first definition.
    /// </summary>
    public class FormatTraitInfo : IFormatTraitInfo
    {
        private RuleTraitClassCollection mClasses;
        private RuleTraitCollection mSettings;
        private RuleTraitSetCollection mRuleTraitSets;
        private GroupCollection mGroups;

        public FormatTraitInfo()
        {
            // Class, setting and rule trait set names match ignoring case under the current
            // culture, so "Body" and "body" are one key.
            mClasses = new RuleTraitClassCollection(StringComparer.CurrentCultureIgnoreCase);
            mSettings = new RuleTraitCollection(StringComparer.CurrentCultureIgnoreCase);
            mRuleTraitSets = new RuleTraitSetCollection(StringComparer.CurrentCultureIgnoreCase);
            mGroups = new GroupCollection();
        }

        public IRuleTraitClassDictionary Classes
        {
            get { return mClasses; }
        }

        public IRuleTraitDictionary Settings
        {
            get { return mSettings; }
        }

        public IRuleTraitSetDictionary RuleTraitSets
        {
            get { return mRuleTraitSets; }
        }

        public IGroupDictionary Groups
        {
            get { return mGroups; }
        }

        public void Clear()
        {
            mClasses.Clear();
            mSettings.Clear();
            mRuleTraitSets.Clear();
            mGroups.Clear();
        }

        /// <summary>
        /// Reads a FormatTraitInfo file. Classes and groups are read before the settings and rule
        /// traits that name them.
        /// </summary>
        public void Load(string file)
        {
            // The whole file is parsed here, before any collection is touched, so a missing file
            // or malformed XML throws and leaves earlier definitions unchanged.
            XPathDocument document = new XPathDocument(file);
            XPathNavigator root = document.CreateNavigator();
            // Only root elements in the format trait namespace are read; a file with another root
            // or namespace adds nothing and raises no error.
            XPathNodeIterator rootIterator = root.SelectChildren(Xml.FormatTraitInfoElements.DocumentRoot, Xml.FormatTraitInfoElements.Namespace);
            while (rootIterator.MoveNext())
            {
                XPathNavigator navigator = rootIterator.Current;

                XPathNodeIterator iter = navigator.SelectChildren(Xml.FormatTraitInfoElements.Classes, Xml.FormatTraitInfoElements.Namespace);
                while (iter.MoveNext())
                {
                    mClasses.Load(iter.Current);
                }

                iter = navigator.SelectChildren(Xml.FormatTraitInfoElements.Groups, Xml.FormatTraitInfoElements.Namespace);
                while (iter.MoveNext())
                {
                    mGroups.Load(iter.Current);
                }

                // Lookups see earlier files too: a setting can name a class loaded by a previous
                // Load, but a class loaded later is not attached to settings already read.
                iter = navigator.SelectChildren(Xml.FormatTraitInfoElements.Settings, Xml.FormatTraitInfoElements.Namespace);
                while (iter.MoveNext())
                {
                    mSettings.Load(iter.Current, FormatTraitType.Setting, Xml.FormatTraitInfoElements.Setting, Xml.FormatTraitInfoElements.SettingClass, this);
                }

                iter = navigator.SelectChildren(Xml.FormatTraitInfoElements.RuleTraitsSet, Xml.FormatTraitInfoElements.Namespace);
                while (iter.MoveNext())
                {
                    mRuleTraitSets.Load(iter.Current, this);
                }
            }
        }
    }
}

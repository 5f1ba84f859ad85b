/*
 * Wraps an existing IRuleTrait and forwards every member to it except DefaultValue, which returns
 * the value passed to the constructor. This presents the same trait with a different default while
 * leaving the wrapped object untouched.
 */
using System;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    public class RuleTraitAltDefaultValue : IRuleTrait
    {
        /// <summary>
        /// Every forwarded property reads from this object at the time of access, and no result is
        /// cached.
        /// </summary>
        private IRuleTrait mRuleTrait;
        private string mDefaultValue;

        public RuleTraitAltDefaultValue(IRuleTrait ruleTrait, string defaultValue)
        {
            mRuleTrait = ruleTrait;
            // Stored as given, so null or empty reaches DefaultValue unchanged.
            mDefaultValue = defaultValue;
        } // RuleTraitAltDefaultValue()

        public string Name
        {
            get { return mRuleTrait.Name; }
        } // Name

        public string DisplayName
        {
            get { return mRuleTrait.DisplayName; }
        } // DisplayName

        public FormatTraitType Type
        {
            get { return mRuleTrait.Type; }
        } // Type

        public IGroup Group
        {
            get { return mRuleTrait.Group; }
        } // Group

        public string DefaultValue
        {
            get { return mDefaultValue; }
        } // DefaultValue

        public IRuleTraitClassDictionary Classes
        {
            get { return mRuleTrait.Classes; }
        } // Classes

        public bool AllowsInput
        {
            get { return mRuleTrait.AllowsInput; }
        } // AllowsInput
    } // RuleTraitAltDefaultValue
}

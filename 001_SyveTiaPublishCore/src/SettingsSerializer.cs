/*
 * Builds JSON text by hand from rule traits grouped under string keys. ToJson picks one of two
 * shapes: a JSON Schema that describes each group as an object whose properties are its traits, or
 * a settings document holding each trait's default value. Both writers walk the groups and traits
 * in enumeration order and put a comma after every entry except the one equal to the last. Hyphens
 * in group and trait names become underscores in the emitted keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyveTia.Publish.Core.FormatTraitInfo;

namespace SyveTia.Publish.Core
{
    class SettingsSerializer
    {
        /// <summary>
        /// Schema selects AsSchema; any other value, including Settings, selects AsSettings.
        /// </summary>
        public enum Type
        {
            Schema,
            Settings
        }

        public static string ToJson(Dictionary<string, List<IRuleTrait>> byGroup, Type serializerType)
        {
            if (serializerType == Type.Schema)
                return AsSchema(byGroup);
            return AsSettings(byGroup);
        }

        private static string AsSchema(Dictionary<string, List<IRuleTrait>> byGroup)
        {
            // 2048 is only the starting capacity; the builder grows as needed.
            StringBuilder sb = new StringBuilder(2048);

            sb.Append($"{{{Environment.NewLine}");
            sb.Append($"    \"type\": \"object\",{Environment.NewLine}");
            sb.Append($"    \"additionalProperties\": false,{Environment.NewLine}");
            sb.Append($"    \"properties\": {{{Environment.NewLine}");
            // Enumerable.Last throws InvalidOperationException when the dictionary is empty.
            string lastGroup = byGroup.Keys.Last();
            foreach (var group in byGroup.Keys)
            {
                bool isLastGroup = (group == lastGroup);
                // For example, a group key "line-width" becomes the property "line_width".
                sb.Append($"        \"{group.Replace("-", "_")}\": {{{Environment.NewLine}");
                // The group title comes from the first trait's group, so every list must hold at
                // least one trait or indexing throws.
                sb.Append($"            \"title\": \"{byGroup[group][0].Group.DisplayName}\",{Environment.NewLine}");
                sb.Append($"            \"type\": \"object\",{Environment.NewLine}");
                sb.Append($"            \"additionalProperties\": false,{Environment.NewLine}");
                sb.Append($"            \"properties\": {{{Environment.NewLine}");
                var lastTrait = byGroup[group].Last();
                foreach (var trait in byGroup[group])
                {
                    bool isLastTrait = trait.Equals(lastTrait);
                    string traitType = GetTraitType(trait);
                    List<string> enumItems = GetClassEnum(trait);

                    sb.Append($"                \"{trait.Name.Replace("-","_")}\": {{{Environment.NewLine}");
                    sb.Append($"                    \"type\": \"{traitType}\",{Environment.NewLine}");
                    // The comma after title is written only when an enum array follows, so the
                    // object stays valid JSON.
                    sb.Append($"                    \"title\": \"{trait.DisplayName}\"{(enumItems.Count == 0 ? string.Empty : ",")}{Environment.NewLine}");
                    if (enumItems.Count > 0)
                    {
                        sb.Append($"                    \"enum\": [{Environment.NewLine}");
                        string lastEnum = enumItems.Last();
                        foreach (var item in enumItems)
                        {
                            var isLastEnum = item.Equals(lastEnum);
                            // Enum values are lowercased, so a class item shown as "Upper" is
                            // written as "upper".
                            sb.Append($"                        \"{item.ToLower()}\"{(isLastEnum ? string.Empty : ",")}{Environment.NewLine}");
                        }
                        sb.Append($"                    ]{Environment.NewLine}");
                    }
                    sb.Append($"                }}{(isLastTrait ? string.Empty : ",")}{Environment.NewLine}");
                }
                sb.Append($"            }}{Environment.NewLine}");
                sb.Append($"        }}{(isLastGroup ? string.Empty : ",")}{Environment.NewLine}");
            }
            sb.Append($"    }}{Environment.NewLine}");
            sb.Append($"}}{Environment.NewLine}");
            return sb.ToString();
        }

        /// <summary>
        /// Produces one nested object per group, such as {"my_group": {"wrap": true, "style":
        /// "tabs"}}; like AsSchema it throws on an empty dictionary or an empty trait list.
        /// </summary>
        private static string AsSettings(Dictionary<string, List<IRuleTrait>> byGroup)
        {
            StringBuilder sb = new StringBuilder(2048);

            sb.Append($"{{{Environment.NewLine}");
            string lastGroup = byGroup.Keys.Last();
            foreach (var group in byGroup.Keys)
            {
                bool isLastGroup = group.Equals(lastGroup);
                sb.Append($"    \"{group.Replace("-", "_")}\": {{{Environment.NewLine}");

                IRuleTrait lastTrait = byGroup[group].Last();
                foreach (var trait in byGroup[group])
                {
                    // Boolean defaults of true or false are written as JSON literals; every other default is written as a JSON string.
                    sb.AppendFormat("        \"{0}\": {1}{2}{3}", trait.Name.Replace("-", "_"), (GetTraitType(trait) == "boolean" && bool.TryParse($"{trait.DefaultValue}", out bool _) ? $"{trait.DefaultValue}".ToLowerInvariant() : $"\"{trait.DefaultValue}\""), (trait.Equals(lastTrait) ? string.Empty : ","), Environment.NewLine);
                }
                sb.Append($"    }}{(isLastGroup?string.Empty:",")}{Environment.NewLine}");
            }
            sb.Append($"}}{Environment.NewLine}");

            return sb.ToString();
        }


        /// <summary>
        /// Returns "boolean" as soon as any of the trait's classes is named "boolean"; otherwise
        /// every trait is typed "string".
        /// </summary>
        private static string GetTraitType(IRuleTrait trait)
        {
            string traitType = "string";

            foreach (var value in trait.Classes.Values)
            {
                if (value.Name == "boolean")
                {
                    traitType = "boolean";
                    break;
                }
            }

            return traitType;
        }

        /// <summary>
        /// Collects the display names of all items from classes other than "boolean" and "none", in
        /// class order and keeping duplicates. An empty result means AsSchema writes no enum for
        /// the trait.
        /// </summary>
        private static List<string> GetClassEnum(IRuleTrait trait)
        {
            List<string> items = new List<string>();
            foreach (var value in trait.Classes.Values)
            {
                if (value.ClassItems.Count > 0 && value.Name != "boolean" && value.Name != "none")
                {
                    foreach (var item in value.ClassItems)
                    {
                        items.Add(item.DisplayName);
                    }
                }
            }

            return items;
        }
    }
}

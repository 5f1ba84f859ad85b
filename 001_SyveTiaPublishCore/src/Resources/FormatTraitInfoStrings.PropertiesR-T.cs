/*
 * Exposes localized display strings as static read-only properties, one per resource key, running
 * from the report- and reverb-2.0 entries through the table, text, tfoot and thead families. Each
 * getter hands its literal key and the shared static _resourceCulture to ResourceManager.GetString
 * and returns the result unchanged. Changing that culture therefore changes what every property
 * returns from the next read on. Nothing is cached here, so every read repeats the lookup.
 * Property names are their keys with hyphens and dots turned into underscores, and the getters are
 * ordered by ordinal key.
 */
namespace SyveTia.Publish.Core.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class FormatTraitInfoStrings
    {
        
        /// <summary>
        /// Every getter in this class has the same shape: a fixed key and _resourceCulture go to
        /// GetString, with no setter and no local default. If neither the requested culture nor any
        /// of its parents holds this key, GetString returns null. Callers that concatenate or
        /// format the result must therefore expect null.
        /// </summary>
        public static string report_links_possible_document_as_baggage_file
        {
            get
            {
                // The key literal must match the resource entry character for character.
                // ResourceManager compares names case-sensitively unless its IgnoreCase flag is
                // set, so a literal spelled Report-Links-Possible-Document-As-Baggage-File would
                // find nothing.
                return ResourceManager.GetString("report-links-possible-document-as-baggage-file", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup runs on each read, not once. Reading this property inside a loop calls
        /// GetString on every pass, and if _resourceCulture changes between two reads, the second
        /// read returns the text for the new culture.
        /// </summary>
        public static string report_links_unresolved_to_anchor
        {
            get
            {
                return ResourceManager.GetString("report-links-unresolved-to-anchor", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key extends report-links-unresolved-to-anchor, but the two are separate resources.
        /// GetString matches whole keys only, so editing or removing one entry leaves the other's
        /// text as it was.
        /// </summary>
        public static string report_links_unresolved_to_anchor_in_document
        {
            get
            {
                return ResourceManager.GetString("report-links-unresolved-to-anchor-in-document", _resourceCulture);
            }
        }
        
        /// <summary>
        /// When _resourceCulture is null, GetString uses the calling thread's CurrentUICulture. The
        /// same property can then return different languages on threads whose UI cultures differ.
        /// </summary>
        public static string report_links_unresolved_to_document
        {
            get
            {
                return ResourceManager.GetString("report-links-unresolved-to-document", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Culture fallback works per key. Suppose _resourceCulture is de-AT and this key exists
        /// only in the de and neutral resources: GetString tries de-AT, then de, and returns the de
        /// text. It returns null only if the neutral resources lack the key as well.
        /// </summary>
        public static string report_links_unresolved_to_file
        {
            get
            {
                return ResourceManager.GetString("report-links-unresolved-to-file", _resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString throws InvalidOperationException if the entry under this key holds a
        /// non-string object. It throws MissingManifestResourceException if no usable neutral
        /// resources can be found at all. Neither exception is caught here, so both reach whoever
        /// reads the property.
        /// </summary>
        public static string report_links_unsupported_baggage_file
        {
            get
            {
                return ResourceManager.GetString("report-links-unsupported-baggage-file", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name is the key with each hyphen turned into an underscore, as
        /// report-links-unsupported-external-url becomes report_links_unsupported_external_url.
        /// Renaming the property does not move the resource, because only the string literal
        /// decides what is read.
        /// </summary>
        public static string report_links_unsupported_external_url
        {
            get
            {
                return ResourceManager.GetString("report-links-unsupported-external-url", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last report-links- key in ordinal order: under the shared
        /// report-links-unsupported- prefix, baggage, external and group sort by their first
        /// letters b, e and g.
        /// </summary>
        public static string report_links_unsupported_group_to_group
        {
            get
            {
                return ResourceManager.GetString("report-links-unsupported-group-to-group", _resourceCulture);
            }
        }
        
        /// <summary>
        /// report-styles is both a key of its own and the start of report-styles-generate,
        /// -non-standard-style and -override. Each of these is looked up on its own, and the
        /// shorter entry is not a parent or fallback for the longer ones.
        /// </summary>
        public static string report_styles
        {
            get
            {
                return ResourceManager.GetString("report-styles", _resourceCulture);
            }
        }
        
        public static string report_styles_generate
        {
            get
            {
                return ResourceManager.GetString("report-styles-generate", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The hyphens inside non-standard are replaced like all the others, so the key
        /// report-styles-non-standard-style yields the name report_styles_non_standard_style. The
        /// literal keeps its original hyphens.
        /// </summary>
        public static string report_styles_non_standard_style
        {
            get
            {
                return ResourceManager.GetString("report-styles-non-standard-style", _resourceCulture);
            }
        }
        
        public static string report_styles_override
        {
            get
            {
                return ResourceManager.GetString("report-styles-override", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like report-styles, the bare report-topics key sits in front of its -duplicate,
        /// -generate and -link relatives. A new report-topics entry needs both a resource string
        /// and a getter here, placed by ordinal key.
        /// </summary>
        public static string report_topics
        {
            get
            {
                return ResourceManager.GetString("report-topics", _resourceCulture);
            }
        }
        
        public static string report_topics_duplicate
        {
            get
            {
                return ResourceManager.GetString("report-topics-duplicate", _resourceCulture);
            }
        }
        
        public static string report_topics_generate
        {
            get
            {
                return ResourceManager.GetString("report-topics-generate", _resourceCulture);
            }
        }
        
        public static string report_topics_link
        {
            get
            {
                return ResourceManager.GetString("report-topics-link", _resourceCulture);
            }
        }

        /// <summary>
        /// The class only reads resources and has no way to write a value back. Wording changes are
        /// made in the resource data, and every property picks them up at its next lookup for that
        /// culture.
        /// </summary>
        public static string resample_any_method
        {
            get
            {
                return ResourceManager.GetString("resample-any-method", _resourceCulture);
            }
        }

        /// <summary>
        /// reset-size comes after resample-any-method because the keys first differ at their fourth
        /// letter, where a sorts before e. It comes before resize because e sorts before i.
        /// </summary>
        public static string reset_size
        {
            get
            {
                return ResourceManager.GetString("reset-size", _resourceCulture);
            }
        }

        public static string resize
        {
            get
            {
                return ResourceManager.GetString("resize", _resourceCulture);
            }
        }

        /// <summary>
        /// The getter returns the resource text as is, with no trimming, formatting or
        /// substitution. Any placeholder the resource might contain is left for the caller to fill
        /// in.
        /// </summary>
        public static string responsive_image_size
        {
            get
            {
                return ResourceManager.GetString("responsive-image-size", _resourceCulture);
            }
        }

        public static string result_options
        {
            get
            {
                return ResourceManager.GetString("result-options", _resourceCulture);
            }
        }

        public static string retain
        {
            get
            {
                return ResourceManager.GetString("retain", _resourceCulture);
            }
        }

        /// <summary>
        /// Dots in keys map to underscores too, so the key reverb-2.0 gives the name reverb_2_0.
        /// The mapping cannot be run backwards, since reverb_2_0 would fit a key reverb-2-0 just as
        /// well. Always take the key from the literal, not from the name.
        /// </summary>
        public static string reverb_2_0
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0", _resourceCulture);
            }
        }

        /// <summary>
        /// reverb-2.0-ai shows both replacements at once: the dot and both hyphens become
        /// underscores, giving reverb_2_0_ai. It follows the bare reverb-2.0, because a key that is
        /// a prefix of another sorts first.
        /// </summary>
        public static string reverb_2_0_ai
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-ai", _resourceCulture);
            }
        }

        public static string reverb_2_0_footer
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-footer", _resourceCulture);
            }
        }

        public static string reverb_2_0_header
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-header", _resourceCulture);
            }
        }

        public static string reverb_2_0_menu
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-menu", _resourceCulture);
            }
        }

        /// <summary>
        /// reverb-2.0-minimum-page-width sorts before reverb-2.0-page because m precedes p. Each
        /// word after the reverb-2.0 prefix is carried into the name separated by an underscore.
        /// </summary>
        public static string reverb_2_0_minimum_page_width
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-minimum-page-width", _resourceCulture);
            }
        }

        public static string reverb_2_0_page
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-page", _resourceCulture);
            }
        }

        /// <summary>
        /// reverb-2.0-page and reverb-2.0-page-style are distinct entries. If the page-style text
        /// is missing for a culture and all its parents, this getter returns null even when the
        /// shorter page key resolves.
        /// </summary>
        public static string reverb_2_0_page_style
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-page-style", _resourceCulture);
            }
        }

        public static string reverb_2_0_search
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-search", _resourceCulture);
            }
        }

        /// <summary>
        /// The reverb-2.0 getters run through search, seo and toolbar in ordinal order: after the
        /// shared se, a sorts before o in the third letter, and s sorts before t.
        /// </summary>
        public static string reverb_2_0_seo
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-seo", _resourceCulture);
            }
        }

        public static string reverb_2_0_toolbar
        {
            get
            {
                return ResourceManager.GetString("reverb-2.0-toolbar", _resourceCulture);
            }
        }

        /// <summary>
        /// richness follows the reverb-2.0 group because the keys first differ at their second
        /// letter, where e sorts before i. The digits and dot in the reverb keys play no part in
        /// that comparison.
        /// </summary>
        public static string richness
        {
            get
            {
                return ResourceManager.GetString("richness", _resourceCulture);
            }
        }

        public static string ridge
        {
            get
            {
                return ResourceManager.GetString("ridge", _resourceCulture);
            }
        }

        /// <summary>
        /// right, right-side and rightwards are three unrelated lookups despite their shared stem.
        /// A missing right-side entry does not fall back to the right text; it yields null.
        /// </summary>
        public static string right
        {
            get
            {
                return ResourceManager.GetString("right", _resourceCulture);
            }
        }

        /// <summary>
        /// right-side sorts before rightwards because a hyphen (0x2D) orders below every letter in
        /// an ordinal comparison.
        /// </summary>
        public static string right_side
        {
            get
            {
                return ResourceManager.GetString("right-side", _resourceCulture);
            }
        }

        public static string rightwards
        {
            get
            {
                return ResourceManager.GetString("rightwards", _resourceCulture);
            }
        }

        /// <summary>
        /// Short keys such as rl are matched exactly like long ones, so rl and rtl are different
        /// entries. Word order alone also separates keys: rl-tb and tb-rl are two distinct lookups.
        /// </summary>
        public static string rl
        {
            get
            {
                return ResourceManager.GetString("rl", _resourceCulture);
            }
        }

        public static string rl_bt
        {
            get
            {
                return ResourceManager.GetString("rl-bt", _resourceCulture);
            }
        }

        /// <summary>
        /// rl-tb follows rl-bt because b precedes t after the shared rl- prefix. Swapping the two
        /// halves of the key would read a different resource, not the same one.
        /// </summary>
        public static string rl_tb
        {
            get
            {
                return ResourceManager.GetString("rl-tb", _resourceCulture);
            }
        }

        /// <summary>
        /// Hyphens inside what reads as a file name are replaced too, so robots-txt-generate
        /// becomes robots_txt_generate. The literal passed to GetString keeps its hyphens.
        /// </summary>
        public static string robots_txt_generate
        {
            get
            {
                return ResourceManager.GetString("robots-txt-generate", _resourceCulture);
            }
        }

        public static string role
        {
            get
            {
                return ResourceManager.GetString("role", _resourceCulture);
            }
        }

        public static string row
        {
            get
            {
                return ResourceManager.GetString("row", _resourceCulture);
            }
        }

        /// <summary>
        /// rtl sorts after row and before rule, since its second letter t falls between o and u.
        /// </summary>
        public static string rtl
        {
            get
            {
                return ResourceManager.GetString("rtl", _resourceCulture);
            }
        }

        public static string rule
        {
            get
            {
                return ResourceManager.GetString("rule", _resourceCulture);
            }
        }

        public static string rule_style
        {
            get
            {
                return ResourceManager.GetString("rule-style", _resourceCulture);
            }
        }

        /// <summary>
        /// rule-style and rule-thickness extend rule, and each needs its own resource entry.
        /// rule-thickness follows rule-style because s precedes t.
        /// </summary>
        public static string rule_thickness
        {
            get
            {
                return ResourceManager.GetString("rule-thickness", _resourceCulture);
            }
        }

        public static string run_in
        {
            get
            {
                return ResourceManager.GetString("run-in", _resourceCulture);
            }
        }

        /// <summary>
        /// s-resize sorts ahead of scale and every other key beginning with s and a letter, because
        /// the hyphen in second place is lower than any letter. The name only swaps that hyphen for
        /// an underscore: s_resize.
        /// </summary>
        public static string s_resize
        {
            get
            {
                return ResourceManager.GetString("s-resize", _resourceCulture);
            }
        }

        public static string scale
        {
            get
            {
                return ResourceManager.GetString("scale", _resourceCulture);
            }
        }

        /// <summary>
        /// scale-to-fit, scale-down-to-fit and scale-up-to-fit are separate entries. In ordinal
        /// order scale-down-to-fit comes first, because d sorts before t and u.
        /// </summary>
        public static string scale_down_to_fit
        {
            get
            {
                return ResourceManager.GetString("scale-down-to-fit", _resourceCulture);
            }
        }

        public static string scale_to_fit
        {
            get
            {
                return ResourceManager.GetString("scale-to-fit", _resourceCulture);
            }
        }

        public static string scale_up_to_fit
        {
            get
            {
                return ResourceManager.GetString("scale-up-to-fit", _resourceCulture);
            }
        }

        /// <summary>
        /// scaling comes after the scale- keys because, after the shared scal, e precedes i. The
        /// hyphen only decides order among keys that share all of scale.
        /// </summary>
        public static string scaling
        {
            get
            {
                return ResourceManager.GetString("scaling", _resourceCulture);
            }
        }

        public static string scaling_method
        {
            get
            {
                return ResourceManager.GetString("scaling-method", _resourceCulture);
            }
        }

        public static string score_spaces
        {
            get
            {
                return ResourceManager.GetString("score-spaces", _resourceCulture);
            }
        }

        public static string screen
        {
            get
            {
                return ResourceManager.GetString("screen", _resourceCulture);
            }
        }

        public static string script
        {
            get
            {
                return ResourceManager.GetString("script", _resourceCulture);
            }
        }

        public static string scroll
        {
            get
            {
                return ResourceManager.GetString("scroll", _resourceCulture);
            }
        }

        /// <summary>
        /// se-resize appears after scroll, not beside s-resize. The getters follow key order: c
        /// sorts before e at the second letter, so every key starting sc precedes se-resize.
        /// </summary>
        public static string se_resize
        {
            get
            {
                return ResourceManager.GetString("se-resize", _resourceCulture);
            }
        }

        public static string search_helpful_buttons
        {
            get
            {
                return ResourceManager.GetString("search-helpful-buttons", _resourceCulture);
            }
        }

        public static string search_implementation
        {
            get
            {
                return ResourceManager.GetString("search-implementation", _resourceCulture);
            }
        }

        /// <summary>
        /// search-implementation and its -aspx, -client and -google variants each need their own
        /// resource. Fallback runs separately for each key, so a culture that translates only some
        /// of them returns a mix of that language and parent-culture text.
        /// </summary>
        public static string search_implementation_aspx
        {
            get
            {
                return ResourceManager.GetString("search-implementation-aspx", _resourceCulture);
            }
        }

        public static string search_implementation_client
        {
            get
            {
                return ResourceManager.GetString("search-implementation-client", _resourceCulture);
            }
        }

        public static string search_implementation_google
        {
            get
            {
                return ResourceManager.GetString("search-implementation-google", _resourceCulture);
            }
        }

        /// <summary>
        /// The property type is string, so whatever the resource holds under
        /// search-query-minimum-character-amount comes back as text. Nothing here parses it or
        /// checks its range.
        /// </summary>
        public static string search_query_minimum_character_amount
        {
            get
            {
                return ResourceManager.GetString("search-query-minimum-character-amount", _resourceCulture);
            }
        }

        public static string search_relevance_weight
        {
            get
            {
                return ResourceManager.GetString("search-relevance-weight", _resourceCulture);
            }
        }

        /// <summary>
        /// search-result-count sorts before search-result-include-breadcrumbs because c precedes i
        /// after the shared search-result- prefix.
        /// </summary>
        public static string search_result_count
        {
            get
            {
                return ResourceManager.GetString("search-result-count", _resourceCulture);
            }
        }

        public static string search_result_include_breadcrumbs
        {
            get
            {
                return ResourceManager.GetString("search-result-include-breadcrumbs", _resourceCulture);
            }
        }

        public static string search_scope_enabled
        {
            get
            {
                return ResourceManager.GetString("search-scope-enabled", _resourceCulture);
            }
        }

        public static string semi_condensed
        {
            get
            {
                return ResourceManager.GetString("semi-condensed", _resourceCulture);
            }
        }

        /// <summary>
        /// semi-expanded follows semi-condensed because c precedes e. It precedes seo-og-image
        /// because m precedes o at the third letter.
        /// </summary>
        public static string semi_expanded
        {
            get
            {
                return ResourceManager.GetString("semi-expanded", _resourceCulture);
            }
        }

        public static string seo_og_image
        {
            get
            {
                return ResourceManager.GetString("seo-og-image", _resourceCulture);
            }
        }

        public static string separate
        {
            get
            {
                return ResourceManager.GetString("separate", _resourceCulture);
            }
        }

        /// <summary>
        /// severity and its -error, -ignore, -message, -validate and -warning keys are each read by
        /// a getter of their own. No getter here builds a key from a variable, so a new severity
        /// entry needs a new property.
        /// </summary>
        public static string severity
        {
            get
            {
                return ResourceManager.GetString("severity", _resourceCulture);
            }
        }

        public static string severity_error
        {
            get
            {
                return ResourceManager.GetString("severity-error", _resourceCulture);
            }
        }

        public static string severity_ignore
        {
            get
            {
                return ResourceManager.GetString("severity-ignore", _resourceCulture);
            }
        }

        public static string severity_message
        {
            get
            {
                return ResourceManager.GetString("severity-message", _resourceCulture);
            }
        }

        /// <summary>
        /// severity-validate sorts between severity-message and severity-warning, since v falls
        /// between m and w. Inserting another severity- key means finding its place by the same
        /// comparison.
        /// </summary>
        public static string severity_validate
        {
            get
            {
                return ResourceManager.GetString("severity-validate", _resourceCulture);
            }
        }

        public static string severity_warning
        {
            get
            {
                return ResourceManager.GetString("severity-warning", _resourceCulture);
            }
        }

        public static string show
        {
            get
            {
                return ResourceManager.GetString("show", _resourceCulture);
            }
        }

        /// <summary>
        /// show-first-document extends show but resolves independently, so a null from one says
        /// nothing about the other.
        /// </summary>
        public static string show_first_document
        {
            get
            {
                return ResourceManager.GetString("show-first-document", _resourceCulture);
            }
        }

        public static string silent
        {
            get
            {
                return ResourceManager.GetString("silent", _resourceCulture);
            }
        }

        public static string silver
        {
            get
            {
                return ResourceManager.GetString("silver", _resourceCulture);
            }
        }

        public static string single
        {
            get
            {
                return ResourceManager.GetString("single", _resourceCulture);
            }
        }

        /// <summary>
        /// sitemap-base-url and sitemap-generate share a prefix and are ordered by b before g. Each
        /// returns only its own resource text.
        /// </summary>
        public static string sitemap_base_url
        {
            get
            {
                return ResourceManager.GetString("sitemap-base-url", _resourceCulture);
            }
        }

        public static string sitemap_generate
        {
            get
            {
                return ResourceManager.GetString("sitemap-generate", _resourceCulture);
            }
        }

        public static string slow
        {
            get
            {
                return ResourceManager.GetString("slow", _resourceCulture);
            }
        }

        public static string slower
        {
            get
            {
                return ResourceManager.GetString("slower", _resourceCulture);
            }
        }

        public static string small
        {
            get
            {
                return ResourceManager.GetString("small", _resourceCulture);
            }
        }

        /// <summary>
        /// Ordinal order puts small-caps before smaller, because the hyphen sorts below e. Keep to
        /// that when inserting more keys that begin with small.
        /// </summary>
        public static string small_caps
        {
            get
            {
                return ResourceManager.GetString("small-caps", _resourceCulture);
            }
        }

        public static string smaller
        {
            get
            {
                return ResourceManager.GetString("smaller", _resourceCulture);
            }
        }

        public static string social
        {
            get
            {
                return ResourceManager.GetString("social", _resourceCulture);
            }
        }

        /// <summary>
        /// social-disqus-developer precedes social-disqus-id since d sorts before i. The property
        /// name keeps every segment of the key, with underscores in place of hyphens.
        /// </summary>
        public static string social_disqus_developer
        {
            get
            {
                return ResourceManager.GetString("social-disqus-developer", _resourceCulture);
            }
        }

        public static string social_disqus_id
        {
            get
            {
                return ResourceManager.GetString("social-disqus-id", _resourceCulture);
            }
        }

        public static string social_facebook_like
        {
            get
            {
                return ResourceManager.GetString("social-facebook-like", _resourceCulture);
            }
        }

        /// <summary>
        /// social-google-plus1 keeps its digit in both key and name. Digits are legal inside a C#
        /// identifier, so only hyphens and dots need replacing when forming the property name.
        /// </summary>
        public static string social_google_plus1
        {
            get
            {
                return ResourceManager.GetString("social-google-plus1", _resourceCulture);
            }
        }

        public static string social_linkedin
        {
            get
            {
                return ResourceManager.GetString("social-linkedin", _resourceCulture);
            }
        }

        public static string social_twitter
        {
            get
            {
                return ResourceManager.GetString("social-twitter", _resourceCulture);
            }
        }

        /// <summary>
        /// soft follows the social- keys because, after the shared so, c sorts before f.
        /// </summary>
        public static string soft
        {
            get
            {
                return ResourceManager.GetString("soft", _resourceCulture);
            }
        }

        public static string solid
        {
            get
            {
                return ResourceManager.GetString("solid", _resourceCulture);
            }
        }

        public static string source_document
        {
            get
            {
                return ResourceManager.GetString("source-document", _resourceCulture);
            }
        }

        /// <summary>
        /// space-after, space-before, space-end and space-start are separate from the
        /// spacing-bottom, -left, -right and -top family. Every space- key sorts before spacing-
        /// because the hyphen in fifth place orders below i.
        /// </summary>
        public static string space
        {
            get
            {
                return ResourceManager.GetString("space", _resourceCulture);
            }
        }

        public static string space_after
        {
            get
            {
                return ResourceManager.GetString("space-after", _resourceCulture);
            }
        }

        public static string space_before
        {
            get
            {
                return ResourceManager.GetString("space-before", _resourceCulture);
            }
        }

        public static string space_end
        {
            get
            {
                return ResourceManager.GetString("space-end", _resourceCulture);
            }
        }

        public static string space_start
        {
            get
            {
                return ResourceManager.GetString("space-start", _resourceCulture);
            }
        }

        /// <summary>
        /// spacing-bottom, -left, -right and -top run in alphabetical order of the side name. Each
        /// is an independent lookup, with no shared fallback among the four.
        /// </summary>
        public static string spacing_bottom
        {
            get
            {
                return ResourceManager.GetString("spacing-bottom", _resourceCulture);
            }
        }

        public static string spacing_left
        {
            get
            {
                return ResourceManager.GetString("spacing-left", _resourceCulture);
            }
        }

        public static string spacing_right
        {
            get
            {
                return ResourceManager.GetString("spacing-right", _resourceCulture);
            }
        }

        public static string spacing_top
        {
            get
            {
                return ResourceManager.GetString("spacing-top", _resourceCulture);
            }
        }

        /// <summary>
        /// span follows the spacing- keys because c sorts before n at the fourth letter.
        /// </summary>
        public static string span
        {
            get
            {
                return ResourceManager.GetString("span", _resourceCulture);
            }
        }

        public static string speak
        {
            get
            {
                return ResourceManager.GetString("speak", _resourceCulture);
            }
        }

        public static string speak_header
        {
            get
            {
                return ResourceManager.GetString("speak-header", _resourceCulture);
            }
        }

        public static string speak_numeral
        {
            get
            {
                return ResourceManager.GetString("speak-numeral", _resourceCulture);
            }
        }

        public static string speak_punctuation
        {
            get
            {
                return ResourceManager.GetString("speak-punctuation", _resourceCulture);
            }
        }

        /// <summary>
        /// speech-rate sorts after speak-punctuation because, after the shared spe, a precedes e.
        /// spell-out follows it since c precedes l.
        /// </summary>
        public static string speech_rate
        {
            get
            {
                return ResourceManager.GetString("speech-rate", _resourceCulture);
            }
        }

        public static string spell_out
        {
            get
            {
                return ResourceManager.GetString("spell-out", _resourceCulture);
            }
        }

        public static string splash_page_style
        {
            get
            {
                return ResourceManager.GetString("splash-page-style", _resourceCulture);
            }
        }

        /// <summary>
        /// split-priority follows splash-page-style because, after the shared spl, a sorts before
        /// i.
        /// </summary>
        public static string split_priority
        {
            get
            {
                return ResourceManager.GetString("split-priority", _resourceCulture);
            }
        }

        public static string start
        {
            get
            {
                return ResourceManager.GetString("start", _resourceCulture);
            }
        }

        public static string start_closed
        {
            get
            {
                return ResourceManager.GetString("start-closed", _resourceCulture);
            }
        }

        public static string start_indent
        {
            get
            {
                return ResourceManager.GetString("start-indent", _resourceCulture);
            }
        }

        /// <summary>
        /// start-new-page-sequence sits between start-indent and start-open by its letter n. Like
        /// every key here, it is matched whole, so the shared start- prefix plays no part in
        /// lookup.
        /// </summary>
        public static string start_new_page_sequence
        {
            get
            {
                return ResourceManager.GetString("start-new-page-sequence", _resourceCulture);
            }
        }

        public static string start_open
        {
            get
            {
                return ResourceManager.GetString("start-open", _resourceCulture);
            }
        }

        public static string stress
        {
            get
            {
                return ResourceManager.GetString("stress", _resourceCulture);
            }
        }

        public static string strikethrough
        {
            get
            {
                return ResourceManager.GetString("strikethrough", _resourceCulture);
            }
        }

        public static string styles
        {
            get
            {
                return ResourceManager.GetString("styles", _resourceCulture);
            }
        }

        /// <summary>
        /// sub and super are ordinary identifiers in C#, so these keys need no prefix or escaping.
        /// A key that equalled a C# keyword would need an @-prefixed property name to compile.
        /// </summary>
        public static string sub
        {
            get
            {
                return ResourceManager.GetString("sub", _resourceCulture);
            }
        }

        public static string super
        {
            get
            {
                return ResourceManager.GetString("super", _resourceCulture);
            }
        }

        public static string support_file
        {
            get
            {
                return ResourceManager.GetString("support-file", _resourceCulture);
            }
        }

        /// <summary>
        /// suppress follows support-file because, after the shared suppo, r sorts after r-t
        /// comparison: supp-o-r-t versus supp-r-e-s, where o precedes r. suppress-at-line-break
        /// then extends suppress as a separate entry.
        /// </summary>
        public static string suppress
        {
            get
            {
                return ResourceManager.GetString("suppress", _resourceCulture);
            }
        }

        public static string suppress_at_line_break
        {
            get
            {
                return ResourceManager.GetString("suppress-at-line-break", _resourceCulture);
            }
        }

        public static string sw_resize
        {
            get
            {
                return ResourceManager.GetString("sw-resize", _resourceCulture);
            }
        }

        public static string syntax
        {
            get
            {
                return ResourceManager.GetString("syntax", _resourceCulture);
            }
        }

        /// <summary>
        /// table opens the table family, and each table- key after it is a separate resource.
        /// GetString never combines entries, so a partially translated family can return a mix of
        /// languages.
        /// </summary>
        public static string table
        {
            get
            {
                return ResourceManager.GetString("table", _resourceCulture);
            }
        }

        public static string table_as_table
        {
            get
            {
                return ResourceManager.GetString("table-as-table", _resourceCulture);
            }
        }

        public static string table_body
        {
            get
            {
                return ResourceManager.GetString("table-body", _resourceCulture);
            }
        }

        public static string table_cell
        {
            get
            {
                return ResourceManager.GetString("table-cell", _resourceCulture);
            }
        }

        /// <summary>
        /// table-cell-width-first and table-cell-width-last extend table-cell, yet each of the
        /// three returns only its own text. first precedes last because f sorts before l.
        /// </summary>
        public static string table_cell_width_first
        {
            get
            {
                return ResourceManager.GetString("table-cell-width-first", _resourceCulture);
            }
        }

        public static string table_cell_width_last
        {
            get
            {
                return ResourceManager.GetString("table-cell-width-last", _resourceCulture);
            }
        }

        public static string table_foot
        {
            get
            {
                return ResourceManager.GetString("table-foot", _resourceCulture);
            }
        }

        public static string table_head
        {
            get
            {
                return ResourceManager.GetString("table-head", _resourceCulture);
            }
        }

        /// <summary>
        /// The omit-at-break keys for footer and header differ only in one word, and footer sorts
        /// first because f precedes h. Each has its own resource.
        /// </summary>
        public static string table_omit_footer_at_break
        {
            get
            {
                return ResourceManager.GetString("table-omit-footer-at-break", _resourceCulture);
            }
        }

        public static string table_omit_header_at_break
        {
            get
            {
                return ResourceManager.GetString("table-omit-header-at-break", _resourceCulture);
            }
        }

        public static string table_rendering
        {
            get
            {
                return ResourceManager.GetString("table-rendering", _resourceCulture);
            }
        }

        public static string table_row
        {
            get
            {
                return ResourceManager.GetString("table-row", _resourceCulture);
            }
        }

        public static string table_summary
        {
            get
            {
                return ResourceManager.GetString("table-summary", _resourceCulture);
            }
        }

        public static string table_summary_not_required
        {
            get
            {
                return ResourceManager.GetString("table-summary-not-required", _resourceCulture);
            }
        }

        /// <summary>
        /// table-use-document-cell-widths and table-use-percentage-cell-widths are ordered by d
        /// before p. Renaming either key literal without renaming its resource makes the getter
        /// return null.
        /// </summary>
        public static string table_use_document_cell_widths
        {
            get
            {
                return ResourceManager.GetString("table-use-document-cell-widths", _resourceCulture);
            }
        }

        public static string table_use_percentage_cell_widths
        {
            get
            {
                return ResourceManager.GetString("table-use-percentage-cell-widths", _resourceCulture);
            }
        }

        public static string tag
        {
            get
            {
                return ResourceManager.GetString("tag", _resourceCulture);
            }
        }

        /// <summary>
        /// tb sorts after tag because a precedes b at the second letter. tb-lr, tb-lr-in-lr-pairs
        /// and tb-rl follow, each a distinct lookup.
        /// </summary>
        public static string tb
        {
            get
            {
                return ResourceManager.GetString("tb", _resourceCulture);
            }
        }

        public static string tb_lr
        {
            get
            {
                return ResourceManager.GetString("tb-lr", _resourceCulture);
            }
        }

        /// <summary>
        /// tb-lr-in-lr-pairs extends tb-lr. Reading tb_lr never returns the longer entry's text,
        /// and the reverse holds too.
        /// </summary>
        public static string tb_lr_in_lr_pairs
        {
            get
            {
                return ResourceManager.GetString("tb-lr-in-lr-pairs", _resourceCulture);
            }
        }

        public static string tb_rl
        {
            get
            {
                return ResourceManager.GetString("tb-rl", _resourceCulture);
            }
        }

        /// <summary>
        /// Two tbody keys are read here, and tbody-background sorts before tbody-vertical-align by
        /// b before v. tbody follows tb-rl because the hyphen in third place orders below o.
        /// </summary>
        public static string tbody_background
        {
            get
            {
                return ResourceManager.GetString("tbody-background", _resourceCulture);
            }
        }

        public static string tbody_vertical_align
        {
            get
            {
                return ResourceManager.GetString("tbody-vertical-align", _resourceCulture);
            }
        }

        public static string teal
        {
            get
            {
                return ResourceManager.GetString("teal", _resourceCulture);
            }
        }

        /// <summary>
        /// text is a key of its own as well as the prefix of the text- family that follows. The
        /// bare key is looked up without reference to any of them.
        /// </summary>
        public static string text
        {
            get
            {
                return ResourceManager.GetString("text", _resourceCulture);
            }
        }

        public static string text_after_edge
        {
            get
            {
                return ResourceManager.GetString("text-after-edge", _resourceCulture);
            }
        }

        public static string text_align
        {
            get
            {
                return ResourceManager.GetString("text-align", _resourceCulture);
            }
        }

        /// <summary>
        /// text-align-last extends text-align, and it sorts before text-altitude because, after the
        /// shared text-al, i precedes t.
        /// </summary>
        public static string text_align_last
        {
            get
            {
                return ResourceManager.GetString("text-align-last", _resourceCulture);
            }
        }

        public static string text_altitude
        {
            get
            {
                return ResourceManager.GetString("text-altitude", _resourceCulture);
            }
        }

        public static string text_before_edge
        {
            get
            {
                return ResourceManager.GetString("text-before-edge", _resourceCulture);
            }
        }

        public static string text_bottom
        {
            get
            {
                return ResourceManager.GetString("text-bottom", _resourceCulture);
            }
        }

        /// <summary>
        /// text-decoration-blink, -overline, -underline and -underline-color are four separate
        /// lookups. A null from text-decoration-underline says nothing about whether
        /// text-decoration-underline-color resolves.
        /// </summary>
        public static string text_decoration_blink
        {
            get
            {
                return ResourceManager.GetString("text-decoration-blink", _resourceCulture);
            }
        }

        public static string text_decoration_overline
        {
            get
            {
                return ResourceManager.GetString("text-decoration-overline", _resourceCulture);
            }
        }

        public static string text_decoration_underline
        {
            get
            {
                return ResourceManager.GetString("text-decoration-underline", _resourceCulture);
            }
        }

        public static string text_decoration_underline_color
        {
            get
            {
                return ResourceManager.GetString("text-decoration-underline-color", _resourceCulture);
            }
        }

        public static string text_depth
        {
            get
            {
                return ResourceManager.GetString("text-depth", _resourceCulture);
            }
        }

        public static string text_indent
        {
            get
            {
                return ResourceManager.GetString("text-indent", _resourceCulture);
            }
        }

        /// <summary>
        /// The four text-shadow- keys are ordered blur-radius, color, horizontal-offset,
        /// vertical-offset by their first differing letter. Each returns only its own text.
        /// </summary>
        public static string text_shadow_blur_radius
        {
            get
            {
                return ResourceManager.GetString("text-shadow-blur-radius", _resourceCulture);
            }
        }

        public static string text_shadow_color
        {
            get
            {
                return ResourceManager.GetString("text-shadow-color", _resourceCulture);
            }
        }

        public static string text_shadow_horizontal_offset
        {
            get
            {
                return ResourceManager.GetString("text-shadow-horizontal-offset", _resourceCulture);
            }
        }

        public static string text_shadow_vertical_offset
        {
            get
            {
                return ResourceManager.GetString("text-shadow-vertical-offset", _resourceCulture);
            }
        }

        /// <summary>
        /// This key begins text-text-, so it sorts after the text-shadow- keys, where s precedes t,
        /// and before text-top, where e precedes o. The property name carries the key as it stands.
        /// </summary>
        public static string text_text_decoration_line_through
        {
            get
            {
                return ResourceManager.GetString("text-text-decoration-line-through", _resourceCulture);
            }
        }

        public static string text_top
        {
            get
            {
                return ResourceManager.GetString("text-top", _resourceCulture);
            }
        }

        /// <summary>
        /// text-transform follows text-top because, after the shared text-t, o sorts before r. It
        /// is the last text- key before the tfoot- family, which starts at the letter f.
        /// </summary>
        public static string text_transform
        {
            get
            {
                return ResourceManager.GetString("text-transform", _resourceCulture);
            }
        }

        /// <summary>
        /// The tfoot- keys follow one pattern: section prefix, an optional alternate-, then a
        /// background, border, padding, spacing or vertical-align part. Each combination is its own
        /// resource, so tfoot-alternate-background-color and tfoot-background-color resolve
        /// independently.
        /// </summary>
        public static string tfoot_alternate_background_attachment
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-attachment", _resourceCulture);
            }
        }

        public static string tfoot_alternate_background_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-color", _resourceCulture);
            }
        }

        public static string tfoot_alternate_background_image
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-image", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-alternate-background-period sorts between image and position because i, pe and po
        /// order that way. The alternate background keys repeat the plain background suffixes in
        /// the same order.
        /// </summary>
        public static string tfoot_alternate_background_period
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-period", _resourceCulture);
            }
        }

        /// <summary>
        /// position-horizontal and position-vertical are separate keys, ordered by h before v. A
        /// culture may translate one and fall back to a parent culture for the other.
        /// </summary>
        public static string tfoot_alternate_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-position-horizontal", _resourceCulture);
            }
        }

        public static string tfoot_alternate_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-position-vertical", _resourceCulture);
            }
        }

        public static string tfoot_alternate_background_repeat
        {
            get
            {
                return ResourceManager.GetString("tfoot-alternate-background-repeat", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-background comes before tfoot-background-attachment because a key that is a prefix
        /// of another sorts first. It is read on its own, not assembled from the longer keys.
        /// </summary>
        public static string tfoot_background
        {
            get
            {
                return ResourceManager.GetString("tfoot-background", _resourceCulture);
            }
        }

        public static string tfoot_background_attachment
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-attachment", _resourceCulture);
            }
        }

        public static string tfoot_background_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-color", _resourceCulture);
            }
        }

        public static string tfoot_background_image
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-image", _resourceCulture);
            }
        }

        public static string tfoot_background_period
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-period", _resourceCulture);
            }
        }

        public static string tfoot_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-position-horizontal", _resourceCulture);
            }
        }

        public static string tfoot_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-position-vertical", _resourceCulture);
            }
        }

        public static string tfoot_background_repeat
        {
            get
            {
                return ResourceManager.GetString("tfoot-background-repeat", _resourceCulture);
            }
        }

        /// <summary>
        /// The border keys combine a side (bottom, horizontal, left, right, top, vertical) with
        /// color, style or width. Sides run in alphabetical order, and within each side the order
        /// is color, style, width.
        /// </summary>
        public static string tfoot_border_bottom_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-bottom-color", _resourceCulture);
            }
        }

        public static string tfoot_border_bottom_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-bottom-style", _resourceCulture);
            }
        }

        public static string tfoot_border_bottom_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-bottom-width", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-border-horizontal-color follows the bottom trio because h sorts after b. Each of
        /// these keys resolves with no link to the bottom values.
        /// </summary>
        public static string tfoot_border_horizontal_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-horizontal-color", _resourceCulture);
            }
        }

        public static string tfoot_border_horizontal_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-horizontal-style", _resourceCulture);
            }
        }

        public static string tfoot_border_horizontal_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-horizontal-width", _resourceCulture);
            }
        }

        public static string tfoot_border_left_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-left-color", _resourceCulture);
            }
        }

        public static string tfoot_border_left_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-left-style", _resourceCulture);
            }
        }

        public static string tfoot_border_left_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-left-width", _resourceCulture);
            }
        }

        /// <summary>
        /// The right-side border trio follows left because r sorts after l. Renaming one suffix,
        /// such as width, in the resources means editing the matching literal here too.
        /// </summary>
        public static string tfoot_border_right_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-right-color", _resourceCulture);
            }
        }

        public static string tfoot_border_right_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-right-style", _resourceCulture);
            }
        }

        public static string tfoot_border_right_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-right-width", _resourceCulture);
            }
        }

        public static string tfoot_border_top_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-top-color", _resourceCulture);
            }
        }

        public static string tfoot_border_top_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-top-style", _resourceCulture);
            }
        }

        public static string tfoot_border_top_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-top-width", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-border-vertical-color closes the border run, because v sorts last among the side
        /// names.
        /// </summary>
        public static string tfoot_border_vertical_color
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-vertical-color", _resourceCulture);
            }
        }

        public static string tfoot_border_vertical_style
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-vertical-style", _resourceCulture);
            }
        }

        public static string tfoot_border_vertical_width
        {
            get
            {
                return ResourceManager.GetString("tfoot-border-vertical-width", _resourceCulture);
            }
        }

        /// <summary>
        /// The padding keys come after every border key because p sorts after b. They run bottom,
        /// left, right, top, like the spacing keys below.
        /// </summary>
        public static string tfoot_padding_bottom
        {
            get
            {
                return ResourceManager.GetString("tfoot-padding-bottom", _resourceCulture);
            }
        }

        public static string tfoot_padding_left
        {
            get
            {
                return ResourceManager.GetString("tfoot-padding-left", _resourceCulture);
            }
        }

        public static string tfoot_padding_right
        {
            get
            {
                return ResourceManager.GetString("tfoot-padding-right", _resourceCulture);
            }
        }

        public static string tfoot_padding_top
        {
            get
            {
                return ResourceManager.GetString("tfoot-padding-top", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-spacing-bottom starts the spacing run, which sorts after padding because s follows
        /// p. Each side is looked up on its own.
        /// </summary>
        public static string tfoot_spacing_bottom
        {
            get
            {
                return ResourceManager.GetString("tfoot-spacing-bottom", _resourceCulture);
            }
        }

        public static string tfoot_spacing_left
        {
            get
            {
                return ResourceManager.GetString("tfoot-spacing-left", _resourceCulture);
            }
        }

        public static string tfoot_spacing_right
        {
            get
            {
                return ResourceManager.GetString("tfoot-spacing-right", _resourceCulture);
            }
        }

        public static string tfoot_spacing_top
        {
            get
            {
                return ResourceManager.GetString("tfoot-spacing-top", _resourceCulture);
            }
        }

        /// <summary>
        /// tfoot-vertical-align closes the tfoot run. v sorts after s, so it follows the spacing
        /// keys.
        /// </summary>
        public static string tfoot_vertical_align
        {
            get
            {
                return ResourceManager.GetString("tfoot-vertical-align", _resourceCulture);
            }
        }

        /// <summary>
        /// The thead- getters repeat the tfoot suffixes in the same order and differ only in the
        /// prefix, whose h sorts after f. Editing a tfoot resource does not change the matching
        /// thead text, or the reverse.
        /// </summary>
        public static string thead_alternate_background_attachment
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-attachment", _resourceCulture);
            }
        }

        public static string thead_alternate_background_color
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-color", _resourceCulture);
            }
        }

        public static string thead_alternate_background_image
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-image", _resourceCulture);
            }
        }

        public static string thead_alternate_background_period
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-period", _resourceCulture);
            }
        }

        /// <summary>
        /// thead-alternate-background-position-horizontal is the longest key shape in this family.
        /// Its name is built by the same hyphen-to-underscore rule, with nothing shortened.
        /// </summary>
        public static string thead_alternate_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-position-horizontal", _resourceCulture);
            }
        }

        public static string thead_alternate_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-position-vertical", _resourceCulture);
            }
        }

        public static string thead_alternate_background_repeat
        {
            get
            {
                return ResourceManager.GetString("thead-alternate-background-repeat", _resourceCulture);
            }
        }

        /// <summary>
        /// As with tfoot, the bare thead-background sorts before every thead-background- key. It is
        /// a separate resource from each of them.
        /// </summary>
        public static string thead_background
        {
            get
            {
                return ResourceManager.GetString("thead-background", _resourceCulture);
            }
        }

        public static string thead_background_attachment
        {
            get
            {
                return ResourceManager.GetString("thead-background-attachment", _resourceCulture);
            }
        }

        public static string thead_background_color
        {
            get
            {
                return ResourceManager.GetString("thead-background-color", _resourceCulture);
            }
        }

        public static string thead_background_image
        {
            get
            {
                return ResourceManager.GetString("thead-background-image", _resourceCulture);
            }
        }

        /// <summary>
        /// thead-background-period and thead-alternate-background-period are distinct entries. A
        /// null from one does not imply a null from the other.
        /// </summary>
        public static string thead_background_period
        {
            get
            {
                return ResourceManager.GetString("thead-background-period", _resourceCulture);
            }
        }

        public static string thead_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("thead-background-position-horizontal", _resourceCulture);
            }
        }

        public static string thead_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("thead-background-position-vertical", _resourceCulture);
            }
        }

        public static string thead_background_repeat
        {
            get
            {
                return ResourceManager.GetString("thead-background-repeat", _resourceCulture);
            }
        }

        /// <summary>
        /// The thead border keys follow the same side and color, style, width order as the tfoot
        /// ones, starting with the bottom side.
        /// </summary>
        public static string thead_border_bottom_color
        {
            get
            {
                return ResourceManager.GetString("thead-border-bottom-color", _resourceCulture);
            }
        }

        public static string thead_border_bottom_style
        {
            get
            {
                return ResourceManager.GetString("thead-border-bottom-style", _resourceCulture);
            }
        }

        public static string thead_border_bottom_width
        {
            get
            {
                return ResourceManager.GetString("thead-border-bottom-width", _resourceCulture);
            }
        }

        public static string thead_border_horizontal_color
        {
            get
            {
                return ResourceManager.GetString("thead-border-horizontal-color", _resourceCulture);
            }
        }

        public static string thead_border_horizontal_style
        {
            get
            {
                return ResourceManager.GetString("thead-border-horizontal-style", _resourceCulture);
            }
        }

        public static string thead_border_horizontal_width
        {
            get
            {
                return ResourceManager.GetString("thead-border-horizontal-width", _resourceCulture);
            }
        }

        /// <summary>
        /// thead-border-left-color begins the left-side trio, which sorts after horizontal because
        /// l follows h.
        /// </summary>
        public static string thead_border_left_color
        {
            get
            {
                return ResourceManager.GetString("thead-border-left-color", _resourceCulture);
            }
        }

        public static string thead_border_left_style
        {
            get
            {
                return ResourceManager.GetString("thead-border-left-style", _resourceCulture);
            }
        }

        public static string thead_border_left_width
        {
            get
            {
                return ResourceManager.GetString("thead-border-left-width", _resourceCulture);
            }
        }

        /// <summary>
        /// This getter behaves like all the others: it returns null when only this key is absent,
        /// and it throws only when a non-string value or a complete lack of neutral resources makes
        /// GetString fail.
        /// </summary>
        public static string thead_border_right_color
        {
            get
            {
                return ResourceManager.GetString("thead-border-right-color", _resourceCulture);
            }
        }
    }
}

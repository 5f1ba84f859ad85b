/*
 * Exposes a fixed set of named text resources as static, read-only string properties. Each getter
 * passes one hard-coded key and _resourceCulture to ResourceManager.GetString and returns the
 * result. No getter keeps state or caches its value, so each read is a fresh lookup using whatever
 * _resourceCulture holds at that moment. Every property name is its key with each hyphen turned
 * into an underscore, and the members run in ordinal order of those keys. The string literal is
 * the only link between a property and its resource entry, so a mistyped key shows up at run time,
 * not at compile time.
 */
namespace SyveTia.Publish.Core.Resources {
    public partial class FormatTraitInfoStrings {
        
        /// <summary>
        /// Worked mapping: filename_replace_spaces_with has three underscores, and turning each
        /// into a hyphen gives filename-replace-spaces-with, the exact key passed below. The
        /// compiler checks only the property name, never the literal. Renaming this property leaves
        /// the lookup untouched, while editing the literal alone quietly switches which entry is
        /// read.
        /// </summary>
        public static string filename_replace_spaces_with {
            get {
                // The lookup result goes back to the caller untouched. No default text, trimming
                // or null test sits between GetString and the return, so code that concatenates or
                // formats the value must decide for itself how to handle a key the resources lack.
                return ResourceManager.GetString("filename-replace-spaces-with", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Shares only the filename- prefix with its neighbours and reads its own entry. Nothing
        /// here ties its value to filename_replace_spaces_with, so a caller that consults both
        /// makes two unrelated lookups.
        /// </summary>
        public static string filename_spaces_to_underscores {
            get {
                return ResourceManager.GetString("filename-spaces-to-underscores", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The name mentions a pattern, yet the getter neither compiles nor validates anything.
        /// Whatever text the resource holds is returned as is, and any parsing, or any failure from
        /// malformed text, happens in the code that consumes it.
        /// </summary>
        public static string filename_split_pattern {
            get {
                return ResourceManager.GetString("filename-split-pattern", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Sorted after filename-split-pattern because s precedes t. The two pattern keys are
        /// independent entries, and changing one has no effect on the other.
        /// </summary>
        public static string filename_table_pattern {
            get {
                return ResourceManager.GetString("filename-table-pattern", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key has no hyphen, so the name and the key are identical: files maps to files. It
        /// sorts after every filename- key because n precedes s at the fifth character.
        /// </summary>
        public static string files {
            get {
                return ResourceManager.GetString("files", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Opens the keys that start with first-. first_footer_string and first_footer_style differ
        /// only in their last word. Each getter performs its own lookup, and neither reads or
        /// combines the other's value.
        /// </summary>
        public static string first_footer_string {
            get {
                return ResourceManager.GetString("first-footer-string", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as text like every other member. A style value read here is not checked against
        /// any list, so a misspelled entry in the resources passes straight through to the caller.
        /// </summary>
        public static string first_footer_style {
            get {
                return ResourceManager.GetString("first-footer-style", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The first-header- keys come after the first-footer- ones because f precedes h. No code
        /// depends on this ordering, but placing a new key in the same ordinal position keeps the
        /// list searchable by key.
        /// </summary>
        public static string first_header_string {
            get {
                return ResourceManager.GetString("first-header-string", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with first_header_string the same way the footer pair is. A new setting of this
        /// kind needs both a property whose name mirrors its key and a resource entry under exactly
        /// that key; otherwise the lookup has nothing to find.
        /// </summary>
        public static string first_header_style {
            get {
                return ResourceManager.GetString("first-header-style", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare first-master-page key is its own entry, separate from the long run of
        /// first-master-page-... keys that follows. Reading it does not return or merge any of
        /// them, and no getter here falls back to it.
        /// </summary>
        public static string first_master_page {
            get {
                return ResourceManager.GetString("first-master-page", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Starts the first-master-page-body- run of 20 keys, ending at
        /// first_master_page_body_writing_mode. It holds 6 background, 4 clip, 2 column, 1
        /// display-align and 4 margin keys, then overflow, reference-orientation and writing-mode.
        /// Unlike the four region runs further down, it has no border, padding or extent keys.
        /// </summary>
        public static string first_master_page_body_background_attachment {
            get {
                return ResourceManager.GetString("first-master-page-body-background-attachment", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Each background key stands alone, so reading the colour does not also fetch the image or
        /// repeat entries. A caller assembling a full background reads up to six properties, which
        /// means six separate lookups.
        /// </summary>
        public static string first_master_page_body_background_color {
            get {
                return ResourceManager.GetString("first-master-page-body-background-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_background_image {
            get {
                return ResourceManager.GetString("first-master-page-body-background-image", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The background position is split into two keys by axis, horizontal before vertical (h
        /// sorts before v). A caller needing both reads two properties, and this code does not
        /// guarantee that both entries exist together.
        /// </summary>
        public static string first_master_page_body_background_position_horizontal {
            get {
                return ResourceManager.GetString("first-master-page-body-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_background_position_vertical {
            get {
                return ResourceManager.GetString("first-master-page-body-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_background_repeat {
            get {
                return ResourceManager.GetString("first-master-page-body-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Clip sides run bottom, left, right, top. That is alphabetical key order rather than any
        /// geometric sequence, because the members follow key order. The same side order recurs in
        /// every clip, margin, padding and border set in this class.
        /// </summary>
        public static string first_master_page_body_clip_bottom {
            get {
                return ResourceManager.GetString("first-master-page-body-clip-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_clip_left {
            get {
                return ResourceManager.GetString("first-master-page-body-clip-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_clip_right {
            get {
                return ResourceManager.GetString("first-master-page-body-clip-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_clip_top {
            get {
                return ResourceManager.GetString("first-master-page-body-clip-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Despite count in the name, the value is a string and nothing here converts it to an
        /// integer. A caller must parse it and handle non-numeric text.
        /// </summary>
        public static string first_master_page_body_column_count {
            get {
                return ResourceManager.GetString("first-master-page-body-column-count", _resourceCulture);
            }
        }
        
        /// <summary>
        /// column-gap sorts after column-count because c precedes g. Both column keys exist only in
        /// this body run; none of the region runs has a column key.
        /// </summary>
        public static string first_master_page_body_column_gap {
            get {
                return ResourceManager.GetString("first-master-page-body-column-gap", _resourceCulture);
            }
        }
        
        /// <summary>
        /// display-align appears once in the body run and once in each of the four region runs,
        /// five keys in all, each read through its own property.
        /// </summary>
        public static string first_master_page_body_display_align {
            get {
                return ResourceManager.GetString("first-master-page-body-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// These body margin keys differ from the first-master-page-margin-* keys further down only
        /// by the body- segment. Using one property where the other was meant compiles cleanly and
        /// quietly reads a different entry.
        /// </summary>
        public static string first_master_page_body_margin_bottom {
            get {
                return ResourceManager.GetString("first-master-page-body-margin-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_margin_left {
            get {
                return ResourceManager.GetString("first-master-page-body-margin-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_margin_right {
            get {
                return ResourceManager.GetString("first-master-page-body-margin-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_margin_top {
            get {
                return ResourceManager.GetString("first-master-page-body-margin-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Overflow, reference-orientation and writing-mode appear in this body run and in each
        /// region run, always in that relative order. In the region runs, the padding keys fall
        /// between overflow and reference-orientation.
        /// </summary>
        public static string first_master_page_body_overflow {
            get {
                return ResourceManager.GetString("first-master-page-body-overflow", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_reference_orientation {
            get {
                return ResourceManager.GetString("first-master-page-body-reference-orientation", _resourceCulture);
            }
        }
        
        public static string first_master_page_body_writing_mode {
            get {
                return ResourceManager.GetString("first-master-page-body-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// height sits after the body run and before the margin keys because b &lt; h &lt; m in key
        /// order. By the same rule, width lands only after all four region runs and the lone
        /// region-body key.
        /// </summary>
        public static string first_master_page_height {
            get {
                return ResourceManager.GetString("first-master-page-height", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Page-level margins: four keys in bottom, left, right, top order. Each is read
        /// independently, so a caller that needs all four makes four lookups.
        /// </summary>
        public static string first_master_page_margin_bottom {
            get {
                return ResourceManager.GetString("first-master-page-margin-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_margin_left {
            get {
                return ResourceManager.GetString("first-master-page-margin-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_margin_right {
            get {
                return ResourceManager.GetString("first-master-page-margin-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_margin_top {
            get {
                return ResourceManager.GetString("first-master-page-margin-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare first-master-page-region-after key sorts ahead of its own suffixed keys because
        /// a key that is a prefix of another compares lower. Its run holds 6 background + 12 border
        /// + 4 clip + display-align + extent + overflow + 4 padding + reference-orientation +
        /// writing-mode = 31 keys.
        /// </summary>
        public static string first_master_page_region_after {
            get {
                return ResourceManager.GetString("first-master-page-region-after", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Uses the same six background suffixes as the body run. No code here mirrors a setting
        /// across regions, so a new region setting needs its own property added in each region run.
        /// </summary>
        public static string first_master_page_region_after_background_attachment {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-attachment", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_background_color {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_background_image {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-image", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_background_position_horizontal {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_background_position_vertical {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_background_repeat {
            get {
                return ResourceManager.GetString("first-master-page-region-after-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Border keys put the side first, then the attribute: for each of bottom, left, right and
        /// top come color, style and width, giving 4 × 3 = 12 properties. For example, side left
        /// with attribute style gives first-master-page-region-after-border-left-style.
        /// </summary>
        public static string first_master_page_region_after_border_bottom_color {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_bottom_style {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-bottom-style", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A width here is text, not a measured length. Any unit handling or numeric conversion is
        /// up to the caller.
        /// </summary>
        public static string first_master_page_region_after_border_bottom_width {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_left_color {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-left-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_left_style {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-left-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_left_width {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-left-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_right_color {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-right-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_right_style {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-right-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_right_width {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-right-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_top_color {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-top-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_top_style {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-top-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_border_top_width {
            get {
                return ResourceManager.GetString("first-master-page-region-after-border-top-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_clip_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-after-clip-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_clip_left {
            get {
                return ResourceManager.GetString("first-master-page-region-after-clip-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_clip_right {
            get {
                return ResourceManager.GetString("first-master-page-region-after-clip-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_clip_top {
            get {
                return ResourceManager.GetString("first-master-page-region-after-clip-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_display_align {
            get {
                return ResourceManager.GetString("first-master-page-region-after-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// extent exists in each region run but not in the body run. It sorts between display-align
        /// and overflow because d &lt; e &lt; o.
        /// </summary>
        public static string first_master_page_region_after_extent {
            get {
                return ResourceManager.GetString("first-master-page-region-after-extent", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_overflow {
            get {
                return ResourceManager.GetString("first-master-page-region-after-overflow", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Padding sides follow the same bottom, left, right, top order as the border and clip
        /// sides: four separate entries and four separate lookups.
        /// </summary>
        public static string first_master_page_region_after_padding_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-after-padding-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_padding_left {
            get {
                return ResourceManager.GetString("first-master-page-region-after-padding-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_padding_right {
            get {
                return ResourceManager.GetString("first-master-page-region-after-padding-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_padding_top {
            get {
                return ResourceManager.GetString("first-master-page-region-after-padding-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_reference_orientation {
            get {
                return ResourceManager.GetString("first-master-page-region-after-reference-orientation", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_after_writing_mode {
            get {
                return ResourceManager.GetString("first-master-page-region-after-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Second region run, with the same 31 suffixes in the same order as the after run; the
        /// keys differ only in the region word. The after run sits ahead of this one simply because
        /// a &lt; b.
        /// </summary>
        public static string first_master_page_region_before {
            get {
                return ResourceManager.GetString("first-master-page-region-before", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_attachment {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-attachment", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_color {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_image {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-image", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_position_horizontal {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_position_vertical {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_background_repeat {
            get {
                return ResourceManager.GetString("first-master-page-region-before-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Worked border key for this run: side bottom with attribute color gives
        /// first-master-page-region-before-border-bottom-color. A property copied from the after
        /// run with only its name changed, and not its literal, would still read the after entry.
        /// </summary>
        public static string first_master_page_region_before_border_bottom_color {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_bottom_style {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_bottom_width {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_left_color {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-left-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_left_style {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-left-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_left_width {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-left-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_right_color {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-right-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_right_style {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-right-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_right_width {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-right-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_top_color {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-top-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_top_style {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-top-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_border_top_width {
            get {
                return ResourceManager.GetString("first-master-page-region-before-border-top-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_clip_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-before-clip-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_clip_left {
            get {
                return ResourceManager.GetString("first-master-page-region-before-clip-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_clip_right {
            get {
                return ResourceManager.GetString("first-master-page-region-before-clip-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_clip_top {
            get {
                return ResourceManager.GetString("first-master-page-region-before-clip-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_display_align {
            get {
                return ResourceManager.GetString("first-master-page-region-before-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The before run has its own extent entry. Its value can differ from the after run's, and
        /// this code never derives one from the other.
        /// </summary>
        public static string first_master_page_region_before_extent {
            get {
                return ResourceManager.GetString("first-master-page-region-before-extent", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_overflow {
            get {
                return ResourceManager.GetString("first-master-page-region-before-overflow", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_padding_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-before-padding-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_padding_left {
            get {
                return ResourceManager.GetString("first-master-page-region-before-padding-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_padding_right {
            get {
                return ResourceManager.GetString("first-master-page-region-before-padding-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_padding_top {
            get {
                return ResourceManager.GetString("first-master-page-region-before-padding-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_reference_orientation {
            get {
                return ResourceManager.GetString("first-master-page-region-before-reference-orientation", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_before_writing_mode {
            get {
                return ResourceManager.GetString("first-master-page-region-before-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The only first-master-page-region- key with no suffixed siblings. The body settings use
        /// the first-master-page-body- prefix instead, so a search for
        /// first-master-page-region-body- finds nothing beyond this key. It sorts between before
        /// and end because be &lt; bo &lt; e.
        /// </summary>
        public static string first_master_page_region_body {
            get {
                return ResourceManager.GetString("first-master-page-region-body", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Third region run: 31 suffixed keys after this bare one, laid out like the after and
        /// before runs, with end as the region word.
        /// </summary>
        public static string first_master_page_region_end {
            get {
                return ResourceManager.GetString("first-master-page-region-end", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_attachment {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-attachment", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_color {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_image {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-image", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_position_horizontal {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_position_vertical {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_background_repeat {
            get {
                return ResourceManager.GetString("first-master-page-region-end-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The end run's border block has 12 properties, from border-bottom-color through
        /// border-top-width. Each is spelled out as a separate literal that must match its resource
        /// entry character for character.
        /// </summary>
        public static string first_master_page_region_end_border_bottom_color {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_bottom_style {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_bottom_width {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_left_color {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-left-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_left_style {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-left-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_left_width {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-left-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_right_color {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-right-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_right_style {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-right-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_right_width {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-right-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_top_color {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-top-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_top_style {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-top-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_border_top_width {
            get {
                return ResourceManager.GetString("first-master-page-region-end-border-top-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_clip_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-end-clip-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_clip_left {
            get {
                return ResourceManager.GetString("first-master-page-region-end-clip-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_clip_right {
            get {
                return ResourceManager.GetString("first-master-page-region-end-clip-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_clip_top {
            get {
                return ResourceManager.GetString("first-master-page-region-end-clip-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_display_align {
            get {
                return ResourceManager.GetString("first-master-page-region-end-display-align", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_extent {
            get {
                return ResourceManager.GetString("first-master-page-region-end-extent", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_overflow {
            get {
                return ResourceManager.GetString("first-master-page-region-end-overflow", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_padding_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-end-padding-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_padding_left {
            get {
                return ResourceManager.GetString("first-master-page-region-end-padding-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_padding_right {
            get {
                return ResourceManager.GetString("first-master-page-region-end-padding-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_padding_top {
            get {
                return ResourceManager.GetString("first-master-page-region-end-padding-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// reference-orientation follows padding-top because p &lt; r, and writing-mode comes last
        /// because w sorts highest among this run's suffixes.
        /// </summary>
        public static string first_master_page_region_end_reference_orientation {
            get {
                return ResourceManager.GetString("first-master-page-region-end-reference-orientation", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_end_writing_mode {
            get {
                return ResourceManager.GetString("first-master-page-region-end-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Fourth and last region run, with start as the region word. The four runs appear as
        /// after, before, end, start, which is plain alphabetical order of those words.
        /// </summary>
        public static string first_master_page_region_start {
            get {
                return ResourceManager.GetString("first-master-page-region-start", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_attachment {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-attachment", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_color {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_image {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-image", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_position_horizontal {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_position_vertical {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_background_repeat {
            get {
                return ResourceManager.GetString("first-master-page-region-start-background-repeat", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_bottom_color {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_bottom_style {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_bottom_width {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_left_color {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-left-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_left_style {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-left-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_left_width {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-left-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_right_color {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-right-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_right_style {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-right-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_right_width {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-right-width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// top is the last border side in every run because t sorts after b, l and r. The top
        /// color, style and width keys end each run's border block.
        /// </summary>
        public static string first_master_page_region_start_border_top_color {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-top-color", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_top_style {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-top-style", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_border_top_width {
            get {
                return ResourceManager.GetString("first-master-page-region-start-border-top-width", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_clip_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-start-clip-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_clip_left {
            get {
                return ResourceManager.GetString("first-master-page-region-start-clip-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_clip_right {
            get {
                return ResourceManager.GetString("first-master-page-region-start-clip-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_clip_top {
            get {
                return ResourceManager.GetString("first-master-page-region-start-clip-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_display_align {
            get {
                return ResourceManager.GetString("first-master-page-region-start-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// As in the other runs, extent is one of the 31 suffixed keys. The four runs together give
        /// 4 × 31 = 124 suffixed region properties, plus four bare region keys and the lone
        /// region-body key.
        /// </summary>
        public static string first_master_page_region_start_extent {
            get {
                return ResourceManager.GetString("first-master-page-region-start-extent", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_overflow {
            get {
                return ResourceManager.GetString("first-master-page-region-start-overflow", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_padding_bottom {
            get {
                return ResourceManager.GetString("first-master-page-region-start-padding-bottom", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_padding_left {
            get {
                return ResourceManager.GetString("first-master-page-region-start-padding-left", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_padding_right {
            get {
                return ResourceManager.GetString("first-master-page-region-start-padding-right", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_padding_top {
            get {
                return ResourceManager.GetString("first-master-page-region-start-padding-top", _resourceCulture);
            }
        }
        
        public static string first_master_page_region_start_reference_orientation {
            get {
                return ResourceManager.GetString("first-master-page-region-start-reference-orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Last key of the start run and of all region keys. first_master_page_width follows it
        /// because w sorts after r.
        /// </summary>
        public static string first_master_page_region_start_writing_mode {
            get {
                return ResourceManager.GetString("first-master-page-region-start-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Page width closes the first-master-page- block. Counting from first_master_page: 1 bare
        /// key + 20 body + height + 4 margins + 4 × 32 region keys (each bare key with its 31) +
        /// region-body + width = 156.
        /// </summary>
        public static string first_master_page_width {
            get {
                return ResourceManager.GetString("first-master-page-width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// first-page sorts after all 156 first-master-page- keys because m precedes p at the
        /// seventh character. Nothing in this code links its value to first_master_page.
        /// </summary>
        public static string first_page {
            get {
                return ResourceManager.GetString("first-page", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A name that reads like an option does not make the value a bool here. Callers comparing
        /// it with true or false must parse the text themselves.
        /// </summary>
        public static string fit_to_screen {
            get {
                return ResourceManager.GetString("fit-to-screen", _resourceCulture);
            }
        }
        
        /// <summary>
        /// flex sits between fit-to-screen and font because i &lt; l &lt; o at the second
        /// character.
        /// </summary>
        public static string flex {
            get {
                return ResourceManager.GetString("flex", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Opens ten font keys. The bare font key comes first, since a key that is a prefix of
        /// others compares lowest, followed by font-family through font-weight in ordinal order.
        /// </summary>
        public static string font {
            get {
                return ResourceManager.GetString("font", _resourceCulture);
            }
        }
        
        public static string font_family {
            get {
                return ResourceManager.GetString("font-family", _resourceCulture);
            }
        }
        
        public static string font_height {
            get {
                return ResourceManager.GetString("font-height", _resourceCulture);
            }
        }
        
        public static string font_selection_strategy {
            get {
                return ResourceManager.GetString("font-selection-strategy", _resourceCulture);
            }
        }
        
        /// <summary>
        /// font-size and font-size-adjust are separate entries. The longer key is not a variant of
        /// the shorter, and reading one never falls through to the other.
        /// </summary>
        public static string font_size {
            get {
                return ResourceManager.GetString("font-size", _resourceCulture);
            }
        }
        
        public static string font_size_adjust {
            get {
                return ResourceManager.GetString("font-size-adjust", _resourceCulture);
            }
        }
        
        /// <summary>
        /// font-stretch precedes font-style because r &lt; y at the third letter of the suffix.
        /// </summary>
        public static string font_stretch {
            get {
                return ResourceManager.GetString("font-stretch", _resourceCulture);
            }
        }
        
        public static string font_style {
            get {
                return ResourceManager.GetString("font-style", _resourceCulture);
            }
        }
        
        public static string font_variant {
            get {
                return ResourceManager.GetString("font-variant", _resourceCulture);
            }
        }
        
        public static string font_weight {
            get {
                return ResourceManager.GetString("font-weight", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven footer- keys follow: generate, location, logo, logo-link-address, logo-linked,
        /// logo-override and publish-date.
        /// </summary>
        public static string footer_generate {
            get {
                return ResourceManager.GetString("footer-generate", _resourceCulture);
            }
        }
        
        public static string footer_location {
            get {
                return ResourceManager.GetString("footer-location", _resourceCulture);
            }
        }
        
        public static string footer_logo {
            get {
                return ResourceManager.GetString("footer-logo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// logo-link-address comes before logo-linked because, after the shared logo-link, a hyphen
        /// sorts before the letter e in ordinal comparison. The name says address, but the getter
        /// only returns resource text; nothing here checks that it forms a valid address.
        /// </summary>
        public static string footer_logo_link_address {
            get {
                return ResourceManager.GetString("footer-logo-link-address", _resourceCulture);
            }
        }
        
        /// <summary>
        /// footer-logo-linked and footer-logo-link-address are independent lookups. Nothing in this
        /// class makes one conditional on the other.
        /// </summary>
        public static string footer_logo_linked {
            get {
                return ResourceManager.GetString("footer-logo-linked", _resourceCulture);
            }
        }
        
        public static string footer_logo_override {
            get {
                return ResourceManager.GetString("footer-logo-override", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A date-named key still yields a string. No date parsing or formatting happens here, so
        /// any culture-specific date handling belongs to the caller.
        /// </summary>
        public static string footer_publish_date {
            get {
                return ResourceManager.GetString("footer-publish-date", _resourceCulture);
            }
        }
        
        /// <summary>
        /// force-page-count sorts after every footer- key because o &lt; r at the third letter. Its
        /// value is text, so any numeric use requires parsing by the caller.
        /// </summary>
        public static string force_page_count {
            get {
                return ResourceManager.GetString("force-page-count", _resourceCulture);
            }
        }
        
        /// <summary>
        /// No other key in this class begins with format-, so reading this entry brings no related
        /// entries with it.
        /// </summary>
        public static string format {
            get {
                return ResourceManager.GetString("format", _resourceCulture);
            }
        }
        
        public static string framemaker_version {
            get {
                return ResourceManager.GetString("framemaker-version", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A single-word key, so name and key match exactly. The value is whatever text that entry
        /// holds, with no conversion to any other type.
        /// </summary>
        public static string fuchsia {
            get {
                return ResourceManager.GetString("fuchsia", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven generate- keys follow in ordinal order: bookmarks, group-result, landmark-id,
        /// output, per-document-result, project-result and title-page.
        /// </summary>
        public static string generate_bookmarks {
            get {
                return ResourceManager.GetString("generate-bookmarks", _resourceCulture);
            }
        }
        
        public static string generate_group_result {
            get {
                return ResourceManager.GetString("generate-group-result", _resourceCulture);
            }
        }
        
        public static string generate_landmark_id {
            get {
                return ResourceManager.GetString("generate-landmark-id", _resourceCulture);
            }
        }
        
        public static string generate_output {
            get {
                return ResourceManager.GetString("generate-output", _resourceCulture);
            }
        }
        
        /// <summary>
        /// per-document-result precedes project-result because e &lt; r after the shared p. The
        /// three -result keys (group, per-document and project) are separate entries with no shared
        /// lookup.
        /// </summary>
        public static string generate_per_document_result {
            get {
                return ResourceManager.GetString("generate-per-document-result", _resourceCulture);
            }
        }
        
        public static string generate_project_result {
            get {
                return ResourceManager.GetString("generate-project-result", _resourceCulture);
            }
        }
        
        public static string generate_title_page {
            get {
                return ResourceManager.GetString("generate-title-page", _resourceCulture);
            }
        }
        
        /// <summary>
        /// gif sorts after all generate- keys because e &lt; i at the second letter, which places
        /// it between that block and the glossary keys.
        /// </summary>
        public static string gif {
            get {
                return ResourceManager.GetString("gif", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Five glossary- keys follow: behavior, definition, definition-no-output, term and
        /// term-no-output.
        /// </summary>
        public static string glossary_behavior {
            get {
                return ResourceManager.GetString("glossary-behavior", _resourceCulture);
            }
        }
        
        public static string glossary_definition {
            get {
                return ResourceManager.GetString("glossary-definition", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The -no-output form is a distinct key, not glossary-definition read with a flag. It
        /// follows glossary-definition because a prefix compares lower, and the same pairing
        /// appears for glossary-term.
        /// </summary>
        public static string glossary_definition_no_output {
            get {
                return ResourceManager.GetString("glossary-definition-no-output", _resourceCulture);
            }
        }
        
        public static string glossary_term {
            get {
                return ResourceManager.GetString("glossary-term", _resourceCulture);
            }
        }
        
        public static string glossary_term_no_output {
            get {
                return ResourceManager.GetString("glossary-term-no-output", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The glyph- keys follow the glossary- ones because o &lt; y at the third letter.
        /// Horizontal and vertical are two entries, read separately.
        /// </summary>
        public static string glyph_orientation_horizontal {
            get {
                return ResourceManager.GetString("glyph-orientation-horizontal", _resourceCulture);
            }
        }
        
        public static string glyph_orientation_vertical {
            get {
                return ResourceManager.GetString("glyph-orientation-vertical", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The last three keys share one leading word. The bare word is its own entry and is not
        /// combined with the two longer keys.
        /// </summary>
        public static string google {
            get {
                return ResourceManager.GetString("google", _resourceCulture);
            }
        }
        
        /// <summary>
        /// An id-named key still returns plain text. Nothing here checks its shape or whether the
        /// entry exists.
        /// </summary>
        public static string google_adsense_id {
            get {
                return ResourceManager.GetString("google-adsense-id", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Final member. The url in the name does not make the value a Uri: nothing is parsed or
        /// validated, so a caller building a request from it must check the text itself. A new key
        /// that sorts after this one goes below it.
        /// </summary>
        public static string google_analytics_default_url {
            get {
                return ResourceManager.GetString("google-analytics-default-url", _resourceCulture);
            }
        }
    }
}

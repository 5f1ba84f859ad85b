/*
 * Declares public compile-time string constants inside FormatTraitInfoStrings.ResourceNames, one
 * per key, with no methods, no mutable state and no call order, only values that other code reads
 * by name. Each identifier is spelled from its value by one rule: hyphens, dots, spaces, braces
 * and plus signs become underscores, letter case is kept, and a value that is a C# keyword gets a
 * leading underscore. Because the fields are const, the compiler copies each value into every
 * place that reads it, so a changed value reaches another assembly only after that assembly is
 * rebuilt. Values compare ordinally and case-sensitively.
 */
namespace SyveTia.Publish.Core.Resources {
    public partial class FormatTraitInfoStrings {
        
        public partial class ResourceNames {
            
            /// <summary>
            /// The underscore belongs only to the identifier. The field cannot be named break
            /// because break is a reserved C# word, but its value stays the bare word, so dropping
            /// the leading underscore gives the value back exactly.
            /// </summary>
            public const string _break = "break";
            
            /// <summary>
            /// With _break, _default, _double, _fixed, _float and _static, this field is one of
            /// seven keyword-escaped fields at the head of the class. They sit ahead of
            /// abbreviation, not under their first letters, so a key such as "continue" is found
            /// here rather than among the c entries further down.
            /// </summary>
            public const string _continue = "continue";
            
            /// <summary>
            /// Since only the identifier had to avoid the keyword, this const can appear in a
            /// switch case label (case ResourceNames._default:) alongside the switch's own default
            /// label without a clash, and it matches the plain string "default".
            /// </summary>
            public const string _default = "default";
            
            /// <summary>
            /// The value is the word "double", not a number. Like every value here it is plain
            /// text, so double.Parse on it throws a FormatException, and it is compared only as a
            /// string.
            /// </summary>
            public const string _double = "double";
            
            /// <summary>
            /// C# reserves fixed everywhere, not only in unsafe code, so this field also needs the
            /// escape underscore even though its value is an ordinary lowercase word.
            /// </summary>
            public const string _fixed = "fixed";
            
            public const string _float = "float";
            
            public const string _static = "static";
            
            /// <summary>
            /// Both braces are part of the value, and each becomes an underscore, which gives the
            /// identifier _WWAutomatic_. Any comparison must include the braces, because
            /// "WWAutomatic" without them is a different string and fails ordinal equality.
            /// </summary>
            public const string _WWAutomatic_ = "{WWAutomatic}";
            
            /// <summary>
            /// From here the constants follow their values in alphabetical order, ignoring case,
            /// with a hyphen sorting before any letter. That is why "auto" precedes "auto-detect",
            /// and "document-last-modified-date" precedes "documents-per-word-session". A new key
            /// is easiest to find later if it is placed where its value sorts.
            /// </summary>
            public const string abbreviation = "abbreviation";
            
            public const string above = "above";
            
            public const string absolute = "absolute";
            
            public const string absolute_position = "absolute-position";
            
            public const string accessibility = "accessibility";
            
            /// <summary>
            /// The four suffixes image-alt-tags, image-long-descriptions, image-map-alt-tags and
            /// table-summaries appear again under the report-accessibility- prefix further down.
            /// Each pair is two separate strings, so renaming one leaves its counterpart unchanged.
            /// </summary>
            public const string accessibility_image_alt_tags = "accessibility-image-alt-tags";
            
            public const string accessibility_image_d_links = "accessibility-image-d-links";
            
            public const string accessibility_image_long_descriptions = "accessibility-image-long-descriptions";
            
            public const string accessibility_image_map_alt_tags = "accessibility-image-map-alt-tags";
            
            public const string accessibility_report = "accessibility-report";
            
            public const string accessibility_skip_navigation_link = "accessibility-skip-navigation-link";
            
            public const string accessibility_table_summaries = "accessibility-table-summaries";
            
            public const string accessibilty = "accessibilty";
            
            public const string acronym = "acronym";
            
            public const string additional_css_classes = "additional-css-classes";
            
            /// <summary>
            /// This value holds a space and capital letters. The space turns into the underscore in
            /// the identifier and the capitals carry over, so the key is exactly "Adobe
            /// FrameMaker", and lowercase or hyphenated spellings such as "adobe-framemaker" do not
            /// equal it.
            /// </summary>
            public const string Adobe_FrameMaker = "Adobe FrameMaker";
            
            public const string advanced = "advanced";
            
            public const string after = "after";
            
            public const string after_edge = "after-edge";
            
            public const string ai_assistant_generate = "ai-assistant-generate";
            
            public const string ai_assistant_id = "ai-assistant-id";
            
            public const string ai_assistant_knowledge_base_generate = "ai-assistant-knowledge-base-generate";
            
            public const string alignment_adjust = "alignment-adjust";
            
            public const string alignment_baseline = "alignment-baseline";
            
            public const string alignment_shift = "alignment-shift";
            
            /// <summary>
            /// "alink" is a leading substring of alink-keywords and the three alink-link- values.
            /// Code that matches with StartsWith("alink") instead of equality would treat all five
            /// as the same key.
            /// </summary>
            public const string alink = "alink";
            
            public const string alink_keywords = "alink-keywords";
            
            public const string alink_link_display_type = "alink-link-display-type";
            
            public const string alink_link_keywords = "alink-link-keywords";
            
            public const string alink_link_window_type = "alink-link-window-type";
            
            public const string all = "all";
            
            public const string alphabetic = "alphabetic";
            
            /// <summary>
            /// The alternate-background- family has seven suffixes: attachment, color, image,
            /// period, position-horizontal, position-vertical and repeat. The plain background-
            /// family below has the same seven, and both sets recur under the thead- and tfoot-
            /// prefixes.
            /// </summary>
            public const string alternate_background_attachment = "alternate-background-attachment";
            
            public const string alternate_background_color = "alternate-background-color";
            
            public const string alternate_background_image = "alternate-background-image";
            
            public const string alternate_background_period = "alternate-background-period";
            
            public const string alternate_background_position_horizontal = "alternate-background-position-horizontal";
            
            public const string alternate_background_position_vertical = "alternate-background-position-vertical";
            
            public const string alternate_background_repeat = "alternate-background-repeat";
            
            public const string alternate_toc_title = "alternate-toc-title";
            
            public const string always = "always";
            
            public const string analytics = "analytics";
            
            public const string append = "append";
            
            /// <summary>
            /// "append-no-output" is one of five values made by adding -no-output to another key
            /// that also exists here. The others are define, glossary-definition, glossary-term and
            /// popup-start, so each base key and its -no-output form are distinct strings that must
            /// be matched separately.
            /// </summary>
            public const string append_no_output = "append-no-output";
            
            public const string aqua = "aqua";
            
            public const string aural = "aural";
            
            /// <summary>
            /// "auto" is a leading substring of auto-detect, auto-even and auto-odd. Matching with
            /// equality keeps them apart, while a prefix test would catch all four with the first.
            /// </summary>
            public const string auto = "auto";
            
            public const string auto_detect = "auto-detect";
            
            public const string auto_even = "auto-even";
            
            public const string auto_odd = "auto-odd";
            
            public const string avoid = "avoid";
            
            public const string azimuth = "azimuth";
            
            /// <summary>
            /// The bare value "background" starts more than a dozen other values in this class,
            /// such as background-color and background-repeat, so only exact comparison tells it
            /// apart from them.
            /// </summary>
            public const string background = "background";
            
            public const string background_attachment = "background-attachment";
            
            public const string background_color = "background-color";
            
            public const string background_image = "background-image";
            
            /// <summary>
            /// Period appears only in the background families that also have alternate- forms
            /// (plain, thead-, tfoot-). The master-page region and body background sets further
            /// down stop at six suffixes and have no period entry.
            /// </summary>
            public const string background_period = "background-period";
            
            public const string background_position_horizontal = "background-position-horizontal";
            
            public const string background_position_vertical = "background-position-vertical";
            
            public const string background_repeat = "background-repeat";
            
            /// <summary>
            /// Baggage keys are spelled two ways here: "baggage-files-list" splits the words with a
            /// hyphen, while "report-baggagefiles" and its three sub-keys join "baggagefiles" into
            /// one word. A key built by joining words has to follow each spelling exactly as
            /// written.
            /// </summary>
            public const string baggage = "baggage";
            
            public const string baggage_file_target = "baggage-file-target";
            
            public const string baggage_files_list = "baggage-files-list";
            
            public const string baggage_group_name = "baggage-group-name";
            
            public const string baseline = "baseline";
            
            public const string baseline_shift = "baseline-shift";
            
            public const string basic_html = "basic-html";
            
            public const string before = "before";
            
            public const string before_edge = "before-edge";
            
            public const string behind = "behind";
            
            public const string below = "below";
            
            /// <summary>
            /// In CSS, bidi-override is a value of the unicode-bidi property. Here both are
            /// standalone constants with no code linking them, and they sit far apart because they
            /// sort under b and u.
            /// </summary>
            public const string bidi_override = "bidi-override";
            
            public const string black = "black";
            
            public const string block = "block";
            
            public const string block_progression_dimension = "block-progression-dimension";
            
            public const string blockquote = "blockquote";
            
            public const string blue = "blue";
            
            public const string bmp = "bmp";
            
            public const string bold = "bold";
            
            public const string bolder = "bolder";
            
            /// <summary>
            /// These are words, not bool values. bool.Parse accepts only "True" or "False" (in any
            /// case), so it throws a FormatException on "boolean-true", and these keys have to be
            /// compared as strings.
            /// </summary>
            public const string boolean_false = "boolean-false";
            
            public const string boolean_true = "boolean-true";
            
            /// <summary>
            /// The side-specific border keys follow the pattern border-{side}-{attribute}. Four
            /// sides (bottom, left, right, top) times three attributes (color, style, width) make
            /// the twelve entries below, for example border-left-width.
            /// </summary>
            public const string border = "border";
            
            public const string border_bottom_color = "border-bottom-color";
            
            public const string border_bottom_style = "border-bottom-style";
            
            public const string border_bottom_width = "border-bottom-width";
            
            public const string border_left_color = "border-left-color";
            
            public const string border_left_style = "border-left-style";
            
            public const string border_left_width = "border-left-width";
            
            public const string border_right_color = "border-right-color";
            
            public const string border_right_style = "border-right-style";
            
            public const string border_right_width = "border-right-width";
            
            public const string border_top_color = "border-top-color";
            
            public const string border_top_style = "border-top-style";
            
            public const string border_top_width = "border-top-width";
            
            public const string both = "both";
            
            public const string bottom = "bottom";
            
            /// <summary>
            /// The quartet of top/bottom alignment and top/bottom generate appears under three
            /// prefixes: breadcrumbs-, company-info- and navigation-. Each prefix carries its own
            /// four independent strings.
            /// </summary>
            public const string breadcrumbs_bottom_alignment = "breadcrumbs-bottom-alignment";
            
            public const string breadcrumbs_bottom_generate = "breadcrumbs-bottom-generate";
            
            public const string breadcrumbs_generate = "breadcrumbs-generate";
            
            public const string breadcrumbs_separator = "breadcrumbs-separator";
            
            public const string breadcrumbs_top_alignment = "breadcrumbs-top-alignment";
            
            public const string breadcrumbs_top_generate = "breadcrumbs-top-generate";
            
            /// <summary>
            /// "break-after" and "break-before" exist next to "page-break-after",
            /// "page-break-before" and "page-break-inside". These are five separate keys, and the
            /// page- form adds an inside variant that the plain form does not have.
            /// </summary>
            public const string break_after = "break-after";
            
            public const string break_before = "break-before";
            
            /// <summary>
            /// Two-letter direction pairs such as bt-lr, lr-tb, rl-tb and tb-rl are spread through
            /// the class by their first letters, b, l, r and t, so the whole set is never adjacent
            /// in one place.
            /// </summary>
            public const string bt_lr = "bt-lr";
            
            public const string bt_rl = "bt-rl";
            
            public const string bullet = "bullet";
            
            public const string button_home = "button-home";
            
            public const string button_print = "button-print";
            
            /// <summary>
            /// "by-reference" is a leading substring of the three by-reference- values that follow,
            /// which differ only in their last segment: graphics, use-document-dimensions and
            /// vector.
            /// </summary>
            public const string by_reference = "by-reference";
            
            public const string by_reference_graphics = "by-reference-graphics";
            
            public const string by_reference_use_document_dimensions = "by-reference-use-document-dimensions";
            
            public const string by_reference_vector = "by-reference-vector";
            
            public const string calculate = "calculate";
            
            /// <summary>
            /// "camelcase" and "pascalcase" are single lowercase words with no hyphen inside.
            /// "capitalize" and "uppercase" use the CSS text-transform spellings.
            /// </summary>
            public const string camelcase = "camelcase";
            
            public const string capitalize = "capitalize";
            
            public const string caption_margin = "caption-margin";
            
            public const string caption_side = "caption-side";
            
            /// <summary>
            /// The closed and open image keys differ in one word only, "closed" against "open", so
            /// they sort next to each other.
            /// </summary>
            public const string category_closed_image = "category-closed-image";
            
            public const string category_open_image = "category-open-image";
            
            public const string cell = "cell";
            
            public const string center = "center";
            
            public const string center_left = "center-left";
            
            public const string center_right = "center-right";
            
            public const string central = "central";
            
            public const string character_by_character = "character-by-character";
            
            public const string citation = "citation";
            
            public const string clear = "clear";
            
            /// <summary>
            /// The clip keys list their sides in alphabetical order (bottom, left, right, top), not
            /// in CSS clockwise order. The same order is used for every clip-, border- and padding-
            /// group in the class.
            /// </summary>
            public const string clip_bottom = "clip-bottom";
            
            public const string clip_left = "clip-left";
            
            public const string clip_right = "clip-right";
            
            public const string clip_top = "clip-top";
            
            public const string close = "close";
            
            public const string code = "code";
            
            public const string code_fence = "code-fence";
            
            public const string collapse = "collapse";
            
            /// <summary>
            /// "color" is a leading substring of "color-depth" and "color-rgb", and the hyphen
            /// sorts it ahead of both.
            /// </summary>
            public const string color = "color";
            
            public const string color_depth = "color-depth";
            
            public const string color_rgb = "color-rgb";
            
            public const string column = "column";
            
            /// <summary>
            /// company-email, company-fax, company-link, company-name and company-phone are
            /// mirrored by palm-company- keys with the same five suffixes. Each copy is a separate
            /// string, so a change to one family does not affect the other.
            /// </summary>
            public const string company_copyright = "company-copyright";
            
            public const string company_email = "company-email";
            
            public const string company_fax = "company-fax";
            
            public const string company_info = "company-info";
            
            public const string company_info_bottom_alignment = "company-info-bottom-alignment";
            
            public const string company_info_bottom_generate = "company-info-bottom-generate";
            
            public const string company_info_top_alignment = "company-info-top-alignment";
            
            public const string company_info_top_generate = "company-info-top-generate";
            
            public const string company_link = "company-link";
            
            public const string company_logo_src = "company-logo-src";
            
            public const string company_name = "company-name";
            
            public const string company_phone = "company-phone";
            
            public const string condensed = "condensed";
            
            public const string connect = "connect";
            
            /// <summary>
            /// "valrazo" sits in the middle of this value, not at its start. A scan for values
            /// beginning with "valrazo-" skips it, because it belongs to the connect- group.
            /// </summary>
            public const string connect_api_valrazo = "connect-api-valrazo";
            
            public const string connect_browser_tab_icon = "connect-browser-tab-icon";
            
            public const string connect_browser_tab_title = "connect-browser-tab-title";
            
            public const string connect_entry = "connect-entry";
            
            public const string connect_lightbox_large_images = "connect-lightbox-large-images";
            
            public const string connect_minimum_page_height = "connect-minimum-page-height";
            
            public const string connect_navigation_minimum_page_width = "connect-navigation-minimum-page-width";
            
            public const string connect_navigation_width = "connect-navigation-width";
            
            public const string connect_page_style = "connect-page-style";
            
            public const string connect_plugin_skin = "connect-plugin-skin";
            
            /// <summary>
            /// "connect-url-maps" is a leading substring of "connect-url-maps-name". Both keys
            /// exist, and equality alone keeps them separate.
            /// </summary>
            public const string connect_url_maps = "connect-url-maps";
            
            public const string connect_url_maps_name = "connect-url-maps-name";
            
            public const string content_height = "content-height";
            
            public const string content_page_style = "content-page-style";
            
            public const string content_type = "content-type";
            
            public const string content_width = "content-width";
            
            public const string context_plugin = "context-plugin";
            
            public const string continuous = "continuous";
            
            /// <summary>
            /// The word "sass" appears in two unrelated groups, "control-in-sass" and
            /// "file-processing-use-sass", and sorting separates them by their first words.
            /// </summary>
            public const string control_in_sass = "control-in-sass";
            
            public const string copy_baggage_file_dependents = "copy-baggage-file-dependents";
            
            public const string country = "country";
            
            public const string cover = "cover";
            
            public const string cover_filename = "cover-filename";
            
            public const string cover_image = "cover-image";
            
            public const string cover_page_style = "cover-page-style";
            
            public const string create_standalone_group = "create-standalone-group";
            
            public const string crosshair = "crosshair";
            
            public const string cue_after = "cue-after";
            
            public const string cue_before = "cue-before";
            
            public const string cursor = "cursor";
            
            public const string custom = "custom";
            
            public const string dashed = "dashed";
            
            public const string define = "define";
            
            public const string define_no_output = "define-no-output";
            
            public const string description = "description";
            
            public const string digits = "digits";
            
            public const string direction = "direction";
            
            public const string display = "display";
            
            public const string display_align = "display-align";
            
            /// <summary>
            /// Twelve dita- keys sit together from here to dita-use-strict-topic-processing. The
            /// "dita-" prefix is five characters, so stripping it from "dita-map" leaves "map".
            /// </summary>
            public const string dita_abbreviated_form_scope = "dita-abbreviated-form-scope";
            
            public const string dita_chapter = "dita-chapter";
            
            public const string dita_combine_character_styles = "dita-combine-character-styles";
            
            public const string dita_emit_draft_comments = "dita-emit-draft-comments";
            
            public const string dita_ignore_print_attribute = "dita-ignore-print-attribute";
            
            public const string dita_map = "dita-map";
            
            public const string dita_notes_as_tables = "dita-notes-as-tables";
            
            public const string dita_ot_version = "dita-ot-version";
            
            public const string dita_part = "dita-part";
            
            public const string dita_topic = "dita-topic";
            
            public const string dita_use_source_ids = "dita-use-source-ids";

            public const string dita_use_strict_topic_processing = "dita-use-strict-topic-processing";

            /// <summary>
            /// "document-css" and "document-last-modified-date" use the singular "document-", while
            /// "documents-per-word-session" starts with "documents". The hyphen sorts before "s",
            /// so both singular keys come first.
            /// </summary>
            public const string document_css = "document-css";

            public const string document_last_modified_date = "document-last-modified-date";

            public const string documents_per_word_session = "documents-per-word-session";
            
            public const string dominant_baseline = "dominant-baseline";
            
            public const string dots = "dots";
            
            public const string dotted = "dotted";
            
            public const string dropdown = "dropdown";
            
            public const string dropdown_end = "dropdown-end";
            
            /// <summary>
            /// Icon-position keys exist for three prefixes: dropdown-toggle-, page-related-topic-
            /// and toc-. They share the suffix icon-position but are separate strings.
            /// </summary>
            public const string dropdown_toggle_icon_position = "dropdown-toggle-icon-position";
            
            /// <summary>
            /// The compass-point resize names (e, n, ne, nw, s, se, sw, w) match the CSS cursor
            /// keywords. Because the class is sorted by value, they are scattered under e, n, s and
            /// w, together with crosshair, help, move, pointer, text and wait.
            /// </summary>
            public const string e_resize = "e-resize";
            
            public const string ebook = "ebook";
            
            public const string eclipse = "eclipse";

            /// <summary>
            /// The three eclipse-help- keys differ in their last segment: bundle-version, id-prefix
            /// and vendor. The bare "eclipse" key above is a leading substring of all three.
            /// </summary>
            public const string eclipse_help_bundle_version = "eclipse-help-bundle-version";

            public const string eclipse_help_id_prefix = "eclipse-help-id-prefix";

            public const string eclipse_help_vendor = "eclipse-help-vendor";
            
            public const string element_name = "element-name";
            
            public const string elevation = "elevation";
            
            public const string embed = "embed";
            
            /// <summary>
            /// The five enable-*-tab keys cover favorites, glossary, index, search and toc. In
            /// each, the middle word is the only difference and the -tab suffix is shared.
            /// </summary>
            public const string enable_favorites_tab = "enable-favorites-tab";
            
            public const string enable_glossary_tab = "enable-glossary-tab";
            
            public const string enable_index_tab = "enable-index-tab";
            
            public const string enable_search_tab = "enable-search-tab";
            
            public const string enable_toc_tab = "enable-toc-tab";
            
            /// <summary>
            /// "encoding" is followed by sixteen encoding- values. The part after the
            /// nine-character prefix reads like a character-set name, so removing "encoding-" from
            /// "encoding-windows-1252" leaves "windows-1252". The constants themselves always
            /// include the prefix.
            /// </summary>
            public const string encoding = "encoding";
            
            public const string encoding_big5 = "encoding-big5";
            
            public const string encoding_euc_kr = "encoding-euc-kr";
            
            public const string encoding_gb2312 = "encoding-gb2312";
            
            public const string encoding_iso_8859_1 = "encoding-iso-8859-1";
            
            public const string encoding_shift_jis = "encoding-shift-jis";
            
            public const string encoding_utf_16 = "encoding-utf-16";
            
            /// <summary>
            /// utf-16 sorts ahead of utf-8 because the comparison is character by character and '1'
            /// comes before '8'. The windows- entries below are in numeric order only because they
            /// all have four digits.
            /// </summary>
            public const string encoding_utf_8 = "encoding-utf-8";
            
            public const string encoding_windows_1250 = "encoding-windows-1250";
            
            public const string encoding_windows_1251 = "encoding-windows-1251";
            
            public const string encoding_windows_1252 = "encoding-windows-1252";
            
            public const string encoding_windows_1253 = "encoding-windows-1253";
            
            public const string encoding_windows_1254 = "encoding-windows-1254";
            
            public const string encoding_windows_1255 = "encoding-windows-1255";
            
            public const string encoding_windows_1256 = "encoding-windows-1256";
            
            public const string encoding_windows_1257 = "encoding-windows-1257";
            
            public const string encoding_windows_1258 = "encoding-windows-1258";
            
            public const string end = "end";
            
            public const string end_indent = "end-indent";
            
            /// <summary>
            /// "end-of-layout" and "end-of-page" sort ahead of "end-on-even" and "end-on-odd"
            /// because "f" precedes "n" at the fifth character. All four begin with "end", which is
            /// a key of its own.
            /// </summary>
            public const string end_of_layout = "end-of-layout";
            
            public const string end_of_page = "end-of-page";
            
            public const string end_on_even = "end-on-even";
            
            public const string end_on_odd = "end-on-odd";
            
            /// <summary>
            /// "epub" is a leading substring of both author keys, and "epub-author-name" is in turn
            /// a leading substring of "epub-author-name-file-as".
            /// </summary>
            public const string epub = "epub";
            
            public const string epub_author_name = "epub-author-name";
            
            public const string epub_author_name_file_as = "epub-author-name-file-as";
            
            public const string even = "even";
            
            /// <summary>
            /// Each of the page prefixes even, first, last and odd has the same four keys:
            /// footer-string, footer-style, header-string and header-style. Because "footer" sorts
            /// before "header", the footer pair comes first.
            /// </summary>
            public const string even_footer_string = "even-footer-string";
            
            public const string even_footer_style = "even-footer-style";
            
            public const string even_header_string = "even-header-string";
            
            public const string even_header_style = "even-header-style";
            
            /// <summary>
            /// The 156 constants from even-master-page through even-master-page-width have the same
            /// shape as the first-, last- and odd- master-page families. Each family has six
            /// page-level keys, twenty body keys, the region-body key and four regions of
            /// thirty-two keys (the region name plus thirty-one settings), so 6 + 20 + 1 + 4 × 32 =
            /// 156.
            /// </summary>
            public const string even_master_page = "even-master-page";
            
            /// <summary>
            /// Body settings use "-body-" right after "master-page", as in
            /// even-master-page-body-margin-top. The separate key "even-master-page-region-body"
            /// has no settings of its own, so joining "region-body-" with a suffix gives a value
            /// that no constant holds.
            /// </summary>
            public const string even_master_page_body_background_attachment = "even-master-page-body-background-attachment";
            
            public const string even_master_page_body_background_color = "even-master-page-body-background-color";
            
            public const string even_master_page_body_background_image = "even-master-page-body-background-image";
            
            public const string even_master_page_body_background_position_horizontal = "even-master-page-body-background-position-horizontal";
            
            public const string even_master_page_body_background_position_vertical = "even-master-page-body-background-position-vertical";
            
            public const string even_master_page_body_background_repeat = "even-master-page-body-background-repeat";
            
            public const string even_master_page_body_clip_bottom = "even-master-page-body-clip-bottom";
            
            public const string even_master_page_body_clip_left = "even-master-page-body-clip-left";
            
            public const string even_master_page_body_clip_right = "even-master-page-body-clip-right";
            
            public const string even_master_page_body_clip_top = "even-master-page-body-clip-top";
            
            /// <summary>
            /// Column count and column gap appear only in the body sets. No region family has a
            /// column key, so a lookup such as even-master-page-region-after-column-count matches
            /// nothing here.
            /// </summary>
            public const string even_master_page_body_column_count = "even-master-page-body-column-count";
            
            public const string even_master_page_body_column_gap = "even-master-page-body-column-gap";
            
            public const string even_master_page_body_display_align = "even-master-page-body-display-align";
            
            public const string even_master_page_body_margin_bottom = "even-master-page-body-margin-bottom";
            
            public const string even_master_page_body_margin_left = "even-master-page-body-margin-left";
            
            public const string even_master_page_body_margin_right = "even-master-page-body-margin-right";
            
            public const string even_master_page_body_margin_top = "even-master-page-body-margin-top";
            
            public const string even_master_page_body_overflow = "even-master-page-body-overflow";
            
            public const string even_master_page_body_reference_orientation = "even-master-page-body-reference-orientation";
            
            public const string even_master_page_body_writing_mode = "even-master-page-body-writing-mode";
            
            /// <summary>
            /// The six page-level keys are height, width and four margins. Width sorts after every
            /// region- key, so it sits at the very end of the family, far from height.
            /// </summary>
            public const string even_master_page_height = "even-master-page-height";
            
            public const string even_master_page_margin_bottom = "even-master-page-margin-bottom";
            
            public const string even_master_page_margin_left = "even-master-page-margin-left";
            
            public const string even_master_page_margin_right = "even-master-page-margin-right";
            
            public const string even_master_page_margin_top = "even-master-page-margin-top";
            
            /// <summary>
            /// Each region (after, before, end, start) carries thirty-one settings after its own
            /// name: six background keys, twelve border keys, four clip keys, display-align,
            /// extent, overflow, four padding keys, reference-orientation and writing-mode. The
            /// names follow the XSL-FO region-after, region-before, region-end and region-start.
            /// </summary>
            public const string even_master_page_region_after = "even-master-page-region-after";
            
            public const string even_master_page_region_after_background_attachment = "even-master-page-region-after-background-attachment";
            
            public const string even_master_page_region_after_background_color = "even-master-page-region-after-background-color";
            
            public const string even_master_page_region_after_background_image = "even-master-page-region-after-background-image";
            
            public const string even_master_page_region_after_background_position_horizontal = "even-master-page-region-after-background-position-horizontal";
            
            public const string even_master_page_region_after_background_position_vertical = "even-master-page-region-after-background-position-vertical";
            
            public const string even_master_page_region_after_background_repeat = "even-master-page-region-after-background-repeat";
            
            /// <summary>
            /// Region border keys follow region-{name}-border-{side}-{attribute}, with sides in the
            /// order bottom, left, right, top and attributes in the order color, style, width. That
            /// is why border-bottom-color opens the twelve and border-top-width closes them.
            /// </summary>
            public const string even_master_page_region_after_border_bottom_color = "even-master-page-region-after-border-bottom-color";
            
            public const string even_master_page_region_after_border_bottom_style = "even-master-page-region-after-border-bottom-style";
            
            public const string even_master_page_region_after_border_bottom_width = "even-master-page-region-after-border-bottom-width";
            
            public const string even_master_page_region_after_border_left_color = "even-master-page-region-after-border-left-color";
            
            public const string even_master_page_region_after_border_left_style = "even-master-page-region-after-border-left-style";
            
            public const string even_master_page_region_after_border_left_width = "even-master-page-region-after-border-left-width";
            
            public const string even_master_page_region_after_border_right_color = "even-master-page-region-after-border-right-color";
            
            public const string even_master_page_region_after_border_right_style = "even-master-page-region-after-border-right-style";
            
            public const string even_master_page_region_after_border_right_width = "even-master-page-region-after-border-right-width";
            
            public const string even_master_page_region_after_border_top_color = "even-master-page-region-after-border-top-color";
            
            public const string even_master_page_region_after_border_top_style = "even-master-page-region-after-border-top-style";
            
            public const string even_master_page_region_after_border_top_width = "even-master-page-region-after-border-top-width";
            
            public const string even_master_page_region_after_clip_bottom = "even-master-page-region-after-clip-bottom";
            
            public const string even_master_page_region_after_clip_left = "even-master-page-region-after-clip-left";
            
            public const string even_master_page_region_after_clip_right = "even-master-page-region-after-clip-right";
            
            public const string even_master_page_region_after_clip_top = "even-master-page-region-after-clip-top";
            
            public const string even_master_page_region_after_display_align = "even-master-page-region-after-display-align";
            
            /// <summary>
            /// Extent exists only for the four outer regions. The body set has none, so code that
            /// walks region names and adds "-extent" finds no key for the body.
            /// </summary>
            public const string even_master_page_region_after_extent = "even-master-page-region-after-extent";
            
            public const string even_master_page_region_after_overflow = "even-master-page-region-after-overflow";
            
            /// <summary>
            /// Regions have padding keys but no margin keys, and the body has margin keys but no
            /// padding keys. Code that copies settings from the body to a region cannot reuse the
            /// suffixes one for one.
            /// </summary>
            public const string even_master_page_region_after_padding_bottom = "even-master-page-region-after-padding-bottom";
            
            public const string even_master_page_region_after_padding_left = "even-master-page-region-after-padding-left";
            
            public const string even_master_page_region_after_padding_right = "even-master-page-region-after-padding-right";
            
            public const string even_master_page_region_after_padding_top = "even-master-page-region-after-padding-top";
            
            public const string even_master_page_region_after_reference_orientation = "even-master-page-region-after-reference-orientation";
            
            public const string even_master_page_region_after_writing_mode = "even-master-page-region-after-writing-mode";
            
            public const string even_master_page_region_before = "even-master-page-region-before";
            
            public const string even_master_page_region_before_background_attachment = "even-master-page-region-before-background-attachment";
            
            public const string even_master_page_region_before_background_color = "even-master-page-region-before-background-color";
            
            public const string even_master_page_region_before_background_image = "even-master-page-region-before-background-image";
            
            public const string even_master_page_region_before_background_position_horizontal = "even-master-page-region-before-background-position-horizontal";
            
            public const string even_master_page_region_before_background_position_vertical = "even-master-page-region-before-background-position-vertical";
            
            public const string even_master_page_region_before_background_repeat = "even-master-page-region-before-background-repeat";
            
            public const string even_master_page_region_before_border_bottom_color = "even-master-page-region-before-border-bottom-color";
            
            public const string even_master_page_region_before_border_bottom_style = "even-master-page-region-before-border-bottom-style";
            
            public const string even_master_page_region_before_border_bottom_width = "even-master-page-region-before-border-bottom-width";
            
            public const string even_master_page_region_before_border_left_color = "even-master-page-region-before-border-left-color";
            
            public const string even_master_page_region_before_border_left_style = "even-master-page-region-before-border-left-style";
            
            public const string even_master_page_region_before_border_left_width = "even-master-page-region-before-border-left-width";
            
            public const string even_master_page_region_before_border_right_color = "even-master-page-region-before-border-right-color";
            
            public const string even_master_page_region_before_border_right_style = "even-master-page-region-before-border-right-style";
            
            public const string even_master_page_region_before_border_right_width = "even-master-page-region-before-border-right-width";
            
            public const string even_master_page_region_before_border_top_color = "even-master-page-region-before-border-top-color";
            
            public const string even_master_page_region_before_border_top_style = "even-master-page-region-before-border-top-style";
            
            public const string even_master_page_region_before_border_top_width = "even-master-page-region-before-border-top-width";
            
            public const string even_master_page_region_before_clip_bottom = "even-master-page-region-before-clip-bottom";
            
            public const string even_master_page_region_before_clip_left = "even-master-page-region-before-clip-left";
            
            public const string even_master_page_region_before_clip_right = "even-master-page-region-before-clip-right";
            
            public const string even_master_page_region_before_clip_top = "even-master-page-region-before-clip-top";
            
            public const string even_master_page_region_before_display_align = "even-master-page-region-before-display-align";
            
            public const string even_master_page_region_before_extent = "even-master-page-region-before-extent";
            
            public const string even_master_page_region_before_overflow = "even-master-page-region-before-overflow";
            
            public const string even_master_page_region_before_padding_bottom = "even-master-page-region-before-padding-bottom";
            
            public const string even_master_page_region_before_padding_left = "even-master-page-region-before-padding-left";
            
            public const string even_master_page_region_before_padding_right = "even-master-page-region-before-padding-right";
            
            public const string even_master_page_region_before_padding_top = "even-master-page-region-before-padding-top";
            
            public const string even_master_page_region_before_reference_orientation = "even-master-page-region-before-reference-orientation";
            
            public const string even_master_page_region_before_writing_mode = "even-master-page-region-before-writing-mode";
            
            /// <summary>
            /// This region-body key is the only region entry in the family without settings beneath
            /// it. All of the body's own settings use the shorter "even-master-page-body-" prefix
            /// shown above.
            /// </summary>
            public const string even_master_page_region_body = "even-master-page-region-body";
            
            public const string even_master_page_region_end = "even-master-page-region-end";
            
            public const string even_master_page_region_end_background_attachment = "even-master-page-region-end-background-attachment";
            
            public const string even_master_page_region_end_background_color = "even-master-page-region-end-background-color";
            
            public const string even_master_page_region_end_background_image = "even-master-page-region-end-background-image";
            
            public const string even_master_page_region_end_background_position_horizontal = "even-master-page-region-end-background-position-horizontal";
            
            public const string even_master_page_region_end_background_position_vertical = "even-master-page-region-end-background-position-vertical";
            
            public const string even_master_page_region_end_background_repeat = "even-master-page-region-end-background-repeat";
            
            public const string even_master_page_region_end_border_bottom_color = "even-master-page-region-end-border-bottom-color";
            
            public const string even_master_page_region_end_border_bottom_style = "even-master-page-region-end-border-bottom-style";
            
            public const string even_master_page_region_end_border_bottom_width = "even-master-page-region-end-border-bottom-width";
            
            public const string even_master_page_region_end_border_left_color = "even-master-page-region-end-border-left-color";
            
            public const string even_master_page_region_end_border_left_style = "even-master-page-region-end-border-left-style";
            
            public const string even_master_page_region_end_border_left_width = "even-master-page-region-end-border-left-width";
            
            public const string even_master_page_region_end_border_right_color = "even-master-page-region-end-border-right-color";
            
            public const string even_master_page_region_end_border_right_style = "even-master-page-region-end-border-right-style";
            
            public const string even_master_page_region_end_border_right_width = "even-master-page-region-end-border-right-width";
            
            public const string even_master_page_region_end_border_top_color = "even-master-page-region-end-border-top-color";
            
            public const string even_master_page_region_end_border_top_style = "even-master-page-region-end-border-top-style";
            
            public const string even_master_page_region_end_border_top_width = "even-master-page-region-end-border-top-width";
            
            public const string even_master_page_region_end_clip_bottom = "even-master-page-region-end-clip-bottom";
            
            public const string even_master_page_region_end_clip_left = "even-master-page-region-end-clip-left";
            
            public const string even_master_page_region_end_clip_right = "even-master-page-region-end-clip-right";
            
            public const string even_master_page_region_end_clip_top = "even-master-page-region-end-clip-top";
            
            public const string even_master_page_region_end_display_align = "even-master-page-region-end-display-align";
            
            public const string even_master_page_region_end_extent = "even-master-page-region-end-extent";
            
            public const string even_master_page_region_end_overflow = "even-master-page-region-end-overflow";
            
            public const string even_master_page_region_end_padding_bottom = "even-master-page-region-end-padding-bottom";
            
            public const string even_master_page_region_end_padding_left = "even-master-page-region-end-padding-left";
            
            public const string even_master_page_region_end_padding_right = "even-master-page-region-end-padding-right";
            
            public const string even_master_page_region_end_padding_top = "even-master-page-region-end-padding-top";
            
            public const string even_master_page_region_end_reference_orientation = "even-master-page-region-end-reference-orientation";
            
            public const string even_master_page_region_end_writing_mode = "even-master-page-region-end-writing-mode";
            
            public const string even_master_page_region_start = "even-master-page-region-start";
            
            public const string even_master_page_region_start_background_attachment = "even-master-page-region-start-background-attachment";
            
            public const string even_master_page_region_start_background_color = "even-master-page-region-start-background-color";
            
            public const string even_master_page_region_start_background_image = "even-master-page-region-start-background-image";
            
            public const string even_master_page_region_start_background_position_horizontal = "even-master-page-region-start-background-position-horizontal";
            
            public const string even_master_page_region_start_background_position_vertical = "even-master-page-region-start-background-position-vertical";
            
            public const string even_master_page_region_start_background_repeat = "even-master-page-region-start-background-repeat";
            
            public const string even_master_page_region_start_border_bottom_color = "even-master-page-region-start-border-bottom-color";
            
            public const string even_master_page_region_start_border_bottom_style = "even-master-page-region-start-border-bottom-style";
            
            public const string even_master_page_region_start_border_bottom_width = "even-master-page-region-start-border-bottom-width";
            
            public const string even_master_page_region_start_border_left_color = "even-master-page-region-start-border-left-color";
            
            public const string even_master_page_region_start_border_left_style = "even-master-page-region-start-border-left-style";
            
            public const string even_master_page_region_start_border_left_width = "even-master-page-region-start-border-left-width";
            
            public const string even_master_page_region_start_border_right_color = "even-master-page-region-start-border-right-color";
            
            public const string even_master_page_region_start_border_right_style = "even-master-page-region-start-border-right-style";
            
            public const string even_master_page_region_start_border_right_width = "even-master-page-region-start-border-right-width";
            
            public const string even_master_page_region_start_border_top_color = "even-master-page-region-start-border-top-color";
            
            public const string even_master_page_region_start_border_top_style = "even-master-page-region-start-border-top-style";
            
            public const string even_master_page_region_start_border_top_width = "even-master-page-region-start-border-top-width";
            
            public const string even_master_page_region_start_clip_bottom = "even-master-page-region-start-clip-bottom";
            
            public const string even_master_page_region_start_clip_left = "even-master-page-region-start-clip-left";
            
            public const string even_master_page_region_start_clip_right = "even-master-page-region-start-clip-right";
            
            public const string even_master_page_region_start_clip_top = "even-master-page-region-start-clip-top";
            
            public const string even_master_page_region_start_display_align = "even-master-page-region-start-display-align";
            
            public const string even_master_page_region_start_extent = "even-master-page-region-start-extent";
            
            public const string even_master_page_region_start_overflow = "even-master-page-region-start-overflow";
            
            public const string even_master_page_region_start_padding_bottom = "even-master-page-region-start-padding-bottom";
            
            public const string even_master_page_region_start_padding_left = "even-master-page-region-start-padding-left";
            
            public const string even_master_page_region_start_padding_right = "even-master-page-region-start-padding-right";
            
            public const string even_master_page_region_start_padding_top = "even-master-page-region-start-padding-top";
            
            public const string even_master_page_region_start_reference_orientation = "even-master-page-region-start-reference-orientation";
            
            public const string even_master_page_region_start_writing_mode = "even-master-page-region-start-writing-mode";
            
            /// <summary>
            /// This width key closes the even family of 156 entries. The next key, "even-page", is
            /// a different kind of key, not part of the master-page settings.
            /// </summary>
            public const string even_master_page_width = "even-master-page-width";
            
            /// <summary>
            /// "even-page" has counterparts first-page, last-page and odd-page. They sort after
            /// their master-page families because "master" precedes "page".
            /// </summary>
            public const string even_page = "even-page";
            
            public const string exclude_all_external_css_includes = "exclude-all-external-css-includes";
            
            public const string expanded = "expanded";
            
            public const string external_url_target = "external-url-target";
            
            /// <summary>
            /// The nine stretch words ultra-condensed, extra-condensed, condensed, semi-condensed,
            /// normal, semi-expanded, expanded, extra-expanded and ultra-expanded match the CSS
            /// font-stretch keywords. Because the class is sorted by value, they are spread under
            /// c, e, n, s and u rather than kept in scale order.
            /// </summary>
            public const string extra_condensed = "extra-condensed";
            
            public const string extra_expanded = "extra-expanded";
            
            public const string far_left = "far-left";
            
            public const string far_right = "far-right";
            
            /// <summary>
            /// "fast", "faster", "slow", "slower", "x-fast", "x-slow" and "medium" match the CSS
            /// aural speech-rate keywords, and they too are scattered by their first letters.
            /// </summary>
            public const string fast = "fast";
            
            public const string faster = "faster";
            
            public const string feedback_email = "feedback-email";

            public const string feedback_email_message = "feedback-email-message";
            
            public const string file_extension = "file-extension";
            
            /// <summary>
            /// "file-name-rule" hyphenates "file-name", while "filename", "index-filename" and the
            /// filename- patterns below write it as one word. index-file-name-rule and
            /// toc-file-name-rule follow the hyphenated form, so each key has to be spelled as
            /// written.
            /// </summary>
            public const string file_name_rule = "file-name-rule";
            
            public const string file_name_rule_heading = "file-name-rule-heading";
            
            /// <summary>
            /// The seven file-processing- keys below share this prefix. "file-processing" is itself
            /// a key and a leading substring of all of them.
            /// </summary>
            public const string file_processing = "file-processing";
            
            public const string file_processing_back_to_top_link = "file-processing-back-to-top-link";
            
            public const string file_processing_front_matter = "file-processing-front-matter";
            
            public const string file_processing_index = "file-processing-index";
            
            public const string file_processing_mark_of_the_web = "file-processing-mark-of-the-web";
            
            public const string file_processing_pretty_print = "file-processing-pretty-print";
            
            public const string file_processing_toc = "file-processing-toc";
            
            public const string file_processing_use_sass = "file-processing-use-sass";
            
            /// <summary>
            /// file-split-handling is followed by four values that repeat its prefix with always,
            /// combine, if-not-previous and never. Each value holds the full prefix, not just the
            /// last word.
            /// </summary>
            public const string file_split_handling = "file-split-handling";
            
            public const string file_split_handling_always = "file-split-handling-always";
            
            public const string file_split_handling_combine = "file-split-handling-combine";
            
            public const string file_split_handling_if_not_previous = "file-split-handling-if-not-previous";
            
            public const string file_split_handling_never = "file-split-handling-never";
            
            public const string filename = "filename";
            
            public const string filename_and_topic = "filename-and-topic";
            
            public const string filename_convert_name_to = "filename-convert-name-to";
            
            /// <summary>
            /// The three filename- pattern keys (frame, split, table) end in "-pattern". They are
            /// separated by "filename-replace-spaces-with" and "filename-spaces-to-underscores"
            /// because of alphabetical order.
            /// </summary>
            public const string filename_frame_pattern = "filename-frame-pattern";
            
            public const string filename_replace_spaces_with = "filename-replace-spaces-with";
            
            public const string filename_spaces_to_underscores = "filename-spaces-to-underscores";
            
            public const string filename_split_pattern = "filename-split-pattern";
            
            public const string filename_table_pattern = "filename-table-pattern";
            
            public const string files = "files";
            
            public const string first_footer_string = "first-footer-string";
            
            public const string first_footer_style = "first-footer-style";
            
            public const string first_header_string = "first-header-string";
            
            public const string first_header_style = "first-header-style";
            
            /// <summary>
            /// The first- family has the same 156 entries as the even- family. Only the leading
            /// word differs, so "first-master-page-body-clip-top" is the even key with "even"
            /// replaced by "first".
            /// </summary>
            public const string first_master_page = "first-master-page";
            
            public const string first_master_page_body_background_attachment = "first-master-page-body-background-attachment";
            
            public const string first_master_page_body_background_color = "first-master-page-body-background-color";
            
            public const string first_master_page_body_background_image = "first-master-page-body-background-image";
            
            public const string first_master_page_body_background_position_horizontal = "first-master-page-body-background-position-horizontal";
            
            public const string first_master_page_body_background_position_vertical = "first-master-page-body-background-position-vertical";
            
            public const string first_master_page_body_background_repeat = "first-master-page-body-background-repeat";
            
            /// <summary>
            /// The body's four clip keys sit between the background and column keys. This body set
            /// has no border keys, unlike each region, which has twelve.
            /// </summary>
            public const string first_master_page_body_clip_bottom = "first-master-page-body-clip-bottom";
            
            public const string first_master_page_body_clip_left = "first-master-page-body-clip-left";
            
            public const string first_master_page_body_clip_right = "first-master-page-body-clip-right";
            
            public const string first_master_page_body_clip_top = "first-master-page-body-clip-top";
            
            public const string first_master_page_body_column_count = "first-master-page-body-column-count";
            
            public const string first_master_page_body_column_gap = "first-master-page-body-column-gap";
            
            public const string first_master_page_body_display_align = "first-master-page-body-display-align";
            
            public const string first_master_page_body_margin_bottom = "first-master-page-body-margin-bottom";
            
            public const string first_master_page_body_margin_left = "first-master-page-body-margin-left";
            
            public const string first_master_page_body_margin_right = "first-master-page-body-margin-right";
            
            public const string first_master_page_body_margin_top = "first-master-page-body-margin-top";
            
            public const string first_master_page_body_overflow = "first-master-page-body-overflow";
            
            public const string first_master_page_body_reference_orientation = "first-master-page-body-reference-orientation";
            
            /// <summary>
            /// Reference-orientation and writing-mode close every body and region set. They are the
            /// last two suffixes in alphabetical order, so writing-mode is always the final setting
            /// before the next region name.
            /// </summary>
            public const string first_master_page_body_writing_mode = "first-master-page-body-writing-mode";
            
            public const string first_master_page_height = "first-master-page-height";
            
            public const string first_master_page_margin_bottom = "first-master-page-margin-bottom";
            
            public const string first_master_page_margin_left = "first-master-page-margin-left";
            
            public const string first_master_page_margin_right = "first-master-page-margin-right";
            
            public const string first_master_page_margin_top = "first-master-page-margin-top";
            
            public const string first_master_page_region_after = "first-master-page-region-after";
            
            public const string first_master_page_region_after_background_attachment = "first-master-page-region-after-background-attachment";
            
            public const string first_master_page_region_after_background_color = "first-master-page-region-after-background-color";
            
            public const string first_master_page_region_after_background_image = "first-master-page-region-after-background-image";
            
            public const string first_master_page_region_after_background_position_horizontal = "first-master-page-region-after-background-position-horizontal";
            
            public const string first_master_page_region_after_background_position_vertical = "first-master-page-region-after-background-position-vertical";
            
            public const string first_master_page_region_after_background_repeat = "first-master-page-region-after-background-repeat";
            
            public const string first_master_page_region_after_border_bottom_color = "first-master-page-region-after-border-bottom-color";
            
            public const string first_master_page_region_after_border_bottom_style = "first-master-page-region-after-border-bottom-style";
            
            public const string first_master_page_region_after_border_bottom_width = "first-master-page-region-after-border-bottom-width";
            
            public const string first_master_page_region_after_border_left_color = "first-master-page-region-after-border-left-color";
            
            public const string first_master_page_region_after_border_left_style = "first-master-page-region-after-border-left-style";
            
            public const string first_master_page_region_after_border_left_width = "first-master-page-region-after-border-left-width";
            
            public const string first_master_page_region_after_border_right_color = "first-master-page-region-after-border-right-color";
            
            public const string first_master_page_region_after_border_right_style = "first-master-page-region-after-border-right-style";
            
            public const string first_master_page_region_after_border_right_width = "first-master-page-region-after-border-right-width";
            
            public const string first_master_page_region_after_border_top_color = "first-master-page-region-after-border-top-color";
            
            public const string first_master_page_region_after_border_top_style = "first-master-page-region-after-border-top-style";
            
            public const string first_master_page_region_after_border_top_width = "first-master-page-region-after-border-top-width";
            
            public const string first_master_page_region_after_clip_bottom = "first-master-page-region-after-clip-bottom";
            
            public const string first_master_page_region_after_clip_left = "first-master-page-region-after-clip-left";
            
            public const string first_master_page_region_after_clip_right = "first-master-page-region-after-clip-right";
            
            public const string first_master_page_region_after_clip_top = "first-master-page-region-after-clip-top";
            
            public const string first_master_page_region_after_display_align = "first-master-page-region-after-display-align";
            
            public const string first_master_page_region_after_extent = "first-master-page-region-after-extent";
            
            public const string first_master_page_region_after_overflow = "first-master-page-region-after-overflow";
            
            public const string first_master_page_region_after_padding_bottom = "first-master-page-region-after-padding-bottom";
            
            public const string first_master_page_region_after_padding_left = "first-master-page-region-after-padding-left";
            
            public const string first_master_page_region_after_padding_right = "first-master-page-region-after-padding-right";
            
            public const string first_master_page_region_after_padding_top = "first-master-page-region-after-padding-top";
            
            public const string first_master_page_region_after_reference_orientation = "first-master-page-region-after-reference-orientation";
            
            public const string first_master_page_region_after_writing_mode = "first-master-page-region-after-writing-mode";
            
            public const string first_master_page_region_before = "first-master-page-region-before";
            
            public const string first_master_page_region_before_background_attachment = "first-master-page-region-before-background-attachment";
            
            public const string first_master_page_region_before_background_color = "first-master-page-region-before-background-color";
            
            public const string first_master_page_region_before_background_image = "first-master-page-region-before-background-image";
            
            public const string first_master_page_region_before_background_position_horizontal = "first-master-page-region-before-background-position-horizontal";
            
            public const string first_master_page_region_before_background_position_vertical = "first-master-page-region-before-background-position-vertical";
            
            public const string first_master_page_region_before_background_repeat = "first-master-page-region-before-background-repeat";
            
            public const string first_master_page_region_before_border_bottom_color = "first-master-page-region-before-border-bottom-color";
            
            public const string first_master_page_region_before_border_bottom_style = "first-master-page-region-before-border-bottom-style";
            
            public const string first_master_page_region_before_border_bottom_width = "first-master-page-region-before-border-bottom-width";
            
            public const string first_master_page_region_before_border_left_color = "first-master-page-region-before-border-left-color";
            
            public const string first_master_page_region_before_border_left_style = "first-master-page-region-before-border-left-style";
            
            public const string first_master_page_region_before_border_left_width = "first-master-page-region-before-border-left-width";
            
            public const string first_master_page_region_before_border_right_color = "first-master-page-region-before-border-right-color";
            
            public const string first_master_page_region_before_border_right_style = "first-master-page-region-before-border-right-style";
            
            public const string first_master_page_region_before_border_right_width = "first-master-page-region-before-border-right-width";
            
            public const string first_master_page_region_before_border_top_color = "first-master-page-region-before-border-top-color";
            
            public const string first_master_page_region_before_border_top_style = "first-master-page-region-before-border-top-style";
            
            public const string first_master_page_region_before_border_top_width = "first-master-page-region-before-border-top-width";
            
            public const string first_master_page_region_before_clip_bottom = "first-master-page-region-before-clip-bottom";
            
            public const string first_master_page_region_before_clip_left = "first-master-page-region-before-clip-left";
            
            public const string first_master_page_region_before_clip_right = "first-master-page-region-before-clip-right";
            
            public const string first_master_page_region_before_clip_top = "first-master-page-region-before-clip-top";
            
            public const string first_master_page_region_before_display_align = "first-master-page-region-before-display-align";
            
            public const string first_master_page_region_before_extent = "first-master-page-region-before-extent";
            
            public const string first_master_page_region_before_overflow = "first-master-page-region-before-overflow";
            
            public const string first_master_page_region_before_padding_bottom = "first-master-page-region-before-padding-bottom";
            
            public const string first_master_page_region_before_padding_left = "first-master-page-region-before-padding-left";
            
            public const string first_master_page_region_before_padding_right = "first-master-page-region-before-padding-right";
            
            public const string first_master_page_region_before_padding_top = "first-master-page-region-before-padding-top";
            
            public const string first_master_page_region_before_reference_orientation = "first-master-page-region-before-reference-orientation";
            
            public const string first_master_page_region_before_writing_mode = "first-master-page-region-before-writing-mode";
            
            /// <summary>
            /// As in the even family, "first-master-page-region-body" stands alone. The twenty body
            /// settings above it use "first-master-page-body-" instead.
            /// </summary>
            public const string first_master_page_region_body = "first-master-page-region-body";
            
            public const string first_master_page_region_end = "first-master-page-region-end";
            
            public const string first_master_page_region_end_background_attachment = "first-master-page-region-end-background-attachment";
            
            public const string first_master_page_region_end_background_color = "first-master-page-region-end-background-color";
            
            public const string first_master_page_region_end_background_image = "first-master-page-region-end-background-image";
            
            public const string first_master_page_region_end_background_position_horizontal = "first-master-page-region-end-background-position-horizontal";
            
            public const string first_master_page_region_end_background_position_vertical = "first-master-page-region-end-background-position-vertical";
            
            public const string first_master_page_region_end_background_repeat = "first-master-page-region-end-background-repeat";
            
            public const string first_master_page_region_end_border_bottom_color = "first-master-page-region-end-border-bottom-color";
            
            public const string first_master_page_region_end_border_bottom_style = "first-master-page-region-end-border-bottom-style";
            
            public const string first_master_page_region_end_border_bottom_width = "first-master-page-region-end-border-bottom-width";
            
            public const string first_master_page_region_end_border_left_color = "first-master-page-region-end-border-left-color";
            
            public const string first_master_page_region_end_border_left_style = "first-master-page-region-end-border-left-style";
            
            public const string first_master_page_region_end_border_left_width = "first-master-page-region-end-border-left-width";
            
            public const string first_master_page_region_end_border_right_color = "first-master-page-region-end-border-right-color";
            
            public const string first_master_page_region_end_border_right_style = "first-master-page-region-end-border-right-style";
            
            public const string first_master_page_region_end_border_right_width = "first-master-page-region-end-border-right-width";
            
            public const string first_master_page_region_end_border_top_color = "first-master-page-region-end-border-top-color";
            
            public const string first_master_page_region_end_border_top_style = "first-master-page-region-end-border-top-style";
            
            public const string first_master_page_region_end_border_top_width = "first-master-page-region-end-border-top-width";
            
            public const string first_master_page_region_end_clip_bottom = "first-master-page-region-end-clip-bottom";
            
            public const string first_master_page_region_end_clip_left = "first-master-page-region-end-clip-left";
            
            public const string first_master_page_region_end_clip_right = "first-master-page-region-end-clip-right";
            
            public const string first_master_page_region_end_clip_top = "first-master-page-region-end-clip-top";
            
            public const string first_master_page_region_end_display_align = "first-master-page-region-end-display-align";
            
            public const string first_master_page_region_end_extent = "first-master-page-region-end-extent";
            
            public const string first_master_page_region_end_overflow = "first-master-page-region-end-overflow";
            
            public const string first_master_page_region_end_padding_bottom = "first-master-page-region-end-padding-bottom";
            
            public const string first_master_page_region_end_padding_left = "first-master-page-region-end-padding-left";
            
            public const string first_master_page_region_end_padding_right = "first-master-page-region-end-padding-right";
            
            public const string first_master_page_region_end_padding_top = "first-master-page-region-end-padding-top";
            
            public const string first_master_page_region_end_reference_orientation = "first-master-page-region-end-reference-orientation";
            
            public const string first_master_page_region_end_writing_mode = "first-master-page-region-end-writing-mode";
            
            public const string first_master_page_region_start = "first-master-page-region-start";
            
            public const string first_master_page_region_start_background_attachment = "first-master-page-region-start-background-attachment";
            
            public const string first_master_page_region_start_background_color = "first-master-page-region-start-background-color";
            
            public const string first_master_page_region_start_background_image = "first-master-page-region-start-background-image";
            
            public const string first_master_page_region_start_background_position_horizontal = "first-master-page-region-start-background-position-horizontal";
            
            public const string first_master_page_region_start_background_position_vertical = "first-master-page-region-start-background-position-vertical";
            
            public const string first_master_page_region_start_background_repeat = "first-master-page-region-start-background-repeat";
            
            public const string first_master_page_region_start_border_bottom_color = "first-master-page-region-start-border-bottom-color";
            
            public const string first_master_page_region_start_border_bottom_style = "first-master-page-region-start-border-bottom-style";
            
            public const string first_master_page_region_start_border_bottom_width = "first-master-page-region-start-border-bottom-width";
            
            public const string first_master_page_region_start_border_left_color = "first-master-page-region-start-border-left-color";
            
            public const string first_master_page_region_start_border_left_style = "first-master-page-region-start-border-left-style";
            
            public const string first_master_page_region_start_border_left_width = "first-master-page-region-start-border-left-width";
            
            public const string first_master_page_region_start_border_right_color = "first-master-page-region-start-border-right-color";
            
            public const string first_master_page_region_start_border_right_style = "first-master-page-region-start-border-right-style";
            
            public const string first_master_page_region_start_border_right_width = "first-master-page-region-start-border-right-width";
            
            public const string first_master_page_region_start_border_top_color = "first-master-page-region-start-border-top-color";
            
            public const string first_master_page_region_start_border_top_style = "first-master-page-region-start-border-top-style";
            
            public const string first_master_page_region_start_border_top_width = "first-master-page-region-start-border-top-width";
            
            public const string first_master_page_region_start_clip_bottom = "first-master-page-region-start-clip-bottom";
            
            public const string first_master_page_region_start_clip_left = "first-master-page-region-start-clip-left";
            
            public const string first_master_page_region_start_clip_right = "first-master-page-region-start-clip-right";
            
            public const string first_master_page_region_start_clip_top = "first-master-page-region-start-clip-top";
            
            public const string first_master_page_region_start_display_align = "first-master-page-region-start-display-align";
            
            public const string first_master_page_region_start_extent = "first-master-page-region-start-extent";
            
            public const string first_master_page_region_start_overflow = "first-master-page-region-start-overflow";
            
            public const string first_master_page_region_start_padding_bottom = "first-master-page-region-start-padding-bottom";
            
            public const string first_master_page_region_start_padding_left = "first-master-page-region-start-padding-left";
            
            public const string first_master_page_region_start_padding_right = "first-master-page-region-start-padding-right";
            
            public const string first_master_page_region_start_padding_top = "first-master-page-region-start-padding-top";
            
            public const string first_master_page_region_start_reference_orientation = "first-master-page-region-start-reference-orientation";
            
            public const string first_master_page_region_start_writing_mode = "first-master-page-region-start-writing-mode";
            
            public const string first_master_page_width = "first-master-page-width";
            
            /// <summary>
            /// "first-page", "even-page", "odd-page" and "last-page" each differ from the matching
            /// master-page family root by one word, "page" against "master-page".
            /// </summary>
            public const string first_page = "first-page";
            
            /// <summary>
            /// "fit-to-screen" differs from the three scale- keys further down (scale-to-fit,
            /// scale-down-to-fit, scale-up-to-fit), which put "fit" last. The word order differs,
            /// so these strings never match each other.
            /// </summary>
            public const string fit_to_screen = "fit-to-screen";
            
            public const string flex = "flex";
            
            /// <summary>
            /// "font" is a leading substring of nine font- keys that follow. font-size is also a
            /// leading substring of font-size-adjust, so equality is needed to tell them apart.
            /// </summary>
            public const string font = "font";
            
            public const string font_family = "font-family";
            
            public const string font_height = "font-height";
            
            public const string font_selection_strategy = "font-selection-strategy";
            
            public const string font_size = "font-size";
            
            public const string font_size_adjust = "font-size-adjust";
            
            public const string font_stretch = "font-stretch";
            
            public const string font_style = "font-style";
            
            public const string font_variant = "font-variant";
            
            public const string font_weight = "font-weight";
            
            /// <summary>
            /// Footer keys include a generate flag, a location, a publish-date key and a four-key
            /// logo set. The header- family has the generate flag and the logo set but no location
            /// or publish-date key.
            /// </summary>
            public const string footer_generate = "footer-generate";
            
            public const string footer_location = "footer-location";
            
            public const string footer_logo = "footer-logo";
            
            public const string footer_logo_link_address = "footer-logo-link-address";
            
            /// <summary>
            /// The logo quartet (logo, logo-link-address, logo-linked, logo-override) recurs under
            /// footer-, header- and toolbar-. "logo-link-address" sorts before "logo-linked"
            /// because the hyphen precedes "e".
            /// </summary>
            public const string footer_logo_linked = "footer-logo-linked";
            
            public const string footer_logo_override = "footer-logo-override";
            
            /// <summary>
            /// Publish-date keys appear under four prefixes: footer-, page-,
            /// publish-date-bottom-generate and title-page-. The last has its own
            /// title-page-publish-date-style key.
            /// </summary>
            public const string footer_publish_date = "footer-publish-date";
            
            /// <summary>
            /// "force-page-count" matches an XSL-FO property. Its XSL-FO keywords auto, even, odd,
            /// end-on-even, end-on-odd and no-force are all present as separate constants here,
            /// scattered by their first letters.
            /// </summary>
            public const string force_page_count = "force-page-count";
            
            public const string format = "format";
            
            public const string framemaker_version = "framemaker-version";
            
            public const string fuchsia = "fuchsia";
            
            public const string generate_bookmarks = "generate-bookmarks";
            
            /// <summary>
            /// generate-group-result, generate-per-document-result and generate-project-result
            /// share the suffix "-result" and differ only in scope.
            /// </summary>
            public const string generate_group_result = "generate-group-result";
            
            public const string generate_landmark_id = "generate-landmark-id";
            
            public const string generate_output = "generate-output";
            
            public const string generate_per_document_result = "generate-per-document-result";
            
            public const string generate_project_result = "generate-project-result";
            
            public const string generate_title_page = "generate-title-page";
            
            /// <summary>
            /// The image-format names bmp, gif, jpeg, jpg, png and tiff are separate keys, and
            /// "jpeg" and "jpg" are two distinct strings.
            /// </summary>
            public const string gif = "gif";
            
            /// <summary>
            /// "glossary-definition" and "glossary-term" each have a -no-output twin. All four
            /// begin with "glossary-", as does "glossary-behavior".
            /// </summary>
            public const string glossary_behavior = "glossary-behavior";
            
            public const string glossary_definition = "glossary-definition";
            
            public const string glossary_definition_no_output = "glossary-definition-no-output";
            
            public const string glossary_term = "glossary-term";
            
            public const string glossary_term_no_output = "glossary-term-no-output";
            
            public const string glyph_orientation_horizontal = "glyph-orientation-horizontal";
            
            public const string glyph_orientation_vertical = "glyph-orientation-vertical";
            
            /// <summary>
            /// The seven google- values are key names only. "google-api-key" is the text of the
            /// name and holds no credential.
            /// </summary>
            public const string google = "google";
            
            public const string google_adsense_id = "google-adsense-id";
            
            public const string google_analytics_default_url = "google-analytics-default-url";
            
            public const string google_analytics_id = "google-analytics-id";
            
            public const string google_api_key = "google-api-key";
            
            public const string google_search = "google-search";
            
            public const string google_search_id = "google-search-id";
            
            public const string google_translate = "google-translate";
            
            /// <summary>
            /// "gray" is a leading substring of "grayscale". Both are keys, and gray also belongs
            /// to the sixteen basic color names listed through the class.
            /// </summary>
            public const string gray = "gray";
            
            public const string grayscale = "grayscale";
            
            public const string green = "green";
            
            public const string groove = "groove";
            
            public const string groupname_convert_spaces = "groupname-convert-spaces";
            
            public const string handle_as_book = "handle-as-book";
            
            public const string hanging = "hanging";
            
            /// <summary>
            /// header-generate has no location key beside it, unlike footer-. The header logo
            /// quartet follows it directly.
            /// </summary>
            public const string header_generate = "header-generate";
            
            public const string header_logo = "header-logo";
            
            public const string header_logo_link_address = "header-logo-link-address";
            
            public const string header_logo_linked = "header-logo-linked";
            
            public const string header_logo_override = "header-logo-override";
            
            /// <summary>
            /// The six heading keys end in the digits 1 to 6, and title-1 and title-2 use the same
            /// digit-suffix pattern. Their single-digit suffixes keep alphabetical and numeric
            /// order the same.
            /// </summary>
            public const string heading_1 = "heading-1";
            
            public const string heading_2 = "heading-2";
            
            public const string heading_3 = "heading-3";
            
            public const string heading_4 = "heading-4";
            
            public const string heading_5 = "heading-5";
            
            public const string heading_6 = "heading-6";
            
            public const string height = "height";
            
            public const string help = "help";
            
            public const string helpset_title = "helpset-title";
            
            public const string hidden = "hidden";
            
            public const string hide = "hide";
            
            public const string high = "high";
            
            public const string higher = "higher";
            
            public const string html = "html";
            
            public const string html_element = "html-element";
            
            /// <summary>
            /// Seven htmlhelp- keys follow the bare "htmlhelp". Three of them carry the chm-
            /// segment (chm-file-name, chm-home-page, chm-title).
            /// </summary>
            public const string htmlhelp = "htmlhelp";
            
            public const string htmlhelp_binary_index = "htmlhelp-binary-index";
            
            public const string htmlhelp_binary_toc = "htmlhelp-binary-toc";
            
            public const string htmlhelp_chm_file_name = "htmlhelp-chm-file-name";
            
            public const string htmlhelp_chm_home_page = "htmlhelp-chm-home-page";
            
            public const string htmlhelp_chm_title = "htmlhelp-chm-title";
            
            public const string htmlhelp_custom_map_file = "htmlhelp-custom-map-file";
            
            public const string htmlhelp_workshop_location = "htmlhelp-workshop-location";
            
            /// <summary>
            /// "hyphenate" does not share a prefix with the five hyphenation- keys: "hyphenat-e"
            /// and "hyphenat-ion" part at the ninth character.
            /// </summary>
            public const string hyphenate = "hyphenate";
            
            public const string hyphenation_character = "hyphenation-character";
            
            public const string hyphenation_keep = "hyphenation-keep";
            
            public const string hyphenation_ladder_count = "hyphenation-ladder-count";
            
            public const string hyphenation_push_character_count = "hyphenation-push-character-count";
            
            public const string hyphenation_remain_character_count = "hyphenation-remain-character-count";
            
            /// <summary>
            /// This is the only idd- key. It has no siblings for other margins or settings, unlike
            /// the full even-, first-, last- and odd- master-page families.
            /// </summary>
            public const string idd_master_page_body_margin_top = "idd-master-page-body-margin-top";
            
            public const string ideographic = "ideographic";
            
            /// <summary>
            /// "ignore" together with "preserve" and the three ignore-if- forms (after, before,
            /// surrounding linefeed) matches the XSL-FO white-space-treatment keywords. "ignore" is
            /// a leading substring of the three longer forms.
            /// </summary>
            public const string ignore = "ignore";
            
            public const string ignore_if_after_linefeed = "ignore-if-after-linefeed";
            
            public const string ignore_if_before_linefeed = "ignore-if-before-linefeed";
            
            public const string ignore_if_surrounding_linefeed = "ignore-if-surrounding-linefeed";
            
            /// <summary>
            /// Image alt-text keys come in two forms, "image-alt-text" and "image-area-alt-text".
            /// The area form sorts second because "al" precedes "ar".
            /// </summary>
            public const string image_alt_text = "image-alt-text";
            
            public const string image_area_alt_text = "image-area-alt-text";
            
            /// <summary>
            /// The three image-long-description- keys end in by-reference, not-required and text.
            /// "table-summary-not-required" repeats the -not-required ending for tables.
            /// </summary>
            public const string image_long_description_by_reference = "image-long-description-by-reference";
            
            public const string image_long_description_not_required = "image-long-description-not-required";
            
            public const string image_long_description_text = "image-long-description-text";
            
            public const string image_scale = "image-scale";
            
            public const string include_merge_groups_in_breadcrumbs = "include-merge-groups-in-breadcrumbs";
            
            public const string indent = "indent";
            
            public const string indentation_level = "indentation-level";
            
            /// <summary>
            /// "index" is a leading substring of more than a dozen index- keys, including
            /// index-filename and index-file-name-rule, which differ only in how "file name" is
            /// spelled.
            /// </summary>
            public const string index = "index";
            
            public const string index_baggage_files = "index-baggage-files";
            
            public const string index_combined_enabled = "index-combined-enabled";
            
            public const string index_external_baggage_files = "index-external-baggage-files";
            
            public const string index_file_name_rule = "index-file-name-rule";
            
            public const string index_filename = "index-filename";
            
            public const string index_generate = "index-generate";
            
            /// <summary>
            /// index-link-format is a leading substring of its two variants, which end in number
            /// and page-title.
            /// </summary>
            public const string index_link_format = "index-link-format";
            
            public const string index_link_format_number = "index-link-format-number";
            
            public const string index_link_format_page_title = "index-link-format-page-title";
            
            public const string index_page_style = "index-page-style";
            
            /// <summary>
            /// index-simple-name has a toc- counterpart, toc-simple-name, and the same holds for
            /// style-prefix, title-style, filename and file-name-rule.
            /// </summary>
            public const string index_simple_name = "index-simple-name";
            
            public const string index_style_prefix = "index-style-prefix";
            
            public const string index_title_style = "index-title-style";
            
            public const string inherit = "inherit";
            
            public const string initial_page_number = "initial-page-number";
            
            /// <summary>
            /// "inline", "inline-block" and "inline-flex" sit next to "block", "flex", "list-item",
            /// "run-in" and "none" elsewhere in the class. They match CSS display keywords, but the
            /// class keeps them apart because it is sorted by value.
            /// </summary>
            public const string inline = "inline";
            
            public const string inline_block = "inline-block";
            
            public const string inline_flex = "inline-flex";
            
            public const string inline_progression_dimension = "inline-progression-dimension";
            
            public const string inset = "inset";
            
            public const string inside = "inside";
            
            public const string integer_pixels = "integer-pixels";
            
            public const string interlaced = "interlaced";
            
            public const string intrusion_displace = "intrusion-displace";
            
            public const string italic = "italic";
            
            /// <summary>
            /// Three keys end in "-result-file-name": jar-, msreader- and palm-. Each prefix is its
            /// own key family.
            /// </summary>
            public const string jar_result_file_name = "jar-result-file-name";
            
            public const string javahelp = "javahelp";
            
            public const string join_lines = "join-lines";
            
            public const string jpeg = "jpeg";
            
            public const string jpg = "jpg";
            
            public const string justify = "justify";
            
            public const string keep_together = "keep-together";
            
            /// <summary>
            /// This value mixes a dot with hyphens, and both become underscores, so the identifier
            /// alone does not show that the value is "keep-together.within-column" and not
            /// "keep-together-within-column". The string value, not the identifier, has to be used
            /// when matching.
            /// </summary>
            public const string keep_together_within_column = "keep-together.within-column";
            
            public const string keep_with_next = "keep-with-next";
            
            public const string keep_with_previous = "keep-with-previous";
            
            public const string keywords = "keywords";
            
            /// <summary>
            /// "landmark-id-format-hashed-16" sorts ahead of "-hashed-8" because '1' precedes '8'
            /// in character order.
            /// </summary>
            public const string landmark_id_format = "landmark-id-format";
            
            public const string landmark_id_format_hashed_16 = "landmark-id-format-hashed-16";
            
            public const string landmark_id_format_hashed_8 = "landmark-id-format-hashed-8";
            
            public const string landmark_id_format_source_id = "landmark-id-format-source-id";
            
            /// <summary>
            /// "language" and "locale" are separate keys. The four locale- values end in de, en, fr
            /// and jp.
            /// </summary>
            public const string language = "language";
            
            public const string large = "large";
            
            public const string larger = "larger";
            
            /// <summary>
            /// The last- header/footer quartet matches the even-, first- and odd- quartets suffix
            /// for suffix.
            /// </summary>
            public const string last_footer_string = "last-footer-string";
            
            public const string last_footer_style = "last-footer-style";
            
            public const string last_header_string = "last-header-string";
            
            public const string last_header_style = "last-header-style";
            
            /// <summary>
            /// "last-line-end-indent" begins with "last-" but does not belong to the last-page
            /// family. A prefix scan for "last-" picks it up along with the footer, header and
            /// master-page keys.
            /// </summary>
            public const string last_line_end_indent = "last-line-end-indent";
            
            /// <summary>
            /// The last- family again holds the 156 master-page entries, running from this key
            /// through last-master-page-width.
            /// </summary>
            public const string last_master_page = "last-master-page";
            
            public const string last_master_page_body_background_attachment = "last-master-page-body-background-attachment";
            
            public const string last_master_page_body_background_color = "last-master-page-body-background-color";
            
            public const string last_master_page_body_background_image = "last-master-page-body-background-image";
            
            public const string last_master_page_body_background_position_horizontal = "last-master-page-body-background-position-horizontal";
            
            public const string last_master_page_body_background_position_vertical = "last-master-page-body-background-position-vertical";
            
            public const string last_master_page_body_background_repeat = "last-master-page-body-background-repeat";
            
            public const string last_master_page_body_clip_bottom = "last-master-page-body-clip-bottom";
            
            public const string last_master_page_body_clip_left = "last-master-page-body-clip-left";
            
            public const string last_master_page_body_clip_right = "last-master-page-body-clip-right";
            
            public const string last_master_page_body_clip_top = "last-master-page-body-clip-top";
            
            public const string last_master_page_body_column_count = "last-master-page-body-column-count";
            
            public const string last_master_page_body_column_gap = "last-master-page-body-column-gap";
            
            public const string last_master_page_body_display_align = "last-master-page-body-display-align";
            
            /// <summary>
            /// The body margin keys (bottom, left, right, top) sit in the body set. The page-level
            /// margin keys below use the prefix without "body-", so last-master-page-margin-top and
            /// last-master-page-body-margin-top are two different keys.
            /// </summary>
            public const string last_master_page_body_margin_bottom = "last-master-page-body-margin-bottom";
            
            public const string last_master_page_body_margin_left = "last-master-page-body-margin-left";
            
            public const string last_master_page_body_margin_right = "last-master-page-body-margin-right";
            
            public const string last_master_page_body_margin_top = "last-master-page-body-margin-top";
            
            public const string last_master_page_body_overflow = "last-master-page-body-overflow";
            
            public const string last_master_page_body_reference_orientation = "last-master-page-body-reference-orientation";
            
            public const string last_master_page_body_writing_mode = "last-master-page-body-writing-mode";
            
            public const string last_master_page_height = "last-master-page-height";
            
            public const string last_master_page_margin_bottom = "last-master-page-margin-bottom";
            
            public const string last_master_page_margin_left = "last-master-page-margin-left";
            
            public const string last_master_page_margin_right = "last-master-page-margin-right";
            
            public const string last_master_page_margin_top = "last-master-page-margin-top";
            
            public const string last_master_page_region_after = "last-master-page-region-after";
            
            public const string last_master_page_region_after_background_attachment = "last-master-page-region-after-background-attachment";
            
            public const string last_master_page_region_after_background_color = "last-master-page-region-after-background-color";
            
            public const string last_master_page_region_after_background_image = "last-master-page-region-after-background-image";
            
            public const string last_master_page_region_after_background_position_horizontal = "last-master-page-region-after-background-position-horizontal";
            
            public const string last_master_page_region_after_background_position_vertical = "last-master-page-region-after-background-position-vertical";
            
            public const string last_master_page_region_after_background_repeat = "last-master-page-region-after-background-repeat";
            
            public const string last_master_page_region_after_border_bottom_color = "last-master-page-region-after-border-bottom-color";
            
            public const string last_master_page_region_after_border_bottom_style = "last-master-page-region-after-border-bottom-style";
            
            public const string last_master_page_region_after_border_bottom_width = "last-master-page-region-after-border-bottom-width";
            
            public const string last_master_page_region_after_border_left_color = "last-master-page-region-after-border-left-color";
            
            public const string last_master_page_region_after_border_left_style = "last-master-page-region-after-border-left-style";
            
            public const string last_master_page_region_after_border_left_width = "last-master-page-region-after-border-left-width";
            
            public const string last_master_page_region_after_border_right_color = "last-master-page-region-after-border-right-color";
            
            public const string last_master_page_region_after_border_right_style = "last-master-page-region-after-border-right-style";
            
            public const string last_master_page_region_after_border_right_width = "last-master-page-region-after-border-right-width";
            
            public const string last_master_page_region_after_border_top_color = "last-master-page-region-after-border-top-color";
            
            public const string last_master_page_region_after_border_top_style = "last-master-page-region-after-border-top-style";
            
            public const string last_master_page_region_after_border_top_width = "last-master-page-region-after-border-top-width";
            
            public const string last_master_page_region_after_clip_bottom = "last-master-page-region-after-clip-bottom";
            
            public const string last_master_page_region_after_clip_left = "last-master-page-region-after-clip-left";
            
            public const string last_master_page_region_after_clip_right = "last-master-page-region-after-clip-right";
            
            public const string last_master_page_region_after_clip_top = "last-master-page-region-after-clip-top";
            
            public const string last_master_page_region_after_display_align = "last-master-page-region-after-display-align";
            
            public const string last_master_page_region_after_extent = "last-master-page-region-after-extent";
            
            public const string last_master_page_region_after_overflow = "last-master-page-region-after-overflow";
            
            public const string last_master_page_region_after_padding_bottom = "last-master-page-region-after-padding-bottom";
            
            public const string last_master_page_region_after_padding_left = "last-master-page-region-after-padding-left";
            
            public const string last_master_page_region_after_padding_right = "last-master-page-region-after-padding-right";
            
            public const string last_master_page_region_after_padding_top = "last-master-page-region-after-padding-top";
            
            public const string last_master_page_region_after_reference_orientation = "last-master-page-region-after-reference-orientation";
            
            public const string last_master_page_region_after_writing_mode = "last-master-page-region-after-writing-mode";
            
            public const string last_master_page_region_before = "last-master-page-region-before";
            
            public const string last_master_page_region_before_background_attachment = "last-master-page-region-before-background-attachment";
            
            public const string last_master_page_region_before_background_color = "last-master-page-region-before-background-color";
            
            public const string last_master_page_region_before_background_image = "last-master-page-region-before-background-image";
            
            public const string last_master_page_region_before_background_position_horizontal = "last-master-page-region-before-background-position-horizontal";
            
            public const string last_master_page_region_before_background_position_vertical = "last-master-page-region-before-background-position-vertical";
            
            public const string last_master_page_region_before_background_repeat = "last-master-page-region-before-background-repeat";
            
            public const string last_master_page_region_before_border_bottom_color = "last-master-page-region-before-border-bottom-color";
            
            public const string last_master_page_region_before_border_bottom_style = "last-master-page-region-before-border-bottom-style";
            
            public const string last_master_page_region_before_border_bottom_width = "last-master-page-region-before-border-bottom-width";
            
            public const string last_master_page_region_before_border_left_color = "last-master-page-region-before-border-left-color";
            
            public const string last_master_page_region_before_border_left_style = "last-master-page-region-before-border-left-style";
            
            public const string last_master_page_region_before_border_left_width = "last-master-page-region-before-border-left-width";
            
            public const string last_master_page_region_before_border_right_color = "last-master-page-region-before-border-right-color";
            
            public const string last_master_page_region_before_border_right_style = "last-master-page-region-before-border-right-style";
            
            public const string last_master_page_region_before_border_right_width = "last-master-page-region-before-border-right-width";
            
            public const string last_master_page_region_before_border_top_color = "last-master-page-region-before-border-top-color";
            
            public const string last_master_page_region_before_border_top_style = "last-master-page-region-before-border-top-style";
            
            public const string last_master_page_region_before_border_top_width = "last-master-page-region-before-border-top-width";
            
            public const string last_master_page_region_before_clip_bottom = "last-master-page-region-before-clip-bottom";
            
            public const string last_master_page_region_before_clip_left = "last-master-page-region-before-clip-left";
            
            public const string last_master_page_region_before_clip_right = "last-master-page-region-before-clip-right";
            
            public const string last_master_page_region_before_clip_top = "last-master-page-region-before-clip-top";
            
            public const string last_master_page_region_before_display_align = "last-master-page-region-before-display-align";
            
            public const string last_master_page_region_before_extent = "last-master-page-region-before-extent";
            
            public const string last_master_page_region_before_overflow = "last-master-page-region-before-overflow";
            
            public const string last_master_page_region_before_padding_bottom = "last-master-page-region-before-padding-bottom";
            
            public const string last_master_page_region_before_padding_left = "last-master-page-region-before-padding-left";
            
            public const string last_master_page_region_before_padding_right = "last-master-page-region-before-padding-right";
            
            public const string last_master_page_region_before_padding_top = "last-master-page-region-before-padding-top";
            
            public const string last_master_page_region_before_reference_orientation = "last-master-page-region-before-reference-orientation";
            
            public const string last_master_page_region_before_writing_mode = "last-master-page-region-before-writing-mode";
            
            public const string last_master_page_region_body = "last-master-page-region-body";
            
            public const string last_master_page_region_end = "last-master-page-region-end";
            
            public const string last_master_page_region_end_background_attachment = "last-master-page-region-end-background-attachment";
            
            public const string last_master_page_region_end_background_color = "last-master-page-region-end-background-color";
            
            public const string last_master_page_region_end_background_image = "last-master-page-region-end-background-image";
            
            public const string last_master_page_region_end_background_position_horizontal = "last-master-page-region-end-background-position-horizontal";
            
            public const string last_master_page_region_end_background_position_vertical = "last-master-page-region-end-background-position-vertical";
            
            public const string last_master_page_region_end_background_repeat = "last-master-page-region-end-background-repeat";
            
            public const string last_master_page_region_end_border_bottom_color = "last-master-page-region-end-border-bottom-color";
            
            public const string last_master_page_region_end_border_bottom_style = "last-master-page-region-end-border-bottom-style";
            
            public const string last_master_page_region_end_border_bottom_width = "last-master-page-region-end-border-bottom-width";
            
            public const string last_master_page_region_end_border_left_color = "last-master-page-region-end-border-left-color";
            
            public const string last_master_page_region_end_border_left_style = "last-master-page-region-end-border-left-style";
            
            public const string last_master_page_region_end_border_left_width = "last-master-page-region-end-border-left-width";
            
            public const string last_master_page_region_end_border_right_color = "last-master-page-region-end-border-right-color";
            
            public const string last_master_page_region_end_border_right_style = "last-master-page-region-end-border-right-style";
            
            public const string last_master_page_region_end_border_right_width = "last-master-page-region-end-border-right-width";
            
            public const string last_master_page_region_end_border_top_color = "last-master-page-region-end-border-top-color";
            
            public const string last_master_page_region_end_border_top_style = "last-master-page-region-end-border-top-style";
            
            public const string last_master_page_region_end_border_top_width = "last-master-page-region-end-border-top-width";
            
            public const string last_master_page_region_end_clip_bottom = "last-master-page-region-end-clip-bottom";
            
            public const string last_master_page_region_end_clip_left = "last-master-page-region-end-clip-left";
            
            public const string last_master_page_region_end_clip_right = "last-master-page-region-end-clip-right";
            
            public const string last_master_page_region_end_clip_top = "last-master-page-region-end-clip-top";
            
            public const string last_master_page_region_end_display_align = "last-master-page-region-end-display-align";
            
            public const string last_master_page_region_end_extent = "last-master-page-region-end-extent";
            
            public const string last_master_page_region_end_overflow = "last-master-page-region-end-overflow";
            
            public const string last_master_page_region_end_padding_bottom = "last-master-page-region-end-padding-bottom";
            
            public const string last_master_page_region_end_padding_left = "last-master-page-region-end-padding-left";
            
            public const string last_master_page_region_end_padding_right = "last-master-page-region-end-padding-right";
            
            public const string last_master_page_region_end_padding_top = "last-master-page-region-end-padding-top";
            
            public const string last_master_page_region_end_reference_orientation = "last-master-page-region-end-reference-orientation";
            
            public const string last_master_page_region_end_writing_mode = "last-master-page-region-end-writing-mode";
            
            public const string last_master_page_region_start = "last-master-page-region-start";
            
            public const string last_master_page_region_start_background_attachment = "last-master-page-region-start-background-attachment";
            
            public const string last_master_page_region_start_background_color = "last-master-page-region-start-background-color";
            
            public const string last_master_page_region_start_background_image = "last-master-page-region-start-background-image";
            
            public const string last_master_page_region_start_background_position_horizontal = "last-master-page-region-start-background-position-horizontal";
            
            public const string last_master_page_region_start_background_position_vertical = "last-master-page-region-start-background-position-vertical";
            
            public const string last_master_page_region_start_background_repeat = "last-master-page-region-start-background-repeat";
            
            public const string last_master_page_region_start_border_bottom_color = "last-master-page-region-start-border-bottom-color";
            
            public const string last_master_page_region_start_border_bottom_style = "last-master-page-region-start-border-bottom-style";
            
            public const string last_master_page_region_start_border_bottom_width = "last-master-page-region-start-border-bottom-width";
            
            public const string last_master_page_region_start_border_left_color = "last-master-page-region-start-border-left-color";
            
            public const string last_master_page_region_start_border_left_style = "last-master-page-region-start-border-left-style";
            
            public const string last_master_page_region_start_border_left_width = "last-master-page-region-start-border-left-width";
            
            public const string last_master_page_region_start_border_right_color = "last-master-page-region-start-border-right-color";
            
            public const string last_master_page_region_start_border_right_style = "last-master-page-region-start-border-right-style";
            
            public const string last_master_page_region_start_border_right_width = "last-master-page-region-start-border-right-width";
            
            public const string last_master_page_region_start_border_top_color = "last-master-page-region-start-border-top-color";
            
            public const string last_master_page_region_start_border_top_style = "last-master-page-region-start-border-top-style";
            
            public const string last_master_page_region_start_border_top_width = "last-master-page-region-start-border-top-width";
            
            public const string last_master_page_region_start_clip_bottom = "last-master-page-region-start-clip-bottom";
            
            public const string last_master_page_region_start_clip_left = "last-master-page-region-start-clip-left";
            
            public const string last_master_page_region_start_clip_right = "last-master-page-region-start-clip-right";
            
            public const string last_master_page_region_start_clip_top = "last-master-page-region-start-clip-top";
            
            public const string last_master_page_region_start_display_align = "last-master-page-region-start-display-align";
            
            public const string last_master_page_region_start_extent = "last-master-page-region-start-extent";
            
            public const string last_master_page_region_start_overflow = "last-master-page-region-start-overflow";
            
            public const string last_master_page_region_start_padding_bottom = "last-master-page-region-start-padding-bottom";
            
            public const string last_master_page_region_start_padding_left = "last-master-page-region-start-padding-left";
            
            public const string last_master_page_region_start_padding_right = "last-master-page-region-start-padding-right";
            
            public const string last_master_page_region_start_padding_top = "last-master-page-region-start-padding-top";
            
            public const string last_master_page_region_start_reference_orientation = "last-master-page-region-start-reference-orientation";
            
            public const string last_master_page_region_start_writing_mode = "last-master-page-region-start-writing-mode";
            
            public const string last_master_page_width = "last-master-page-width";
            
            /// <summary>
            /// "last-page" is the shortest last- key. It differs from the "last-master-page" root
            /// by the "master-" segment only.
            /// </summary>
            public const string last_page = "last-page";

            public const string layout = "layout";

            /// <summary>
            /// The seven leader- keys include alignment, length with its minimum and maximum parts,
            /// pattern and pattern-width. leader-length is a leading substring of the length
            /// variants.
            /// </summary>
            public const string leader_alignment = "leader-alignment";
            
            public const string leader_length = "leader-length";
            
            public const string leader_length_maximum = "leader-length-maximum";
            
            public const string leader_length_minimum = "leader-length-minimum";
            
            public const string leader_length_opotimum = "leader-length-opotimum";
            
            public const string leader_length_optimum = "leader-length-optimum";
            
            public const string leader_pattern = "leader-pattern";
            
            public const string leader_pattern_width = "leader-pattern-width";
            
            /// <summary>
            /// "left", "left-side" and "leftwards" are three keys. "left" is a leading substring of
            /// both others, which matters for any prefix match.
            /// </summary>
            public const string left = "left";
            
            public const string left_side = "left-side";
            
            public const string leftwards = "leftwards";
            
            public const string letter_spacing = "letter-spacing";
            
            public const string level = "level";
            
            public const string lighter = "lighter";

            public const string lime = "lime";
            
            public const string line = "line";
            
            public const string line_height = "line-height";
            
            public const string line_stacking_strategy = "line-stacking-strategy";
            
            /// <summary>
            /// "linefeed-treatment" pairs with XSL-FO keyword values present here: ignore,
            /// preserve, treat-as-space, treat-as-zero-width-space. treat-as-word-space also sits
            /// among the treat-as- keys.
            /// </summary>
            public const string linefeed_treatment = "linefeed-treatment";
            
            public const string link_title = "link-title";
            
            public const string links = "links";
            
            public const string list_item = "list-item";
            
            /// <summary>
            /// The six list-type- keys end in bullet, decimal and three alpha/roman pairs. lower-
            /// forms sort before upper-.
            /// </summary>
            public const string list_type_bullet = "list-type-bullet";
            
            public const string list_type_decimal = "list-type-decimal";
            
            public const string list_type_lower_alpha = "list-type-lower-alpha";
            
            public const string list_type_lower_roman = "list-type-lower-roman";
            
            public const string list_type_upper_alpha = "list-type-upper-alpha";
            
            public const string list_type_upper_roman = "list-type-upper-roman";
            
            /// <summary>
            /// local-javahelp-location, local-jdk-location and local-oraclehelp-location share the
            /// "local-" prefix and the "-location" suffix.
            /// </summary>
            public const string local_javahelp_location = "local-javahelp-location";
            
            public const string local_jdk_location = "local-jdk-location";
            
            public const string local_oraclehelp_location = "local-oraclehelp-location";
            
            public const string locale = "locale";
            
            public const string locale_de = "locale-de";
            
            public const string locale_en = "locale-en";
            
            public const string locale_fr = "locale-fr";
            
            public const string locale_jp = "locale-jp";
            
            /// <summary>
            /// "silent", "x-soft", "soft", "medium", "loud" and "x-loud" match the CSS aural volume
            /// keywords, spread by first letter, with the x- forms near the end of the class.
            /// </summary>
            public const string loud = "loud";
            
            public const string low = "low";
            
            public const string lowecase = "lowecase";
            
            public const string lower = "lower";
            
            public const string lr = "lr";
            
            /// <summary>
            /// The four alternating and inverting values pair lr with rl and end in bt or tb.
            /// alternating sorts before inverting, so the two kinds stay grouped.
            /// </summary>
            public const string lr_alternating_rl_bt = "lr-alternating-rl-bt";
            
            public const string lr_alternating_rl_tb = "lr-alternating-rl-tb";
            
            public const string lr_bt = "lr-bt";
            
            public const string lr_inverting_rl_bt = "lr-inverting-rl-bt";
            
            public const string lr_inverting_rl_tb = "lr-inverting-rl-tb";
            
            public const string lr_tb = "lr-tb";
            
            /// <summary>
            /// "ltr" and "rtl" are three-letter values with no hyphen. They differ from the
            /// hyphenated direction pairs such as "lr-tb".
            /// </summary>
            public const string ltr = "ltr";
            
            public const string margin = "margin";
            
            public const string margin_bottom = "margin-bottom";
            
            public const string margin_left = "margin-left";
            
            public const string margin_right = "margin-right";
            
            public const string margin_top = "margin-top";
            
            /// <summary>
            /// In "markdown++-anchor" the two plus signs and the hyphen each become an underscore,
            /// which gives three underscores in markdown___anchor. A value with one plus sign would
            /// map to two underscores and so produce a different identifier.
            /// </summary>
            public const string markdown = "markdown";
            
            public const string markdown___anchor = "markdown++-anchor";
            
            public const string markdown___markers = "markdown++-markers";
            
            public const string markdown___style_name = "markdown++-style-name";
            
            public const string marker_type = "marker-type";
            
            public const string maroon = "maroon";
            
            public const string mathematical = "mathematical";
            
            /// <summary>
            /// "max-height" and "max-width" are separate from "xsl-max-height" and "xsl-max-width".
            /// Only the xsl- family has min- forms, so "min-height" without the prefix is not a key
            /// here.
            /// </summary>
            public const string max_height = "max-height";
            
            public const string max_width = "max-width";
            
            public const string medium = "medium";
            
            public const string menu_generate = "menu-generate";
            
            public const string menu_initial_state = "menu-initial-state";
            
            public const string merge_title = "merge-title";
            
            /// <summary>
            /// Another value with a space and capitals: the identifier Microsoft_Word stands for
            /// "Microsoft Word", and only that exact casing and spacing matches.
            /// </summary>
            public const string Microsoft_Word = "Microsoft Word";
            
            public const string middle = "middle";
            
            /// <summary>
            /// The three minitoc- keys end in container-style, style and sublevels. minitoc-style
            /// sorts after container-style because "c" precedes "s".
            /// </summary>
            public const string minitoc_container_style = "minitoc-container-style";
            
            public const string minitoc_style = "minitoc-style";
            
            public const string minitoc_sublevels = "minitoc-sublevels";

            public const string miscellaneous = "miscellaneous";

            public const string move = "move";
            
            /// <summary>
            /// The three msreader- keys parallel three of the palm- keys (author-name,
            /// document-title, result-file-name) with a different prefix.
            /// </summary>
            public const string msreader = "msreader";
            
            public const string msreader_author_name = "msreader-author-name";
            
            public const string msreader_document_title = "msreader-document-title";
            
            public const string msreader_result_file_name = "msreader-result-file-name";
            
            public const string n_resize = "n-resize";
            
            public const string narrower = "narrower";

            public const string navigation = "navigation";

            public const string navigation_bottom_alignment = "navigation-bottom-alignment";

            public const string navigation_bottom_generate = "navigation-bottom-generate";

            public const string navigation_top_alignment = "navigation-top-alignment";

            public const string navigation_top_generate = "navigation-top-generate";

            public const string navy = "navy";
            
            public const string ne_resize = "ne-resize";
            
            /// <summary>
            /// The no- keys (no-change, no-force, no-limit, no-repeat, no-space, no-wrap) all start
            /// with "no-". "non-uniform", "none", "normal" and "nowrap" come after them because the
            /// hyphen sorts first.
            /// </summary>
            public const string no_change = "no-change";
            
            public const string no_force = "no-force";
            
            public const string no_limit = "no-limit";
            
            public const string no_repeat = "no-repeat";
            
            public const string no_space = "no-space";
            
            public const string no_wrap = "no-wrap";
            
            public const string non_uniform = "non-uniform";
            
            public const string none = "none";
            
            public const string normal = "normal";
            
            public const string not_found_page_enabled = "not-found-page-enabled";
            
            public const string not_found_page_style = "not-found-page-style";
            
            /// <summary>
            /// Both "nowrap" and "no-wrap" are keys, differing by a single hyphen. "nowrap" matches
            /// the CSS white-space keyword, and each must be spelled exactly.
            /// </summary>
            public const string nowrap = "nowrap";
            
            public const string number = "number";
            
            public const string nw_resize = "nw-resize";
            
            public const string oblique = "oblique";
            
            public const string odd = "odd";
            
            public const string odd_footer_string = "odd-footer-string";
            
            public const string odd_footer_style = "odd-footer-style";
            
            public const string odd_header_string = "odd-header-string";
            
            public const string odd_header_style = "odd-header-style";
            
            /// <summary>
            /// The odd- family completes the four master-page families with the same 156 entries.
            /// "odd" has three letters against four for "even", "last" and "first" has five, so
            /// prefix lengths differ when stripping the leading word.
            /// </summary>
            public const string odd_master_page = "odd-master-page";
            
            public const string odd_master_page_body_background_attachment = "odd-master-page-body-background-attachment";
            
            public const string odd_master_page_body_background_color = "odd-master-page-body-background-color";
            
            public const string odd_master_page_body_background_image = "odd-master-page-body-background-image";
            
            public const string odd_master_page_body_background_position_horizontal = "odd-master-page-body-background-position-horizontal";
            
            public const string odd_master_page_body_background_position_vertical = "odd-master-page-body-background-position-vertical";
            
            public const string odd_master_page_body_background_repeat = "odd-master-page-body-background-repeat";
            
            public const string odd_master_page_body_clip_bottom = "odd-master-page-body-clip-bottom";
            
            public const string odd_master_page_body_clip_left = "odd-master-page-body-clip-left";
            
            public const string odd_master_page_body_clip_right = "odd-master-page-body-clip-right";
            
            public const string odd_master_page_body_clip_top = "odd-master-page-body-clip-top";
            
            public const string odd_master_page_body_column_count = "odd-master-page-body-column-count";
            
            public const string odd_master_page_body_column_gap = "odd-master-page-body-column-gap";
            
            public const string odd_master_page_body_display_align = "odd-master-page-body-display-align";
            
            public const string odd_master_page_body_margin_bottom = "odd-master-page-body-margin-bottom";
            
            public const string odd_master_page_body_margin_left = "odd-master-page-body-margin-left";
            
            public const string odd_master_page_body_margin_right = "odd-master-page-body-margin-right";
            
            public const string odd_master_page_body_margin_top = "odd-master-page-body-margin-top";
            
            public const string odd_master_page_body_overflow = "odd-master-page-body-overflow";
            
            public const string odd_master_page_body_reference_orientation = "odd-master-page-body-reference-orientation";
            
            public const string odd_master_page_body_writing_mode = "odd-master-page-body-writing-mode";
            
            public const string odd_master_page_height = "odd-master-page-height";
            
            public const string odd_master_page_margin_bottom = "odd-master-page-margin-bottom";
            
            public const string odd_master_page_margin_left = "odd-master-page-margin-left";
            
            public const string odd_master_page_margin_right = "odd-master-page-margin-right";
            
            public const string odd_master_page_margin_top = "odd-master-page-margin-top";
            
            /// <summary>
            /// Regions appear in the order after, before, end, start because they are sorted
            /// alphabetically. That is not the top-to-bottom page layout order, so code must not
            /// infer position from where a key sits.
            /// </summary>
            public const string odd_master_page_region_after = "odd-master-page-region-after";
            
            public const string odd_master_page_region_after_background_attachment = "odd-master-page-region-after-background-attachment";
            
            public const string odd_master_page_region_after_background_color = "odd-master-page-region-after-background-color";
            
            public const string odd_master_page_region_after_background_image = "odd-master-page-region-after-background-image";
            
            public const string odd_master_page_region_after_background_position_horizontal = "odd-master-page-region-after-background-position-horizontal";
            
            public const string odd_master_page_region_after_background_position_vertical = "odd-master-page-region-after-background-position-vertical";
            
            public const string odd_master_page_region_after_background_repeat = "odd-master-page-region-after-background-repeat";
            
            public const string odd_master_page_region_after_border_bottom_color = "odd-master-page-region-after-border-bottom-color";
            
            public const string odd_master_page_region_after_border_bottom_style = "odd-master-page-region-after-border-bottom-style";
            
            public const string odd_master_page_region_after_border_bottom_width = "odd-master-page-region-after-border-bottom-width";
            
            public const string odd_master_page_region_after_border_left_color = "odd-master-page-region-after-border-left-color";
            
            public const string odd_master_page_region_after_border_left_style = "odd-master-page-region-after-border-left-style";
            
            public const string odd_master_page_region_after_border_left_width = "odd-master-page-region-after-border-left-width";
            
            public const string odd_master_page_region_after_border_right_color = "odd-master-page-region-after-border-right-color";
            
            public const string odd_master_page_region_after_border_right_style = "odd-master-page-region-after-border-right-style";
            
            public const string odd_master_page_region_after_border_right_width = "odd-master-page-region-after-border-right-width";
            
            public const string odd_master_page_region_after_border_top_color = "odd-master-page-region-after-border-top-color";
            
            public const string odd_master_page_region_after_border_top_style = "odd-master-page-region-after-border-top-style";
            
            public const string odd_master_page_region_after_border_top_width = "odd-master-page-region-after-border-top-width";
            
            public const string odd_master_page_region_after_clip_bottom = "odd-master-page-region-after-clip-bottom";
            
            public const string odd_master_page_region_after_clip_left = "odd-master-page-region-after-clip-left";
            
            public const string odd_master_page_region_after_clip_right = "odd-master-page-region-after-clip-right";
            
            public const string odd_master_page_region_after_clip_top = "odd-master-page-region-after-clip-top";
            
            public const string odd_master_page_region_after_display_align = "odd-master-page-region-after-display-align";
            
            public const string odd_master_page_region_after_extent = "odd-master-page-region-after-extent";
            
            public const string odd_master_page_region_after_overflow = "odd-master-page-region-after-overflow";
            
            public const string odd_master_page_region_after_padding_bottom = "odd-master-page-region-after-padding-bottom";
            
            public const string odd_master_page_region_after_padding_left = "odd-master-page-region-after-padding-left";
            
            public const string odd_master_page_region_after_padding_right = "odd-master-page-region-after-padding-right";
            
            public const string odd_master_page_region_after_padding_top = "odd-master-page-region-after-padding-top";
            
            public const string odd_master_page_region_after_reference_orientation = "odd-master-page-region-after-reference-orientation";
            
            public const string odd_master_page_region_after_writing_mode = "odd-master-page-region-after-writing-mode";
            
            public const string odd_master_page_region_before = "odd-master-page-region-before";
            
            public const string odd_master_page_region_before_background_attachment = "odd-master-page-region-before-background-attachment";
            
            public const string odd_master_page_region_before_background_color = "odd-master-page-region-before-background-color";
            
            public const string odd_master_page_region_before_background_image = "odd-master-page-region-before-background-image";
            
            public const string odd_master_page_region_before_background_position_horizontal = "odd-master-page-region-before-background-position-horizontal";
            
            public const string odd_master_page_region_before_background_position_vertical = "odd-master-page-region-before-background-position-vertical";
            
            public const string odd_master_page_region_before_background_repeat = "odd-master-page-region-before-background-repeat";
            
            public const string odd_master_page_region_before_border_bottom_color = "odd-master-page-region-before-border-bottom-color";
            
            public const string odd_master_page_region_before_border_bottom_style = "odd-master-page-region-before-border-bottom-style";
            
            public const string odd_master_page_region_before_border_bottom_width = "odd-master-page-region-before-border-bottom-width";
            
            public const string odd_master_page_region_before_border_left_color = "odd-master-page-region-before-border-left-color";
            
            public const string odd_master_page_region_before_border_left_style = "odd-master-page-region-before-border-left-style";
            
            public const string odd_master_page_region_before_border_left_width = "odd-master-page-region-before-border-left-width";
            
            public const string odd_master_page_region_before_border_right_color = "odd-master-page-region-before-border-right-color";
            
            public const string odd_master_page_region_before_border_right_style = "odd-master-page-region-before-border-right-style";
            
            public const string odd_master_page_region_before_border_right_width = "odd-master-page-region-before-border-right-width";
            
            public const string odd_master_page_region_before_border_top_color = "odd-master-page-region-before-border-top-color";
            
            public const string odd_master_page_region_before_border_top_style = "odd-master-page-region-before-border-top-style";
            
            public const string odd_master_page_region_before_border_top_width = "odd-master-page-region-before-border-top-width";
            
            public const string odd_master_page_region_before_clip_bottom = "odd-master-page-region-before-clip-bottom";
            
            public const string odd_master_page_region_before_clip_left = "odd-master-page-region-before-clip-left";
            
            public const string odd_master_page_region_before_clip_right = "odd-master-page-region-before-clip-right";
            
            public const string odd_master_page_region_before_clip_top = "odd-master-page-region-before-clip-top";
            
            public const string odd_master_page_region_before_display_align = "odd-master-page-region-before-display-align";
            
            public const string odd_master_page_region_before_extent = "odd-master-page-region-before-extent";
            
            public const string odd_master_page_region_before_overflow = "odd-master-page-region-before-overflow";
            
            public const string odd_master_page_region_before_padding_bottom = "odd-master-page-region-before-padding-bottom";
            
            public const string odd_master_page_region_before_padding_left = "odd-master-page-region-before-padding-left";
            
            public const string odd_master_page_region_before_padding_right = "odd-master-page-region-before-padding-right";
            
            public const string odd_master_page_region_before_padding_top = "odd-master-page-region-before-padding-top";
            
            public const string odd_master_page_region_before_reference_orientation = "odd-master-page-region-before-reference-orientation";
            
            public const string odd_master_page_region_before_writing_mode = "odd-master-page-region-before-writing-mode";
            
            /// <summary>
            /// The odd body region key has, as in the other families, no settings under its own
            /// name.
            /// </summary>
            public const string odd_master_page_region_body = "odd-master-page-region-body";
            
            public const string odd_master_page_region_end = "odd-master-page-region-end";
            
            public const string odd_master_page_region_end_background_attachment = "odd-master-page-region-end-background-attachment";
            
            public const string odd_master_page_region_end_background_color = "odd-master-page-region-end-background-color";
            
            public const string odd_master_page_region_end_background_image = "odd-master-page-region-end-background-image";
            
            public const string odd_master_page_region_end_background_position_horizontal = "odd-master-page-region-end-background-position-horizontal";
            
            public const string odd_master_page_region_end_background_position_vertical = "odd-master-page-region-end-background-position-vertical";
            
            public const string odd_master_page_region_end_background_repeat = "odd-master-page-region-end-background-repeat";
            
            public const string odd_master_page_region_end_border_bottom_color = "odd-master-page-region-end-border-bottom-color";
            
            public const string odd_master_page_region_end_border_bottom_style = "odd-master-page-region-end-border-bottom-style";
            
            public const string odd_master_page_region_end_border_bottom_width = "odd-master-page-region-end-border-bottom-width";
            
            public const string odd_master_page_region_end_border_left_color = "odd-master-page-region-end-border-left-color";
            
            public const string odd_master_page_region_end_border_left_style = "odd-master-page-region-end-border-left-style";
            
            public const string odd_master_page_region_end_border_left_width = "odd-master-page-region-end-border-left-width";
            
            public const string odd_master_page_region_end_border_right_color = "odd-master-page-region-end-border-right-color";
            
            public const string odd_master_page_region_end_border_right_style = "odd-master-page-region-end-border-right-style";
            
            public const string odd_master_page_region_end_border_right_width = "odd-master-page-region-end-border-right-width";
            
            public const string odd_master_page_region_end_border_top_color = "odd-master-page-region-end-border-top-color";
            
            public const string odd_master_page_region_end_border_top_style = "odd-master-page-region-end-border-top-style";
            
            public const string odd_master_page_region_end_border_top_width = "odd-master-page-region-end-border-top-width";
            
            public const string odd_master_page_region_end_clip_bottom = "odd-master-page-region-end-clip-bottom";
            
            public const string odd_master_page_region_end_clip_left = "odd-master-page-region-end-clip-left";
            
            public const string odd_master_page_region_end_clip_right = "odd-master-page-region-end-clip-right";
            
            public const string odd_master_page_region_end_clip_top = "odd-master-page-region-end-clip-top";
            
            public const string odd_master_page_region_end_display_align = "odd-master-page-region-end-display-align";
            
            public const string odd_master_page_region_end_extent = "odd-master-page-region-end-extent";
            
            public const string odd_master_page_region_end_overflow = "odd-master-page-region-end-overflow";
            
            public const string odd_master_page_region_end_padding_bottom = "odd-master-page-region-end-padding-bottom";
            
            public const string odd_master_page_region_end_padding_left = "odd-master-page-region-end-padding-left";
            
            public const string odd_master_page_region_end_padding_right = "odd-master-page-region-end-padding-right";
            
            public const string odd_master_page_region_end_padding_top = "odd-master-page-region-end-padding-top";
            
            public const string odd_master_page_region_end_reference_orientation = "odd-master-page-region-end-reference-orientation";
            
            public const string odd_master_page_region_end_writing_mode = "odd-master-page-region-end-writing-mode";
            
            public const string odd_master_page_region_start = "odd-master-page-region-start";
            
            public const string odd_master_page_region_start_background_attachment = "odd-master-page-region-start-background-attachment";
            
            public const string odd_master_page_region_start_background_color = "odd-master-page-region-start-background-color";
            
            public const string odd_master_page_region_start_background_image = "odd-master-page-region-start-background-image";
            
            public const string odd_master_page_region_start_background_position_horizontal = "odd-master-page-region-start-background-position-horizontal";
            
            public const string odd_master_page_region_start_background_position_vertical = "odd-master-page-region-start-background-position-vertical";
            
            public const string odd_master_page_region_start_background_repeat = "odd-master-page-region-start-background-repeat";
            
            public const string odd_master_page_region_start_border_bottom_color = "odd-master-page-region-start-border-bottom-color";
            
            public const string odd_master_page_region_start_border_bottom_style = "odd-master-page-region-start-border-bottom-style";
            
            public const string odd_master_page_region_start_border_bottom_width = "odd-master-page-region-start-border-bottom-width";
            
            public const string odd_master_page_region_start_border_left_color = "odd-master-page-region-start-border-left-color";
            
            public const string odd_master_page_region_start_border_left_style = "odd-master-page-region-start-border-left-style";
            
            public const string odd_master_page_region_start_border_left_width = "odd-master-page-region-start-border-left-width";
            
            public const string odd_master_page_region_start_border_right_color = "odd-master-page-region-start-border-right-color";
            
            public const string odd_master_page_region_start_border_right_style = "odd-master-page-region-start-border-right-style";
            
            public const string odd_master_page_region_start_border_right_width = "odd-master-page-region-start-border-right-width";
            
            public const string odd_master_page_region_start_border_top_color = "odd-master-page-region-start-border-top-color";
            
            public const string odd_master_page_region_start_border_top_style = "odd-master-page-region-start-border-top-style";
            
            public const string odd_master_page_region_start_border_top_width = "odd-master-page-region-start-border-top-width";
            
            public const string odd_master_page_region_start_clip_bottom = "odd-master-page-region-start-clip-bottom";
            
            public const string odd_master_page_region_start_clip_left = "odd-master-page-region-start-clip-left";
            
            public const string odd_master_page_region_start_clip_right = "odd-master-page-region-start-clip-right";
            
            public const string odd_master_page_region_start_clip_top = "odd-master-page-region-start-clip-top";
            
            public const string odd_master_page_region_start_display_align = "odd-master-page-region-start-display-align";
            
            public const string odd_master_page_region_start_extent = "odd-master-page-region-start-extent";
            
            public const string odd_master_page_region_start_overflow = "odd-master-page-region-start-overflow";
            
            public const string odd_master_page_region_start_padding_bottom = "odd-master-page-region-start-padding-bottom";
            
            public const string odd_master_page_region_start_padding_left = "odd-master-page-region-start-padding-left";
            
            public const string odd_master_page_region_start_padding_right = "odd-master-page-region-start-padding-right";
            
            public const string odd_master_page_region_start_padding_top = "odd-master-page-region-start-padding-top";
            
            public const string odd_master_page_region_start_reference_orientation = "odd-master-page-region-start-reference-orientation";
            
            public const string odd_master_page_region_start_writing_mode = "odd-master-page-region-start-writing-mode";
            
            public const string odd_master_page_width = "odd-master-page-width";
            
            /// <summary>
            /// "odd-page" is the fourth of the page-position keys, next to even-page, first-page
            /// and last-page.
            /// </summary>
            public const string odd_page = "odd-page";
            
            public const string olive = "olive";
            
            public const string once = "once";
            
            public const string open = "open";
            
            public const string oraclehelp = "oraclehelp";
            
            /// <summary>
            /// "ordered-list" and "unordered-list" share the "-list" suffix but sort under o and u.
            /// </summary>
            public const string ordered_list = "ordered-list";
            
            /// <summary>
            /// "orphans" and "widows" match the CSS pagination properties of the same names and sit
            /// far apart alphabetically.
            /// </summary>
            public const string orphans = "orphans";
            
            public const string outset = "outset";
            
            public const string outside = "outside";
            
            public const string overflow = "overflow";
            
            /// <summary>
            /// "padding" is a leading substring of the four padding- side keys, which run bottom,
            /// left, right, top.
            /// </summary>
            public const string padding = "padding";
            
            public const string padding_bottom = "padding-bottom";
            
            public const string padding_left = "padding-left";
            
            public const string padding_right = "padding-right";
            
            public const string padding_top = "padding-top";
            
            public const string page = "page";
            
            /// <summary>
            /// The page-break- keys cover after, before and inside. Only the page- form has inside.
            /// </summary>
            public const string page_break_after = "page-break-after";
            
            public const string page_break_before = "page-break-before";
            
            public const string page_break_inside = "page-break-inside";
            
            public const string page_dropdown_toggle = "page-dropdown-toggle";
            
            public const string page_helpful_buttons = "page-helpful-buttons";
            
            public const string page_publish_date = "page-publish-date";
            
            public const string page_related_topic_dropdown_start_behavior = "page-related-topic-dropdown-start-behavior";
            
            public const string page_related_topic_icon_position = "page-related-topic-icon-position";
            
            public const string page_related_topic_use_dropdown = "page-related-topic-use-dropdown";
            
            /// <summary>
            /// The page-rule suffix appears under three prefixes: plain page-rule, popup-page-rule
            /// and thumbnail-page-rule.
            /// </summary>
            public const string page_rule = "page-rule";
            
            /// <summary>
            /// page-sequence-format and page-sequence-letter-value share the page-sequence- prefix.
            /// "start-new-page-sequence" puts the same words at the end instead.
            /// </summary>
            public const string page_sequence_format = "page-sequence-format";
            
            public const string page_sequence_letter_value = "page-sequence-letter-value";
            
            public const string page_template = "page-template";
            
            public const string page_title = "page-title";

            public const string pagination = "pagination";

            /// <summary>
            /// Eleven palm- keys follow the bare "palm". Five of them use palm-company- with the
            /// same suffixes as the company- family.
            /// </summary>
            public const string palm = "palm";
            
            public const string palm_author_name = "palm-author-name";
            
            public const string palm_company_email = "palm-company-email";
            
            public const string palm_company_fax = "palm-company-fax";
            
            public const string palm_company_link = "palm-company-link";
            
            public const string palm_company_name = "palm-company-name";
            
            public const string palm_company_phone = "palm-company-phone";
            
            public const string palm_copyright_date = "palm-copyright-date";
            
            public const string palm_document_title = "palm-document-title";
            
            public const string palm_dropbook_location = "palm-dropbook-location";
            
            public const string palm_edition = "palm-edition";
            
            public const string palm_result_file_name = "palm-result-file-name";
            
            public const string pascalcase = "pascalcase";
            
            public const string pass_through = "pass-through";
            
            public const string pause_after = "pause-after";
            
            public const string pause_before = "pause-before";
            
            /// <summary>
            /// "pdf" is a leading substring of more than twenty pdf- keys, so any prefix match on
            /// "pdf" gathers all of them, and "pdf-target" is in turn a leading substring of
            /// "pdf-target-dependency".
            /// </summary>
            public const string pdf = "pdf";
            
            /// <summary>
            /// The acrobat-distiller pair (extensions, job-settings) is mirrored by the save-as-pdf
            /// pair, and "pdf-job-settings" stands on its own between them.
            /// </summary>
            public const string pdf_acrobat_distiller_extensions = "pdf-acrobat-distiller-extensions";
            
            public const string pdf_acrobat_distiller_job_settings = "pdf-acrobat-distiller-job-settings";

            public const string pdf_force_download = "pdf-force-download";

            public const string pdf_job_settings = "pdf-job-settings";

            /// <summary>
            /// The two pdf-link-viewer- keys end in acrobat and web-browser.
            /// "pdf-links-between-files" sorts after them because the hyphen precedes "s".
            /// </summary>
            public const string pdf_link_viewer_acrobat = "pdf-link-viewer-acrobat";

            public const string pdf_link_viewer_web_browser = "pdf-link-viewer-web-browser";

            public const string pdf_links_between_files = "pdf-links-between-files";

            /// <summary>
            /// pdf-per-document and pdf-per-group differ only in their last word.
            /// "generate-per-document-result" reuses the per-document wording under a different
            /// prefix.
            /// </summary>
            public const string pdf_per_document = "pdf-per-document";

            public const string pdf_per_group = "pdf-per-group";
            
            public const string pdf_save_as_pdf_extensions = "pdf-save-as-pdf-extensions";
            
            public const string pdf_save_as_pdf_job_settings = "pdf-save-as-pdf-job-settings";
            
            public const string pdf_target = "pdf-target";
            
            public const string pdf_target_dependency = "pdf-target-dependency";
            
            /// <summary>
            /// "pipes" is a leading substring of "pipes-multiline".
            /// </summary>
            public const string pipes = "pipes";
            
            public const string pipes_multiline = "pipes-multiline";
            
            public const string pitch = "pitch";
            
            public const string pitch_range = "pitch-range";
            
            public const string play_during = "play-during";
            
            public const string png = "png";
            
            public const string pointer = "pointer";
            
            /// <summary>
            /// Popup keys include popup, popup-end, popup-start and popup-start-no-output, plus
            /// popup-page-rule. "popup-start" is a leading substring of its no-output twin.
            /// </summary>
            public const string popup = "popup";
            
            public const string popup_end = "popup-end";
            
            public const string popup_page_rule = "popup-page-rule";
            
            public const string popup_start = "popup-start";
            
            public const string popup_start_no_output = "popup-start-no-output";
            
            public const string position = "position";
            
            /// <summary>
            /// "normal", "pre", "nowrap", "pre-wrap" and "pre-line" match the CSS white-space
            /// keywords, all present as separate constants.
            /// </summary>
            public const string pre = "pre";
            
            public const string pre_line = "pre-line";

            public const string pre_wrap = "pre-wrap";
            
            public const string prepress = "prepress";
            
            /// <summary>
            /// "preserve" is a leading substring of eleven preserve- keys, among them
            /// baggage-filenames, the three -in-pdf keys and the toc/tof/index trio.
            /// </summary>
            public const string preserve = "preserve";
            
            public const string preserve_baggage_filenames = "preserve-baggage-filenames";
            
            /// <summary>
            /// The three -in-pdf keys (change-bars, condition-colors, condition-styles) sort
            /// together under preserve-.
            /// </summary>
            public const string preserve_change_bars_in_pdf = "preserve-change-bars-in-pdf";
            
            public const string preserve_condition_colors_in_pdf = "preserve-condition-colors-in-pdf";
            
            public const string preserve_condition_styles_in_pdf = "preserve-condition-styles-in-pdf";
            
            public const string preserve_empty = "preserve-empty";
            
            public const string preserve_index = "preserve-index";
            
            public const string preserve_toc = "preserve-toc";
            
            public const string preserve_tof = "preserve-tof";
            
            public const string preserve_unknown_file_links = "preserve-unknown-file-links";

            public const string print = "print";

            public const string progressive_search_enabled = "progressive-search-enabled";

            /// <summary>
            /// provisional-distance-between-starts and provisional-label-separation match XSL-FO
            /// list-layout properties.
            /// </summary>
            public const string provisional_distance_between_starts = "provisional-distance-between-starts";

            public const string provisional_label_separation = "provisional-label-separation";

            /// <summary>
            /// This publish-date key has only a bottom generate form. No top form exists among
            /// these constants.
            /// </summary>
            public const string publish_date_bottom_generate = "publish-date-bottom-generate";
            
            public const string purple = "purple";
            
            public const string quality = "quality";
            
            public const string rd_field_handling = "rd-field-handling";
            
            public const string red = "red";
            
            public const string reference_area = "reference-area";
            
            public const string reference_orientation = "reference-orientation";
            
            public const string related_topic = "related-topic";
            
            public const string related_topics_title_style = "related-topics-title-style";
            
            public const string relative = "relative";
            
            public const string relative_align = "relative-align";
            
            public const string relative_position = "relative-position";
            
            public const string render_dpi = "render-dpi";
            
            /// <summary>
            /// "repeat", "repeat-x", "repeat-y" and "no-repeat" match the CSS background-repeat
            /// keywords.
            /// </summary>
            public const string repeat = "repeat";
            
            public const string repeat_x = "repeat-x";
            
            public const string repeat_y = "repeat-y";

            /// <summary>
            /// Eight report- groups follow (accessibility, baggagefiles, conditions, filenames,
            /// images, links, styles, topics), and each has a -generate key. The group name is a
            /// leading substring of all its sub-keys.
            /// </summary>
            public const string report_accessibility = "report-accessibility";

            public const string report_accessibility_generate = "report-accessibility-generate";

            public const string report_accessibility_image_alt_tags = "report-accessibility-image-alt-tags";

            public const string report_accessibility_image_long_descriptions = "report-accessibility-image-long-descriptions";

            public const string report_accessibility_image_map_alt_tags = "report-accessibility-image-map-alt-tags";

            public const string report_accessibility_table_summaries = "report-accessibility-table-summaries";

            /// <summary>
            /// This group writes "baggagefiles" as one word. Its keys therefore cannot be built
            /// from the hyphenated "baggage-files" used in baggage-files-list.
            /// </summary>
            public const string report_baggagefiles = "report-baggagefiles";

            public const string report_baggagefiles_generate = "report-baggagefiles-generate";

            public const string report_baggagefiles_without_summary = "report-baggagefiles-without-summary";

            public const string report_baggagefiles_without_title = "report-baggagefiles-without-title";

            public const string report_conditions = "report-conditions";

            public const string report_conditions_generate = "report-conditions-generate";

            public const string report_conditions_unknown_condition = "report-conditions-unknown-condition";

            public const string report_filenames = "report-filenames";

            public const string report_filenames_generate = "report-filenames-generate";

            public const string report_filenames_ignored = "report-filenames-ignored";

            public const string report_filenames_renamed = "report-filenames-renamed";

            public const string report_filenames_used = "report-filenames-used";

            public const string report_images = "report-images";

            public const string report_images_byref_source_missing = "report-images-byref-source-missing";

            public const string report_images_generate = "report-images-generate";

            public const string report_images_in_table_cells = "report-images-in-table-cells";

            /// <summary>
            /// report-links has eleven sub-keys besides itself, the most of any report- group. They
            /// include four unresolved-to- keys and three unsupported- keys.
            /// </summary>
            public const string report_links = "report-links";

            public const string report_links_baggage_file = "report-links-baggage-file";

            public const string report_links_external_url = "report-links-external-url";

            public const string report_links_generate = "report-links-generate";

            public const string report_links_possible_document_as_baggage_file = "report-links-possible-document-as-baggage-file";

            public const string report_links_unresolved_to_anchor = "report-links-unresolved-to-anchor";

            public const string report_links_unresolved_to_anchor_in_document = "report-links-unresolved-to-anchor-in-document";

            public const string report_links_unresolved_to_document = "report-links-unresolved-to-document";

            public const string report_links_unresolved_to_file = "report-links-unresolved-to-file";

            public const string report_links_unsupported_baggage_file = "report-links-unsupported-baggage-file";

            public const string report_links_unsupported_external_url = "report-links-unsupported-external-url";

            public const string report_links_unsupported_group_to_group = "report-links-unsupported-group-to-group";

            public const string report_styles = "report-styles";

            public const string report_styles_generate = "report-styles-generate";

            public const string report_styles_non_standard_style = "report-styles-non-standard-style";

            public const string report_styles_override = "report-styles-override";

            /// <summary>
            /// The report-topics keys end in duplicate, generate and link.
            /// </summary>
            public const string report_topics = "report-topics";

            public const string report_topics_duplicate = "report-topics-duplicate";

            public const string report_topics_generate = "report-topics-generate";

            public const string report_topics_link = "report-topics-link";

            /// <summary>
            /// "resample-any-method" and "reset-size" sort between "report-" and "resize" by their
            /// fourth character.
            /// </summary>
            public const string resample_any_method = "resample-any-method";

            public const string reset_size = "reset-size";
            
            public const string resize = "resize";

            /// <summary>
            /// "responsive-image-size" shares only the "res" start with its neighbours resize and
            /// result-options.
            /// </summary>
            public const string responsive_image_size = "responsive-image-size";

            public const string result_options = "result-options";

            public const string retain = "retain";

            /// <summary>
            /// The dot in "reverb-2.0" becomes an underscore, so reverb_2_0 stands for
            /// "reverb-2.0". The ten keys after it keep the dot and add a hyphenated suffix, as in
            /// reverb-2.0-ai.
            /// </summary>
            public const string reverb_2_0 = "reverb-2.0";
            
            public const string reverb_2_0_ai = "reverb-2.0-ai";
            
            public const string reverb_2_0_footer = "reverb-2.0-footer";
            
            public const string reverb_2_0_header = "reverb-2.0-header";
            
            public const string reverb_2_0_menu = "reverb-2.0-menu";
            
            public const string reverb_2_0_minimum_page_width = "reverb-2.0-minimum-page-width";
            
            public const string reverb_2_0_page = "reverb-2.0-page";
            
            public const string reverb_2_0_page_style = "reverb-2.0-page-style";
            
            public const string reverb_2_0_search = "reverb-2.0-search";
            
            public const string reverb_2_0_seo = "reverb-2.0-seo";
            
            public const string reverb_2_0_toolbar = "reverb-2.0-toolbar";
            
            public const string richness = "richness";
            
            public const string ridge = "ridge";
            
            public const string right = "right";
            
            public const string right_side = "right-side";
            
            public const string rightwards = "rightwards";
            
            public const string rl = "rl";
            
            public const string rl_bt = "rl-bt";
            
            public const string rl_tb = "rl-tb";

            /// <summary>
            /// "robots-txt-generate" and "sitemap-generate" both end in -generate. sitemap also has
            /// a base-url key.
            /// </summary>
            public const string robots_txt_generate = "robots-txt-generate";

            public const string role = "role";

            public const string row = "row";
            
            public const string rtl = "rtl";
            
            public const string rule = "rule";
            
            public const string rule_style = "rule-style";
            
            public const string rule_thickness = "rule-thickness";
            
            public const string run_in = "run-in";
            
            public const string s_resize = "s-resize";
            
            /// <summary>
            /// "scale" is a leading substring of scale-down-to-fit, scale-to-fit and
            /// scale-up-to-fit. "scaling" and "scaling-method" sort after them because "e" precedes
            /// "i".
            /// </summary>
            public const string scale = "scale";
            
            public const string scale_down_to_fit = "scale-down-to-fit";
            
            public const string scale_to_fit = "scale-to-fit";
            
            public const string scale_up_to_fit = "scale-up-to-fit";
            
            public const string scaling = "scaling";
            
            public const string scaling_method = "scaling-method";
            
            public const string score_spaces = "score-spaces";
            
            public const string screen = "screen";
            
            public const string script = "script";
            
            public const string scroll = "scroll";
            
            public const string se_resize = "se-resize";

            /// <summary>
            /// The search- keys include three search-implementation- values ending in aspx, client
            /// and google, which extend "search-implementation" itself.
            /// </summary>
            public const string search_helpful_buttons = "search-helpful-buttons";

            public const string search_implementation = "search-implementation";

            public const string search_implementation_aspx = "search-implementation-aspx";

            public const string search_implementation_client = "search-implementation-client";

            public const string search_implementation_google = "search-implementation-google";

            public const string search_query_minimum_character_amount = "search-query-minimum-character-amount";

            public const string search_relevance_weight = "search-relevance-weight";

            public const string search_result_count = "search-result-count";

            public const string search_result_include_breadcrumbs = "search-result-include-breadcrumbs";

            public const string search_scope_enabled = "search-scope-enabled";

            public const string semi_condensed = "semi-condensed";
            
            public const string semi_expanded = "semi-expanded";

            public const string seo_og_image = "seo-og-image";

            public const string separate = "separate";

            /// <summary>
            /// "severity" is followed by five severity- values: error, ignore, message, validate,
            /// warning. Each holds the full prefix.
            /// </summary>
            public const string severity = "severity";

            public const string severity_error = "severity-error";

            public const string severity_ignore = "severity-ignore";

            public const string severity_message = "severity-message";

            public const string severity_validate = "severity-validate";

            public const string severity_warning = "severity-warning";
            
            public const string show = "show";
            
            /// <summary>
            /// "show-first-document" also appears as "valrazo-show-first-document". These are two
            /// distinct keys in different parts of the class.
            /// </summary>
            public const string show_first_document = "show-first-document";
            
            public const string silent = "silent";
            
            public const string silver = "silver";
            
            public const string single = "single";

            public const string sitemap_base_url = "sitemap-base-url";

            public const string sitemap_generate = "sitemap-generate";

            public const string slow = "slow";
            
            public const string slower = "slower";
            
            public const string small = "small";
            
            public const string small_caps = "small-caps";
            
            public const string smaller = "smaller";

            /// <summary>
            /// Six social- keys follow "social". Two of them share the disqus segment (developer,
            /// id).
            /// </summary>
            public const string social = "social";

            public const string social_disqus_developer = "social-disqus-developer";

            public const string social_disqus_id = "social-disqus-id";

            public const string social_facebook_like = "social-facebook-like";

            public const string social_google_plus1 = "social-google-plus1";

            public const string social_linkedin = "social-linkedin";

            public const string social_twitter = "social-twitter";

            public const string soft = "soft";
            
            public const string solid = "solid";
            
            public const string source_document = "source-document";
            
            /// <summary>
            /// "space-" keys (after, before, end, start) use XSL-FO side names, while "spacing-"
            /// keys use bottom, left, right, top. The two families do not share suffixes.
            /// </summary>
            public const string space = "space";
            
            public const string space_after = "space-after";
            
            public const string space_before = "space-before";
            
            public const string space_end = "space-end";
            
            public const string space_start = "space-start";
            
            public const string spacing_bottom = "spacing-bottom";
            
            public const string spacing_left = "spacing-left";
            
            public const string spacing_right = "spacing-right";
            
            public const string spacing_top = "spacing-top";
            
            public const string span = "span";
            
            /// <summary>
            /// "speak" is a leading substring of speak-header, speak-numeral and speak-punctuation,
            /// all CSS aural property names.
            /// </summary>
            public const string speak = "speak";
            
            public const string speak_header = "speak-header";
            
            public const string speak_numeral = "speak-numeral";
            
            public const string speak_punctuation = "speak-punctuation";
            
            public const string speech_rate = "speech-rate";
            
            public const string spell_out = "spell-out";
            
            /// <summary>
            /// The -page-style suffix ends keys under connect-, content-, cover-, index-,
            /// not-found-, reverb-2.0-, splash- and toc-. Each is independent.
            /// </summary>
            public const string splash_page_style = "splash-page-style";
            
            public const string split_priority = "split-priority";
            
            public const string start = "start";
            
            /// <summary>
            /// "start-closed" and "start-open" sit apart because "start-indent" and
            /// "start-new-page-sequence" sort between them.
            /// </summary>
            public const string start_closed = "start-closed";
            
            public const string start_indent = "start-indent";
            
            public const string start_new_page_sequence = "start-new-page-sequence";
            
            public const string start_open = "start-open";
            
            public const string stress = "stress";
            
            public const string strikethrough = "strikethrough";
            
            public const string styles = "styles";
            
            /// <summary>
            /// "sub" and "super" match CSS vertical-align keywords, along with baseline, middle,
            /// text-top, text-bottom, top and bottom found elsewhere in the class.
            /// </summary>
            public const string sub = "sub";
            
            public const string super = "super";
            
            public const string support_file = "support-file";
            
            public const string suppress = "suppress";
            
            public const string suppress_at_line_break = "suppress-at-line-break";
            
            public const string sw_resize = "sw-resize";

            public const string syntax = "syntax";

            /// <summary>
            /// "table" is a leading substring of more than fifteen table- keys, and "table-cell" is
            /// in turn a leading substring of table-cell-width-first and -last.
            /// </summary>
            public const string table = "table";
            
            public const string table_as_table = "table-as-table";
            
            public const string table_body = "table-body";
            
            public const string table_cell = "table-cell";
            
            /// <summary>
            /// The cell-width keys end in first and last, while the two table-use- keys end in
            /// document-cell-widths and percentage-cell-widths.
            /// </summary>
            public const string table_cell_width_first = "table-cell-width-first";
            
            public const string table_cell_width_last = "table-cell-width-last";
            
            public const string table_foot = "table-foot";
            
            public const string table_head = "table-head";
            
            public const string table_omit_footer_at_break = "table-omit-footer-at-break";
            
            public const string table_omit_header_at_break = "table-omit-header-at-break";
            
            public const string table_rendering = "table-rendering";
            
            public const string table_row = "table-row";
            
            /// <summary>
            /// "table-summary" is a leading substring of "table-summary-not-required".
            /// </summary>
            public const string table_summary = "table-summary";
            
            public const string table_summary_not_required = "table-summary-not-required";
            
            public const string table_use_document_cell_widths = "table-use-document-cell-widths";
            
            public const string table_use_percentage_cell_widths = "table-use-percentage-cell-widths";
            
            public const string tag = "tag";
            
            /// <summary>
            /// "tb" is a leading substring of the tb- direction pairs. tb-lr is in turn a leading
            /// substring of "tb-lr-in-lr-pairs".
            /// </summary>
            public const string tb = "tb";
            
            public const string tb_lr = "tb-lr";
            
            public const string tb_lr_in_lr_pairs = "tb-lr-in-lr-pairs";
            
            public const string tb_rl = "tb-rl";
            
            /// <summary>
            /// tbody has only two keys (background, vertical-align), against forty-two each for
            /// thead- and tfoot-.
            /// </summary>
            public const string tbody_background = "tbody-background";
            
            public const string tbody_vertical_align = "tbody-vertical-align";
            
            public const string teal = "teal";
            
            public const string text = "text";
            
            public const string text_after_edge = "text-after-edge";
            
            public const string text_align = "text-align";
            
            public const string text_align_last = "text-align-last";
            
            public const string text_altitude = "text-altitude";
            
            public const string text_before_edge = "text-before-edge";
            
            public const string text_bottom = "text-bottom";
            
            /// <summary>
            /// The text-decoration- keys cover blink, overline, underline and underline-color.
            /// </summary>
            public const string text_decoration_blink = "text-decoration-blink";
            
            public const string text_decoration_overline = "text-decoration-overline";
            
            public const string text_decoration_underline = "text-decoration-underline";
            
            public const string text_decoration_underline_color = "text-decoration-underline-color";
            
            public const string text_depth = "text-depth";
            
            public const string text_indent = "text-indent";
            
            /// <summary>
            /// The four text-shadow- keys (blur-radius, color, horizontal-offset, vertical-offset)
            /// follow CSS text-shadow's parts.
            /// </summary>
            public const string text_shadow_blur_radius = "text-shadow-blur-radius";
            
            public const string text_shadow_color = "text-shadow-color";
            
            public const string text_shadow_horizontal_offset = "text-shadow-horizontal-offset";
            
            public const string text_shadow_vertical_offset = "text-shadow-vertical-offset";
            
            public const string text_text_decoration_line_through = "text-text-decoration-line-through";
            
            public const string text_top = "text-top";
            
            public const string text_transform = "text-transform";
            
            /// <summary>
            /// tfoot- has forty-two keys: two seven-key background sets (alternate and plain), the
            /// bare "tfoot-background", eighteen border keys, four padding, four spacing and
            /// vertical-align. thead- below has the same forty-two suffixes.
            /// </summary>
            public const string tfoot_alternate_background_attachment = "tfoot-alternate-background-attachment";
            
            public const string tfoot_alternate_background_color = "tfoot-alternate-background-color";
            
            public const string tfoot_alternate_background_image = "tfoot-alternate-background-image";
            
            public const string tfoot_alternate_background_period = "tfoot-alternate-background-period";
            
            public const string tfoot_alternate_background_position_horizontal = "tfoot-alternate-background-position-horizontal";
            
            public const string tfoot_alternate_background_position_vertical = "tfoot-alternate-background-position-vertical";
            
            public const string tfoot_alternate_background_repeat = "tfoot-alternate-background-repeat";
            
            public const string tfoot_background = "tfoot-background";
            
            public const string tfoot_background_attachment = "tfoot-background-attachment";
            
            public const string tfoot_background_color = "tfoot-background-color";
            
            public const string tfoot_background_image = "tfoot-background-image";
            
            public const string tfoot_background_period = "tfoot-background-period";
            
            public const string tfoot_background_position_horizontal = "tfoot-background-position-horizontal";
            
            public const string tfoot_background_position_vertical = "tfoot-background-position-vertical";
            
            public const string tfoot_background_repeat = "tfoot-background-repeat";
            
            public const string tfoot_border_bottom_color = "tfoot-border-bottom-color";
            
            public const string tfoot_border_bottom_style = "tfoot-border-bottom-style";
            
            public const string tfoot_border_bottom_width = "tfoot-border-bottom-width";
            
            /// <summary>
            /// Horizontal and vertical border keys occur only under thead- and tfoot-. They add six
            /// entries to the twelve side keys, which gives eighteen per section.
            /// </summary>
            public const string tfoot_border_horizontal_color = "tfoot-border-horizontal-color";
            
            public const string tfoot_border_horizontal_style = "tfoot-border-horizontal-style";
            
            public const string tfoot_border_horizontal_width = "tfoot-border-horizontal-width";
            
            public const string tfoot_border_left_color = "tfoot-border-left-color";
            
            public const string tfoot_border_left_style = "tfoot-border-left-style";
            
            public const string tfoot_border_left_width = "tfoot-border-left-width";
            
            public const string tfoot_border_right_color = "tfoot-border-right-color";
            
            public const string tfoot_border_right_style = "tfoot-border-right-style";
            
            public const string tfoot_border_right_width = "tfoot-border-right-width";
            
            public const string tfoot_border_top_color = "tfoot-border-top-color";
            
            public const string tfoot_border_top_style = "tfoot-border-top-style";
            
            public const string tfoot_border_top_width = "tfoot-border-top-width";
            
            public const string tfoot_border_vertical_color = "tfoot-border-vertical-color";
            
            public const string tfoot_border_vertical_style = "tfoot-border-vertical-style";
            
            public const string tfoot_border_vertical_width = "tfoot-border-vertical-width";
            
            public const string tfoot_padding_bottom = "tfoot-padding-bottom";
            
            public const string tfoot_padding_left = "tfoot-padding-left";
            
            public const string tfoot_padding_right = "tfoot-padding-right";
            
            public const string tfoot_padding_top = "tfoot-padding-top";
            
            public const string tfoot_spacing_bottom = "tfoot-spacing-bottom";
            
            public const string tfoot_spacing_left = "tfoot-spacing-left";
            
            public const string tfoot_spacing_right = "tfoot-spacing-right";
            
            public const string tfoot_spacing_top = "tfoot-spacing-top";
            
            public const string tfoot_vertical_align = "tfoot-vertical-align";
            
            /// <summary>
            /// The thead- family mirrors tfoot- suffix for suffix. Replacing "tfoot" with "thead"
            /// in any tfoot key gives a value present here.
            /// </summary>
            public const string thead_alternate_background_attachment = "thead-alternate-background-attachment";
            
            public const string thead_alternate_background_color = "thead-alternate-background-color";
            
            public const string thead_alternate_background_image = "thead-alternate-background-image";
            
            public const string thead_alternate_background_period = "thead-alternate-background-period";
            
            public const string thead_alternate_background_position_horizontal = "thead-alternate-background-position-horizontal";
            
            public const string thead_alternate_background_position_vertical = "thead-alternate-background-position-vertical";
            
            public const string thead_alternate_background_repeat = "thead-alternate-background-repeat";
            
            public const string thead_background = "thead-background";
            
            public const string thead_background_attachment = "thead-background-attachment";
            
            public const string thead_background_color = "thead-background-color";
            
            public const string thead_background_image = "thead-background-image";
            
            public const string thead_background_period = "thead-background-period";
            
            public const string thead_background_position_horizontal = "thead-background-position-horizontal";
            
            public const string thead_background_position_vertical = "thead-background-position-vertical";
            
            public const string thead_background_repeat = "thead-background-repeat";
            
            public const string thead_border_bottom_color = "thead-border-bottom-color";
            
            public const string thead_border_bottom_style = "thead-border-bottom-style";
            
            public const string thead_border_bottom_width = "thead-border-bottom-width";
            
            public const string thead_border_horizontal_color = "thead-border-horizontal-color";
            
            public const string thead_border_horizontal_style = "thead-border-horizontal-style";
            
            public const string thead_border_horizontal_width = "thead-border-horizontal-width";
            
            public const string thead_border_left_color = "thead-border-left-color";
            
            public const string thead_border_left_style = "thead-border-left-style";
            
            public const string thead_border_left_width = "thead-border-left-width";
            
            public const string thead_border_right_color = "thead-border-right-color";
            
            public const string thead_border_right_style = "thead-border-right-style";
            
            public const string thead_border_right_width = "thead-border-right-width";
            
            public const string thead_border_top_color = "thead-border-top-color";
            
            public const string thead_border_top_style = "thead-border-top-style";
            
            public const string thead_border_top_width = "thead-border-top-width";
            
            public const string thead_border_vertical_color = "thead-border-vertical-color";
            
            public const string thead_border_vertical_style = "thead-border-vertical-style";
            
            public const string thead_border_vertical_width = "thead-border-vertical-width";
            
            public const string thead_padding_bottom = "thead-padding-bottom";
            
            public const string thead_padding_left = "thead-padding-left";
            
            public const string thead_padding_right = "thead-padding-right";
            
            public const string thead_padding_top = "thead-padding-top";
            
            public const string thead_spacing_bottom = "thead-spacing-bottom";
            
            public const string thead_spacing_left = "thead-spacing-left";
            
            public const string thead_spacing_right = "thead-spacing-right";
            
            public const string thead_spacing_top = "thead-spacing-top";
            
            public const string thead_vertical_align = "thead-vertical-align";
            
            /// <summary>
            /// "thin", "medium" and "thick" match the CSS border-width keywords.
            /// </summary>
            public const string thick = "thick";
            
            public const string thin = "thin";
            
            /// <summary>
            /// thumbnail-height and thumbnail-width sit on either side of thumbnail-page-rule
            /// because of alphabetical order.
            /// </summary>
            public const string thumbnail_height = "thumbnail-height";
            
            public const string thumbnail_page_rule = "thumbnail-page-rule";
            
            public const string thumbnail_width = "thumbnail-width";
            
            public const string tiff = "tiff";

            public const string title_1 = "title-1";

            public const string title_2 = "title-2";

            /// <summary>
            /// title-page- keys pair each text key with a -style key: publish-date, subtitle and
            /// title. "title-page-style" stands alone.
            /// </summary>
            public const string title_page = "title-page";

            public const string title_page_publish_date = "title-page-publish-date";

            public const string title_page_publish_date_style = "title-page-publish-date-style";

            public const string title_page_style = "title-page-style";

            public const string title_page_subtitle = "title-page-subtitle";

            public const string title_page_subtitle_style = "title-page-subtitle-style";

            public const string title_page_title = "title-page-title";

            public const string title_page_title_style = "title-page-title-style";
            
            /// <summary>
            /// "toc" is a leading substring of more than twenty toc- keys, including toc-collapse,
            /// which has four variants of its own.
            /// </summary>
            public const string toc = "toc";
            
            /// <summary>
            /// The four toc-collapse- values end in full, none, relabel and smart, and each holds
            /// the full prefix.
            /// </summary>
            public const string toc_collapse = "toc-collapse";
            
            public const string toc_collapse_full = "toc-collapse-full";
            
            public const string toc_collapse_none = "toc-collapse-none";
            
            public const string toc_collapse_relabel = "toc-collapse-relabel";
            
            public const string toc_collapse_smart = "toc-collapse-smart";
            
            public const string toc_display = "toc-display";
            
            public const string toc_entry_class = "toc-entry-class";
            
            public const string toc_file_name_rule = "toc-file-name-rule";
            
            public const string toc_filename = "toc-filename";
            
            public const string toc_generate = "toc-generate";
            
            /// <summary>
            /// The four toc-icon- help keys end in html-help, java-help, oracle-help and
            /// syvetia-help. toc-icon-position sorts among them.
            /// </summary>
            public const string toc_icon_html_help = "toc-icon-html-help";
            
            public const string toc_icon_java_help = "toc-icon-java-help";
            
            public const string toc_icon_oracle_help = "toc-icon-oracle-help";
            
            public const string toc_icon_position = "toc-icon-position";
            
            public const string toc_icon_syvetia_help = "toc-icon-syvetia-help";
            
            public const string toc_level = "toc-level";
            
            public const string toc_page_style = "toc-page-style";
            
            public const string toc_simple_name = "toc-simple-name";
            
            public const string toc_style_prefix = "toc-style-prefix";
            
            public const string toc_title_style = "toc-title-style";

            /// <summary>
            /// The toolbar- logo quartet matches those of footer- and header-. "toolbar-tabs"
            /// follows it.
            /// </summary>
            public const string toolbar_logo = "toolbar-logo";

            public const string toolbar_logo_link_address = "toolbar-logo-link-address";

            public const string toolbar_logo_linked = "toolbar-logo-linked";

            public const string toolbar_logo_override = "toolbar-logo-override";

            public const string toolbar_tabs = "toolbar-tabs";

            public const string top = "top";
            
            public const string topic = "topic";
            
            public const string topic_description = "topic-description";
            
            public const string traditional = "traditional";
            
            public const string transparent = "transparent";
            
            /// <summary>
            /// The three treat-as- keys end in space, word-space and zero-width-space.
            /// </summary>
            public const string treat_as_space = "treat-as-space";
            
            public const string treat_as_word_space = "treat-as-word-space";
            
            public const string treat_as_zero_width_space = "treat-as-zero-width-space";
            
            public const string ultra_condensed = "ultra-condensed";
            
            public const string ultra_expanded = "ultra-expanded";
            
            public const string unicode_bidi = "unicode-bidi";
            
            public const string uniform = "uniform";
            
            public const string units = "units";
            
            public const string unordered_list = "unordered-list";
            
            public const string update_external_references = "update-external-references";
            
            public const string uppercase = "uppercase";
            
            public const string url = "url";
            
            /// <summary>
            /// The use- keys include use-numbering and use-numbering-toc, and use-toc-level sorts
            /// last among them.
            /// </summary>
            public const string use_character_styles = "use-character-styles";
            
            public const string use_content = "use-content";
            
            public const string use_document_value = "use-document-value";
            
            public const string use_font_metrics = "use-font-metrics";
            
            public const string use_numbering = "use-numbering";
            
            public const string use_numbering_toc = "use-numbering-toc";
            
            public const string use_script = "use-script";

            public const string use_toc_level = "use-toc-level";

            public const string variable = "variable";
            
            public const string vertical_align = "vertical-align";
            
            /// <summary>
            /// "visibility", "visible" and "hidden" are separate keys. "visible" and "hidden" match
            /// CSS visibility keywords.
            /// </summary>
            public const string visibility = "visibility";
            
            public const string visible = "visible";
            
            public const string voice_family = "voice-family";

            public const string volume = "volume";

            public const string w_resize = "w-resize";
            
            public const string wait = "wait";
            
            /// <summary>
            /// "whatis-this" is a leading substring of "whatis-this-id".
            /// </summary>
            public const string whatis_this = "whatis-this";
            
            public const string whatis_this_id = "whatis-this-id";
            
            public const string white = "white";
            
            /// <summary>
            /// "white-space" is a leading substring of white-space-collapse and
            /// white-space-treatment.
            /// </summary>
            public const string white_space = "white-space";
            
            public const string white_space_collapse = "white-space-collapse";
            
            public const string white_space_treatment = "white-space-treatment";
            
            public const string wider = "wider";
            
            public const string widows = "widows";
            
            public const string width = "width";

            public const string wiki = "wiki";
            
            public const string wiki_category = "wiki-category";
            
            public const string wiki_comment = "wiki-comment";
            
            /// <summary>
            /// "wiki-confluence-parser-block-options" sorts before "wiki-parser-block-options"
            /// because "c" precedes "p", so the two options keys sit apart.
            /// </summary>
            public const string wiki_confluence_parser_block_options = "wiki-confluence-parser-block-options";
            
            public const string wiki_deployment_prefix = "wiki-deployment-prefix";
            
            public const string wiki_heading_level = "wiki-heading-level";
            
            public const string wiki_indent = "wiki-indent";
            
            public const string wiki_list_level = "wiki-list-level";
            
            public const string wiki_list_type = "wiki-list-type";
            
            public const string wiki_parser_block = "wiki-parser-block";
            
            /// <summary>
            /// Twenty-five wiki-parser-block-format- values follow, from actionscript to xslt.
            /// "cplusplus" spells out the plus signs, so this value needs no character mapping,
            /// unlike markdown++.
            /// </summary>
            public const string wiki_parser_block_format = "wiki-parser-block-format";
            
            public const string wiki_parser_block_format_actionscript = "wiki-parser-block-format-actionscript";
            
            public const string wiki_parser_block_format_cplusplus = "wiki-parser-block-format-cplusplus";
            
            public const string wiki_parser_block_format_creole = "wiki-parser-block-format-creole";
            
            public const string wiki_parser_block_format_css = "wiki-parser-block-format-css";
            
            public const string wiki_parser_block_format_csv = "wiki-parser-block-format-csv";
            
            public const string wiki_parser_block_format_diff = "wiki-parser-block-format-diff";
            
            public const string wiki_parser_block_format_docbook = "wiki-parser-block-format-docbook";
            
            public const string wiki_parser_block_format_gettext = "wiki-parser-block-format-gettext";
            
            public const string wiki_parser_block_format_html = "wiki-parser-block-format-html";
            
            public const string wiki_parser_block_format_irc = "wiki-parser-block-format-irc";
            
            public const string wiki_parser_block_format_java = "wiki-parser-block-format-java";
            
            public const string wiki_parser_block_format_javascript = "wiki-parser-block-format-javascript";
            
            public const string wiki_parser_block_format_latex = "wiki-parser-block-format-latex";
            
            public const string wiki_parser_block_format_pascal = "wiki-parser-block-format-pascal";
            
            public const string wiki_parser_block_format_perl = "wiki-parser-block-format-perl";
            
            public const string wiki_parser_block_format_php = "wiki-parser-block-format-php";
            
            public const string wiki_parser_block_format_plain = "wiki-parser-block-format-plain";
            
            public const string wiki_parser_block_format_python = "wiki-parser-block-format-python";
            
            public const string wiki_parser_block_format_rst = "wiki-parser-block-format-rst";
            
            public const string wiki_parser_block_format_ruby = "wiki-parser-block-format-ruby";
            
            public const string wiki_parser_block_format_sql = "wiki-parser-block-format-sql";
            
            public const string wiki_parser_block_format_tex = "wiki-parser-block-format-tex";
            
            public const string wiki_parser_block_format_wiki = "wiki-parser-block-format-wiki";
            
            public const string wiki_parser_block_format_xml = "wiki-parser-block-format-xml";
            
            public const string wiki_parser_block_format_xslt = "wiki-parser-block-format-xslt";
            
            public const string wiki_parser_block_options = "wiki-parser-block-options";
            
            public const string wiki_process_as_page_extensions = "wiki-process-as-page-extensions";
            
            /// <summary>
            /// "window-type" and "alink-link-window-type" share the "window-type" ending under
            /// different prefixes.
            /// </summary>
            public const string window_type = "window-type";
            
            /// <summary>
            /// "winhelp" is a leading substring of winhelp-custom-map-file and winhelp-hlp-title.
            /// htmlhelp- has a parallel custom-map-file key.
            /// </summary>
            public const string winhelp = "winhelp";
            
            public const string winhelp_custom_map_file = "winhelp-custom-map-file";
            
            public const string winhelp_hlp_title = "winhelp-hlp-title";
            
            public const string word_spacing = "word-spacing";
            
            public const string wrap = "wrap";
            
            public const string wrap_option = "wrap-option";
            
            public const string writing_mode = "writing-mode";
            
            /// <summary>
            /// The valrazo- group, from here to the last theme key, sits after writing-mode and
            /// before the x- keys, not in its alphabetical place before "variable". A search by
            /// position has to look here.
            /// </summary>
            public const string valrazo = "valrazo";
            
            /// <summary>
            /// This is a three-way choice among ask, false and true. Each is a full
            /// valrazo-accessibility-* value rather than a boolean string.
            /// </summary>
            public const string valrazo_accessibility = "valrazo-accessibility";
            
            public const string valrazo_accessibility_ask = "valrazo-accessibility-ask";
            
            public const string valrazo_accessibility_false = "valrazo-accessibility-false";
            
            public const string valrazo_accessibility_true = "valrazo-accessibility-true";
            
            public const string valrazo_bookmark = "valrazo-bookmark";
            
            /// <summary>
            /// The value is the key name "valrazo-cookie-daystoexpire", with no number of days in
            /// it. "daystoexpire" is written as one word.
            /// </summary>
            public const string valrazo_cookie_daystoexpire = "valrazo-cookie-daystoexpire";
            
            public const string valrazo_cookie_id = "valrazo-cookie-id";
            
            public const string valrazo_cookies = "valrazo-cookies";
            
            public const string valrazo_entry = "valrazo-entry";
            
            public const string valrazo_favorites = "valrazo-favorites";
            
            /// <summary>
            /// valrazo-merge-group and valrazo-merge-order sit apart from "merge-title" and
            /// "include-merge-groups-in-breadcrumbs", which sort under i and m.
            /// </summary>
            public const string valrazo_merge_group = "valrazo-merge-group";
            
            public const string valrazo_merge_order = "valrazo-merge-order";
            
            public const string valrazo_pdf = "valrazo-pdf";
            
            public const string valrazo_previous_next = "valrazo-previous-next";
            
            public const string valrazo_print = "valrazo-print";
            
            public const string valrazo_related_topics_icon = "valrazo-related-topics-icon";
            
            public const string valrazo_related_topics_inline = "valrazo-related-topics-inline";
            
            public const string valrazo_search = "valrazo-search";
            
            public const string valrazo_show_first_document = "valrazo-show-first-document";
            
            public const string valrazo_skin = "valrazo-skin";

            public const string valrazo_sync_toc = "valrazo-sync-toc";

            /// <summary>
            /// The sixteen theme keys combine four theme names (aero, architect, freeform, lobby)
            /// with four colors (blue, gray, green, red), ordered theme first, then color. For
            /// example, the third architect key is valrazo-theme-architect-green.
            /// </summary>
            public const string valrazo_theme_aero_blue = "valrazo-theme-aero-blue";
            
            public const string valrazo_theme_aero_gray = "valrazo-theme-aero-gray";
            
            public const string valrazo_theme_aero_green = "valrazo-theme-aero-green";
            
            public const string valrazo_theme_aero_red = "valrazo-theme-aero-red";
            
            public const string valrazo_theme_architect_blue = "valrazo-theme-architect-blue";
            
            public const string valrazo_theme_architect_gray = "valrazo-theme-architect-gray";
            
            public const string valrazo_theme_architect_green = "valrazo-theme-architect-green";
            
            public const string valrazo_theme_architect_red = "valrazo-theme-architect-red";
            
            public const string valrazo_theme_freeform_blue = "valrazo-theme-freeform-blue";
            
            public const string valrazo_theme_freeform_gray = "valrazo-theme-freeform-gray";
            
            public const string valrazo_theme_freeform_green = "valrazo-theme-freeform-green";
            
            public const string valrazo_theme_freeform_red = "valrazo-theme-freeform-red";
            
            public const string valrazo_theme_lobby_blue = "valrazo-theme-lobby-blue";
            
            public const string valrazo_theme_lobby_gray = "valrazo-theme-lobby-gray";
            
            public const string valrazo_theme_lobby_green = "valrazo-theme-lobby-green";
            
            public const string valrazo_theme_lobby_red = "valrazo-theme-lobby-red";
            
            /// <summary>
            /// The x- keys are x-fast, x-high, x-large, x-loud, x-low, x-slow, x-small and x-soft.
            /// Each is the extreme step of a scale whose other steps sit elsewhere under their own
            /// first letters.
            /// </summary>
            public const string x_fast = "x-fast";

            public const string x_high = "x-high";

            public const string x_large = "x-large";

            public const string x_loud = "x-loud";

            public const string x_low = "x-low";

            public const string x_slow = "x-slow";

            public const string x_small = "x-small";

            public const string x_soft = "x-soft";

            /// <summary>
            /// The identifier Xml_Adapter stands for "Xml Adapter", with a space and only the X
            /// capitalised. It sorts after the x- keys because the hyphen precedes "m".
            /// </summary>
            public const string Xml_Adapter = "Xml Adapter";

            /// <summary>
            /// The seven xsl- keys (clear, float, four min/max sizes, text-align) are separate from
            /// "clear", "_float" and "text-align" without the prefix.
            /// </summary>
            public const string xsl_clear = "xsl-clear";

            public const string xsl_float = "xsl-float";

            public const string xsl_max_height = "xsl-max-height";

            public const string xsl_max_width = "xsl-max-width";

            public const string xsl_min_height = "xsl-min-height";

            public const string xsl_min_width = "xsl-min-width";

            public const string xsl_text_align = "xsl-text-align";

            /// <summary>
            /// "xx-small", "x-small", "small", "medium", "large", "x-large" and "xx-large" match
            /// the CSS absolute-size keywords, with "smaller" and "larger" as the relative ones.
            /// </summary>
            public const string xx_large = "xx-large";

            public const string xx_small = "xx-small";

            /// <summary>
            /// "yellow" is one of sixteen color names here: aqua, black, blue, fuchsia, gray,
            /// green, lime, maroon, navy, olive, purple, red, silver, teal, white and yellow. These
            /// are the HTML basic color keywords, spread alphabetically through the class.
            /// </summary>
            public const string yellow = "yellow";

            /// <summary>
            /// z-index is the last entry, and no constant follows it inside ResourceNames.
            /// </summary>
            public const string z_index = "z-index";
        }
    }
}

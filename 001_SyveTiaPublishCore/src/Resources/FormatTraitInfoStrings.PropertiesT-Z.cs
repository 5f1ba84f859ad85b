#pragma warning disable 1591

namespace SyveTia.Publish.Core.Resources {
    public partial class FormatTraitInfoStrings {
        
        /// <summary>
        /// The getters from here through thead_border_vertical_width follow the key pattern
        /// thead-border-&lt;side&gt;-&lt;aspect&gt;. For example, side right and aspect style give
        /// the key thead-border-right-style, and the hyphens become underscores to form this
        /// property's name.
        /// </summary>
        public static string thead_border_right_style {
            get {
                // The lookup matches the string literal, not the property name. Renaming the
                // property changes only its callers. Changing the literal means the resource entry
                // with that key must change the same way, or this getter reads a different entry.
                return ResourceManager.GetString("thead-border-right-style", _resourceCulture);
            }
        }
        
        public static string thead_border_right_width {
            get {
                return ResourceManager.GetString("thead-border-right-width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The top side has three keys: thead-border-top-color, -style and -width. Each one is a
        /// separate entry, so setting one of them in the resources does not fill the other two.
        /// </summary>
        public static string thead_border_top_color {
            get {
                return ResourceManager.GetString("thead-border-top-color", _resourceCulture);
            }
        }
        
        public static string thead_border_top_style {
            get {
                return ResourceManager.GetString("thead-border-top-style", _resourceCulture);
            }
        }
        
        public static string thead_border_top_width {
            get {
                return ResourceManager.GetString("thead-border-top-width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The word vertical sits where right and top sit in the keys above, so it uses the same
        /// pattern with color, style and width as the final part.
        /// </summary>
        public static string thead_border_vertical_color {
            get {
                return ResourceManager.GetString("thead-border-vertical-color", _resourceCulture);
            }
        }
        
        public static string thead_border_vertical_style {
            get {
                return ResourceManager.GetString("thead-border-vertical-style", _resourceCulture);
            }
        }
        
        public static string thead_border_vertical_width {
            get {
                return ResourceManager.GetString("thead-border-vertical-width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The padding and spacing keys each cover the four sides bottom, left, right and top.
        /// Their position in the class has no effect, because each getter looks up only its own key
        /// string.
        /// </summary>
        public static string thead_padding_bottom {
            get {
                return ResourceManager.GetString("thead-padding-bottom", _resourceCulture);
            }
        }
        
        public static string thead_padding_left {
            get {
                return ResourceManager.GetString("thead-padding-left", _resourceCulture);
            }
        }
        
        public static string thead_padding_right {
            get {
                return ResourceManager.GetString("thead-padding-right", _resourceCulture);
            }
        }
        
        public static string thead_padding_top {
            get {
                return ResourceManager.GetString("thead-padding-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The spacing keys follow the padding keys but use the stem thead-spacing-. For example,
        /// thead-spacing-bottom and thead-padding-bottom are two distinct entries, even though they
        /// share the side name.
        /// </summary>
        public static string thead_spacing_bottom {
            get {
                return ResourceManager.GetString("thead-spacing-bottom", _resourceCulture);
            }
        }
        
        public static string thead_spacing_left {
            get {
                return ResourceManager.GetString("thead-spacing-left", _resourceCulture);
            }
        }
        
        public static string thead_spacing_right {
            get {
                return ResourceManager.GetString("thead-spacing-right", _resourceCulture);
            }
        }
        
        public static string thead_spacing_top {
            get {
                return ResourceManager.GetString("thead-spacing-top", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key differs from vertical-align further down only by the thead- prefix. The two
        /// properties resolve to separate resource entries and do not fall back to each other.
        /// </summary>
        public static string thead_vertical_align {
            get {
                return ResourceManager.GetString("thead-vertical-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// thick and thin are single-word keys with no hyphen, so the property name is the key
        /// unchanged.
        /// </summary>
        public static string thick {
            get {
                return ResourceManager.GetString("thick", _resourceCulture);
            }
        }
        
        public static string thin {
            get {
                return ResourceManager.GetString("thin", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The thumbnail- keys end in height, page-rule and width. thumbnail-page-rule has two
        /// hyphens, and both become underscores in thumbnail_page_rule.
        /// </summary>
        public static string thumbnail_height {
            get {
                return ResourceManager.GetString("thumbnail-height", _resourceCulture);
            }
        }
        
        public static string thumbnail_page_rule {
            get {
                return ResourceManager.GetString("thumbnail-page-rule", _resourceCulture);
            }
        }
        
        public static string thumbnail_width {
            get {
                return ResourceManager.GetString("thumbnail-width", _resourceCulture);
            }
        }
        
        public static string tiff {
            get {
                return ResourceManager.GetString("tiff", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A digit after a hyphen maps across directly, so title-1 becomes title_1. This gives a
        /// valid identifier because the name does not start with the digit.
        /// </summary>
        public static string title_1 {
            get {
                return ResourceManager.GetString("title-1", _resourceCulture);
            }
        }
        
        public static string title_2 {
            get {
                return ResourceManager.GetString("title-2", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The title-page- keys pair each part (publish-date, subtitle, title) with a key ending in
        /// -style. For example, title-page-subtitle and title-page-subtitle-style are two entries,
        /// so editing one leaves the other as it was.
        /// </summary>
        public static string title_page {
            get {
                return ResourceManager.GetString("title-page", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key contains two hyphenated parts after the stem, title-page and publish-date. Every
        /// hyphen becomes an underscore, which gives title_page_publish_date.
        /// </summary>
        public static string title_page_publish_date {
            get {
                return ResourceManager.GetString("title-page-publish-date", _resourceCulture);
            }
        }
        
        public static string title_page_publish_date_style {
            get {
                return ResourceManager.GetString("title-page-publish-date-style", _resourceCulture);
            }
        }
        
        public static string title_page_style {
            get {
                return ResourceManager.GetString("title-page-style", _resourceCulture);
            }
        }
        
        public static string title_page_subtitle {
            get {
                return ResourceManager.GetString("title-page-subtitle", _resourceCulture);
            }
        }
        
        public static string title_page_subtitle_style {
            get {
                return ResourceManager.GetString("title-page-subtitle-style", _resourceCulture);
            }
        }
        
        public static string title_page_title {
            get {
                return ResourceManager.GetString("title-page-title", _resourceCulture);
            }
        }
        
        public static string title_page_title_style {
            get {
                return ResourceManager.GetString("title-page-title-style", _resourceCulture);
            }
        }
        
        /// <summary>
        /// toc on its own is a key separate from every toc- key that follows. Reading toc_display,
        /// for example, never consults this entry.
        /// </summary>
        public static string toc {
            get {
                return ResourceManager.GetString("toc", _resourceCulture);
            }
        }
        
        /// <summary>
        /// toc-collapse is followed by four longer keys ending in -full, -none, -relabel and
        /// -smart. All five are independent lookups with no shared prefix resolution.
        /// </summary>
        public static string toc_collapse {
            get {
                return ResourceManager.GetString("toc-collapse", _resourceCulture);
            }
        }
        
        public static string toc_collapse_full {
            get {
                return ResourceManager.GetString("toc-collapse-full", _resourceCulture);
            }
        }
        
        public static string toc_collapse_none {
            get {
                return ResourceManager.GetString("toc-collapse-none", _resourceCulture);
            }
        }
        
        public static string toc_collapse_relabel {
            get {
                return ResourceManager.GetString("toc-collapse-relabel", _resourceCulture);
            }
        }
        
        public static string toc_collapse_smart {
            get {
                return ResourceManager.GetString("toc-collapse-smart", _resourceCulture);
            }
        }
        
        public static string toc_display {
            get {
                return ResourceManager.GetString("toc-display", _resourceCulture);
            }
        }
        
        public static string toc_entry_class {
            get {
                return ResourceManager.GetString("toc-entry-class", _resourceCulture);
            }
        }
        
        /// <summary>
        /// toc-file-name-rule and toc-filename below are hyphenated differently. A key must match
        /// character for character, so moving one spelling into the other literal would read
        /// another entry.
        /// </summary>
        public static string toc_file_name_rule {
            get {
                return ResourceManager.GetString("toc-file-name-rule", _resourceCulture);
            }
        }
        
        public static string toc_filename {
            get {
                return ResourceManager.GetString("toc-filename", _resourceCulture);
            }
        }
        
        public static string toc_generate {
            get {
                return ResourceManager.GetString("toc-generate", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The toc-icon- keys differ only in their last part. toc_icon_position uses the same
        /// prefix and is looked up the same way as the others.
        /// </summary>
        public static string toc_icon_html_help {
            get {
                return ResourceManager.GetString("toc-icon-html-help", _resourceCulture);
            }
        }
        
        public static string toc_icon_java_help {
            get {
                return ResourceManager.GetString("toc-icon-java-help", _resourceCulture);
            }
        }
        
        public static string toc_icon_oracle_help {
            get {
                return ResourceManager.GetString("toc-icon-oracle-help", _resourceCulture);
            }
        }
        
        public static string toc_icon_position {
            get {
                return ResourceManager.GetString("toc-icon-position", _resourceCulture);
            }
        }
        
        public static string toc_icon_syvetia_help {
            get {
                return ResourceManager.GetString("toc-icon-syvetia-help", _resourceCulture);
            }
        }
        
        /// <summary>
        /// toc-level and use-toc-level further down are separate keys. The use- prefix makes a
        /// different string, so the two never share an entry.
        /// </summary>
        public static string toc_level {
            get {
                return ResourceManager.GetString("toc-level", _resourceCulture);
            }
        }
        
        public static string toc_page_style {
            get {
                return ResourceManager.GetString("toc-page-style", _resourceCulture);
            }
        }
        
        public static string toc_simple_name {
            get {
                return ResourceManager.GetString("toc-simple-name", _resourceCulture);
            }
        }
        
        public static string toc_style_prefix {
            get {
                return ResourceManager.GetString("toc-style-prefix", _resourceCulture);
            }
        }
        
        public static string toc_title_style {
            get {
                return ResourceManager.GetString("toc-title-style", _resourceCulture);
            }
        }
        
        /// <summary>
        /// toolbar-logo is followed by toolbar-logo-link-address, toolbar-logo-linked and
        /// toolbar-logo-override. Each is a separate entry, and the shorter key is not a prefix
        /// lookup for the longer ones.
        /// </summary>
        public static string toolbar_logo {
            get {
                return ResourceManager.GetString("toolbar-logo", _resourceCulture);
            }
        }
        
        public static string toolbar_logo_link_address {
            get {
                return ResourceManager.GetString("toolbar-logo-link-address", _resourceCulture);
            }
        }
        
        public static string toolbar_logo_linked {
            get {
                return ResourceManager.GetString("toolbar-logo-linked", _resourceCulture);
            }
        }
        
        public static string toolbar_logo_override {
            get {
                return ResourceManager.GetString("toolbar-logo-override", _resourceCulture);
            }
        }
        
        public static string toolbar_tabs {
            get {
                return ResourceManager.GetString("toolbar-tabs", _resourceCulture);
            }
        }
        
        /// <summary>
        /// top and topic are unrelated keys that sit next to each other only by their spelling.
        /// </summary>
        public static string top {
            get {
                return ResourceManager.GetString("top", _resourceCulture);
            }
        }
        
        public static string topic {
            get {
                return ResourceManager.GetString("topic", _resourceCulture);
            }
        }
        
        public static string topic_description {
            get {
                return ResourceManager.GetString("topic-description", _resourceCulture);
            }
        }
        
        public static string traditional {
            get {
                return ResourceManager.GetString("traditional", _resourceCulture);
            }
        }
        
        public static string transparent {
            get {
                return ResourceManager.GetString("transparent", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three treat-as- keys differ in their last part. treat-as-zero-width-space has five
        /// hyphens, and each one becomes an underscore in the property name.
        /// </summary>
        public static string treat_as_space {
            get {
                return ResourceManager.GetString("treat-as-space", _resourceCulture);
            }
        }
        
        public static string treat_as_word_space {
            get {
                return ResourceManager.GetString("treat-as-word-space", _resourceCulture);
            }
        }
        
        public static string treat_as_zero_width_space {
            get {
                return ResourceManager.GetString("treat-as-zero-width-space", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ultra-condensed and ultra-expanded keep the ultra- prefix as written, just as the x- and
        /// xx- keys do further down.
        /// </summary>
        public static string ultra_condensed {
            get {
                return ResourceManager.GetString("ultra-condensed", _resourceCulture);
            }
        }
        
        public static string ultra_expanded {
            get {
                return ResourceManager.GetString("ultra-expanded", _resourceCulture);
            }
        }
        
        /// <summary>
        /// unicode-bidi follows the same single-hyphen mapping, which gives unicode_bidi.
        /// </summary>
        public static string unicode_bidi {
            get {
                return ResourceManager.GetString("unicode-bidi", _resourceCulture);
            }
        }
        
        public static string uniform {
            get {
                return ResourceManager.GetString("uniform", _resourceCulture);
            }
        }
        
        public static string units {
            get {
                return ResourceManager.GetString("units", _resourceCulture);
            }
        }
        
        public static string unordered_list {
            get {
                return ResourceManager.GetString("unordered-list", _resourceCulture);
            }
        }
        
        public static string uppercase {
            get {
                return ResourceManager.GetString("uppercase", _resourceCulture);
            }
        }
        
        public static string url {
            get {
                return ResourceManager.GetString("url", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The eight use- keys run from use-character-styles to use-toc-level. use-numbering and
        /// use-numbering-toc are separate entries, so the longer key does not extend the shorter
        /// one's value.
        /// </summary>
        public static string use_character_styles {
            get {
                return ResourceManager.GetString("use-character-styles", _resourceCulture);
            }
        }
        
        public static string use_content {
            get {
                return ResourceManager.GetString("use-content", _resourceCulture);
            }
        }
        
        public static string use_document_value {
            get {
                return ResourceManager.GetString("use-document-value", _resourceCulture);
            }
        }
        
        public static string use_font_metrics {
            get {
                return ResourceManager.GetString("use-font-metrics", _resourceCulture);
            }
        }
        
        public static string use_numbering {
            get {
                return ResourceManager.GetString("use-numbering", _resourceCulture);
            }
        }
        
        public static string use_numbering_toc {
            get {
                return ResourceManager.GetString("use-numbering-toc", _resourceCulture);
            }
        }
        
        public static string use_script {
            get {
                return ResourceManager.GetString("use-script", _resourceCulture);
            }
        }
        
        public static string use_toc_level {
            get {
                return ResourceManager.GetString("use-toc-level", _resourceCulture);
            }
        }
        
        public static string variable {
            get {
                return ResourceManager.GetString("variable", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The untouched vertical-align key, as distinct from thead-vertical-align above.
        /// </summary>
        public static string vertical_align {
            get {
                return ResourceManager.GetString("vertical-align", _resourceCulture);
            }
        }
        
        public static string visibility {
            get {
                return ResourceManager.GetString("visibility", _resourceCulture);
            }
        }
        
        public static string visible {
            get {
                return ResourceManager.GetString("visible", _resourceCulture);
            }
        }
        
        public static string voice_family {
            get {
                return ResourceManager.GetString("voice-family", _resourceCulture);
            }
        }
        
        public static string volume {
            get {
                return ResourceManager.GetString("volume", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The "w-" prefix is part of the key string as it stands. It is unrelated to the "valrazo-"
        /// or "wiki-" families that follow.
        /// </summary>
        public static string w_resize {
            get {
                // The key keeps the letter w before the hyphen, as in the other one-letter
                // prefixes such as x- and z-.
                return ResourceManager.GetString("w-resize", _resourceCulture);
            }
        }
        
        public static string wait {
            get {
                return ResourceManager.GetString("wait", _resourceCulture);
            }
        }
        
        /// <summary>
        /// whatis-this and whatis-this-id treat whatis as one word in the key, so only the hyphens
        /// after it turn into underscores.
        /// </summary>
        public static string whatis_this {
            get {
                return ResourceManager.GetString("whatis-this", _resourceCulture);
            }
        }
        
        public static string whatis_this_id {
            get {
                return ResourceManager.GetString("whatis-this-id", _resourceCulture);
            }
        }
        
        public static string white {
            get {
                return ResourceManager.GetString("white", _resourceCulture);
            }
        }
        
        /// <summary>
        /// white-space-collapse and white-space-treatment each extend white-space by one part. All
        /// three are independent lookups.
        /// </summary>
        public static string white_space {
            get {
                return ResourceManager.GetString("white-space", _resourceCulture);
            }
        }
        
        public static string white_space_collapse {
            get {
                return ResourceManager.GetString("white-space-collapse", _resourceCulture);
            }
        }
        
        public static string white_space_treatment {
            get {
                return ResourceManager.GetString("white-space-treatment", _resourceCulture);
            }
        }
        
        public static string wider {
            get {
                return ResourceManager.GetString("wider", _resourceCulture);
            }
        }
        
        public static string widows {
            get {
                return ResourceManager.GetString("widows", _resourceCulture);
            }
        }
        
        public static string width {
            get {
                return ResourceManager.GetString("width", _resourceCulture);
            }
        }
        
        /// <summary>
        /// wiki is a key of its own, and the wiki- family that follows does not fall back to it.
        /// </summary>
        public static string wiki {
            get {
                return ResourceManager.GetString("wiki", _resourceCulture);
            }
        }
        
        public static string wiki_category {
            get {
                return ResourceManager.GetString("wiki-category", _resourceCulture);
            }
        }
        
        public static string wiki_comment {
            get {
                return ResourceManager.GetString("wiki-comment", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key carries the extra part confluence between wiki and parser. It is therefore a
        /// distinct entry from wiki-parser-block-options further down, which does not have that
        /// part.
        /// </summary>
        public static string wiki_confluence_parser_block_options {
            get {
                return ResourceManager.GetString("wiki-confluence-parser-block-options", _resourceCulture);
            }
        }
        
        public static string wiki_deployment_prefix {
            get {
                return ResourceManager.GetString("wiki-deployment-prefix", _resourceCulture);
            }
        }
        
        public static string wiki_heading_level {
            get {
                return ResourceManager.GetString("wiki-heading-level", _resourceCulture);
            }
        }
        
        public static string wiki_indent {
            get {
                return ResourceManager.GetString("wiki-indent", _resourceCulture);
            }
        }
        
        public static string wiki_list_level {
            get {
                return ResourceManager.GetString("wiki-list-level", _resourceCulture);
            }
        }
        
        public static string wiki_list_type {
            get {
                return ResourceManager.GetString("wiki-list-type", _resourceCulture);
            }
        }
        
        /// <summary>
        /// wiki-parser-block and wiki-parser-block-format are followed by 25 keys of the form
        /// wiki-parser-block-format-&lt;name&gt;, running from actionscript to xslt. Adding a name
        /// means adding both a property here and a resource entry with the matching key.
        /// </summary>
        public static string wiki_parser_block {
            get {
                return ResourceManager.GetString("wiki-parser-block", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format {
            get {
                return ResourceManager.GetString("wiki-parser-block-format", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_actionscript {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-actionscript", _resourceCulture);
            }
        }
        
        /// <summary>
        /// cplusplus is spelled as letters in both the key and the property name, so the
        /// hyphen-to-underscore change is the only difference between them.
        /// </summary>
        public static string wiki_parser_block_format_cplusplus {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-cplusplus", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_creole {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-creole", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_css {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-css", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_csv {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-csv", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_diff {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-diff", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_docbook {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-docbook", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_gettext {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-gettext", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_html {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-html", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_irc {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-irc", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_java {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-java", _resourceCulture);
            }
        }
        
        /// <summary>
        /// java and javascript are separate keys. The shorter name is not a prefix match for the
        /// longer one.
        /// </summary>
        public static string wiki_parser_block_format_javascript {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-javascript", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_latex {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-latex", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_pascal {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-pascal", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_perl {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-perl", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_php {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-php", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_plain {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-plain", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_python {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-python", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_rst {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-rst", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_ruby {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-ruby", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_sql {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-sql", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_tex {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-tex", _resourceCulture);
            }
        }
        
        /// <summary>
        /// wiki appears twice in this key, once as the family stem and once as the format name. The
        /// two parts are independent pieces of the one string, wiki-parser-block-format-wiki.
        /// </summary>
        public static string wiki_parser_block_format_wiki {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-wiki", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_xml {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-xml", _resourceCulture);
            }
        }
        
        public static string wiki_parser_block_format_xslt {
            get {
                return ResourceManager.GetString("wiki-parser-block-format-xslt", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no confluence part, unlike wiki-confluence-parser-block-options above.
        /// </summary>
        public static string wiki_parser_block_options {
            get {
                return ResourceManager.GetString("wiki-parser-block-options", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Four hyphens in the key become four underscores, which gives
        /// wiki_process_as_page_extensions.
        /// </summary>
        public static string wiki_process_as_page_extensions {
            get {
                return ResourceManager.GetString("wiki-process-as-page-extensions", _resourceCulture);
            }
        }
        
        public static string window_type {
            get {
                return ResourceManager.GetString("window-type", _resourceCulture);
            }
        }
        
        /// <summary>
        /// winhelp is followed by winhelp-custom-map-file and winhelp-hlp-title. Each is looked up
        /// on its own, and the bare key is not consulted for them.
        /// </summary>
        public static string winhelp {
            get {
                return ResourceManager.GetString("winhelp", _resourceCulture);
            }
        }
        
        public static string winhelp_custom_map_file {
            get {
                return ResourceManager.GetString("winhelp-custom-map-file", _resourceCulture);
            }
        }
        
        public static string winhelp_hlp_title {
            get {
                return ResourceManager.GetString("winhelp-hlp-title", _resourceCulture);
            }
        }
        
        /// <summary>
        /// word-spacing is a separate key from the thead-spacing- keys above, and it carries no
        /// side suffix.
        /// </summary>
        public static string word_spacing {
            get {
                return ResourceManager.GetString("word-spacing", _resourceCulture);
            }
        }
        
        public static string wrap {
            get {
                return ResourceManager.GetString("wrap", _resourceCulture);
            }
        }
        
        /// <summary>
        /// wrap and wrap-option are distinct entries, and reading one never returns the other.
        /// </summary>
        public static string wrap_option {
            get {
                return ResourceManager.GetString("wrap-option", _resourceCulture);
            }
        }
        
        public static string writing_mode {
            get {
                return ResourceManager.GetString("writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Properties from valrazo through valrazo_theme_lobby_red share the "valrazo-" stem. The
        /// accessibility value keys ask, false and true are spelled out as words inside the key,
        /// not as bool values, so callers compare or display strings.
        /// </summary>
        public static string valrazo {
            get {
                // The bare valrazo key is separate from every valrazo- entry. Reading
                // valrazo_skin, for example, never consults it.
                return ResourceManager.GetString("valrazo", _resourceCulture);
            }
        }
        
        public static string valrazo_accessibility {
            get {
                return ResourceManager.GetString("valrazo-accessibility", _resourceCulture);
            }
        }
        
        public static string valrazo_accessibility_ask {
            get {
                return ResourceManager.GetString("valrazo-accessibility-ask", _resourceCulture);
            }
        }
        
        public static string valrazo_accessibility_false {
            get {
                return ResourceManager.GetString("valrazo-accessibility-false", _resourceCulture);
            }
        }
        
        public static string valrazo_accessibility_true {
            get {
                return ResourceManager.GetString("valrazo-accessibility-true", _resourceCulture);
            }
        }
        
        /// <summary>
        /// valrazo-bookmark is an independent key that shares only the stem with the entries around
        /// it.
        /// </summary>
        public static string valrazo_bookmark {
            get {
                return ResourceManager.GetString("valrazo-bookmark", _resourceCulture);
            }
        }
        
        /// <summary>
        /// daystoexpire is one run-together word inside the key, so only the hyphens before and
        /// after it become underscores, which gives valrazo_cookie_daystoexpire.
        /// </summary>
        public static string valrazo_cookie_daystoexpire {
            get {
                return ResourceManager.GetString("valrazo-cookie-daystoexpire", _resourceCulture);
            }
        }
        
        public static string valrazo_cookie_id {
            get {
                return ResourceManager.GetString("valrazo-cookie-id", _resourceCulture);
            }
        }
        
        public static string valrazo_cookies {
            get {
                return ResourceManager.GetString("valrazo-cookies", _resourceCulture);
            }
        }
        
        public static string valrazo_entry {
            get {
                return ResourceManager.GetString("valrazo-entry", _resourceCulture);
            }
        }
        
        public static string valrazo_favorites {
            get {
                return ResourceManager.GetString("valrazo-favorites", _resourceCulture);
            }
        }
        
        /// <summary>
        /// valrazo-merge-group and valrazo-merge-order are two entries that share the merge part,
        /// with no link between their values.
        /// </summary>
        public static string valrazo_merge_group {
            get {
                return ResourceManager.GetString("valrazo-merge-group", _resourceCulture);
            }
        }
        
        public static string valrazo_merge_order {
            get {
                return ResourceManager.GetString("valrazo-merge-order", _resourceCulture);
            }
        }
        
        public static string valrazo_pdf {
            get {
                return ResourceManager.GetString("valrazo-pdf", _resourceCulture);
            }
        }
        
        public static string valrazo_previous_next {
            get {
                return ResourceManager.GetString("valrazo-previous-next", _resourceCulture);
            }
        }
        
        public static string valrazo_print {
            get {
                return ResourceManager.GetString("valrazo-print", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The related-topics keys end in -icon and -inline. Each property reads only its own
        /// entry.
        /// </summary>
        public static string valrazo_related_topics_icon {
            get {
                return ResourceManager.GetString("valrazo-related-topics-icon", _resourceCulture);
            }
        }
        
        public static string valrazo_related_topics_inline {
            get {
                return ResourceManager.GetString("valrazo-related-topics-inline", _resourceCulture);
            }
        }
        
        public static string valrazo_search {
            get {
                return ResourceManager.GetString("valrazo-search", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key valrazo-show-first-document has four hyphens, and all four become underscores in
        /// the property name.
        /// </summary>
        public static string valrazo_show_first_document {
            get {
                return ResourceManager.GetString("valrazo-show-first-document", _resourceCulture);
            }
        }
        
        public static string valrazo_skin {
            get {
                return ResourceManager.GetString("valrazo-skin", _resourceCulture);
            }
        }
        
        /// <summary>
        /// valrazo-sync-toc places toc at the end of the key, unlike the toc- keys above, so it
        /// belongs to the valrazo- stem and not to the toc- group.
        /// </summary>
        public static string valrazo_sync_toc {
            get {
                return ResourceManager.GetString("valrazo-sync-toc", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Theme keys follow the pattern valrazo-theme-&lt;family&gt;-&lt;color&gt;. There are four
        /// families (aero, architect, freeform, lobby) and four colors (blue, gray, green, red),
        /// which makes sixteen entries. Adding a family or a color means adding a property and a
        /// resource entry for each new combination, for example four new entries for one new
        /// family.
        /// </summary>
        public static string valrazo_theme_aero_blue {
            get {
                return ResourceManager.GetString("valrazo-theme-aero-blue", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_aero_gray {
            get {
                return ResourceManager.GetString("valrazo-theme-aero-gray", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_aero_green {
            get {
                return ResourceManager.GetString("valrazo-theme-aero-green", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_aero_red {
            get {
                return ResourceManager.GetString("valrazo-theme-aero-red", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The architect family repeats the same four colors as aero, which gives keys such as
        /// valrazo-theme-architect-blue.
        /// </summary>
        public static string valrazo_theme_architect_blue {
            get {
                return ResourceManager.GetString("valrazo-theme-architect-blue", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_architect_gray {
            get {
                return ResourceManager.GetString("valrazo-theme-architect-gray", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_architect_green {
            get {
                return ResourceManager.GetString("valrazo-theme-architect-green", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_architect_red {
            get {
                return ResourceManager.GetString("valrazo-theme-architect-red", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The freeform family also uses the four colors blue, gray, green and red.
        /// </summary>
        public static string valrazo_theme_freeform_blue {
            get {
                return ResourceManager.GetString("valrazo-theme-freeform-blue", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_freeform_gray {
            get {
                return ResourceManager.GetString("valrazo-theme-freeform-gray", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_freeform_green {
            get {
                return ResourceManager.GetString("valrazo-theme-freeform-green", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_freeform_red {
            get {
                return ResourceManager.GetString("valrazo-theme-freeform-red", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The lobby family closes the theme grid, and valrazo-theme-lobby-red is its last
        /// combination.
        /// </summary>
        public static string valrazo_theme_lobby_blue {
            get {
                return ResourceManager.GetString("valrazo-theme-lobby-blue", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_lobby_gray {
            get {
                return ResourceManager.GetString("valrazo-theme-lobby-gray", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_lobby_green {
            get {
                return ResourceManager.GetString("valrazo-theme-lobby-green", _resourceCulture);
            }
        }
        
        public static string valrazo_theme_lobby_red {
            get {
                return ResourceManager.GetString("valrazo-theme-lobby-red", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The x- keys keep the one-letter prefix as written: x-fast, x-high, x-large, x-loud,
        /// x-low, x-slow, x-small and x-soft. Each becomes an x_ property name.
        /// </summary>
        public static string x_fast {
            get {
                return ResourceManager.GetString("x-fast", _resourceCulture);
            }
        }
        
        public static string x_high {
            get {
                return ResourceManager.GetString("x-high", _resourceCulture);
            }
        }
        
        /// <summary>
        /// x-large and xx-large further down are two distinct keys. Neither is derived from the
        /// other.
        /// </summary>
        public static string x_large {
            get {
                return ResourceManager.GetString("x-large", _resourceCulture);
            }
        }
        
        public static string x_loud {
            get {
                return ResourceManager.GetString("x-loud", _resourceCulture);
            }
        }
        
        public static string x_low {
            get {
                return ResourceManager.GetString("x-low", _resourceCulture);
            }
        }
        
        public static string x_slow {
            get {
                return ResourceManager.GetString("x-slow", _resourceCulture);
            }
        }
        
        public static string x_small {
            get {
                return ResourceManager.GetString("x-small", _resourceCulture);
            }
        }
        
        public static string x_soft {
            get {
                return ResourceManager.GetString("x-soft", _resourceCulture);
            }
        }
        
        public static string Xml_Adapter {
            get {
                // Unlike the rest of these keys, this one contains a space and capital letters.
                // The property name turns the space into an underscore and keeps the capitals, so
                // the literal must stay exactly "Xml Adapter" for the lookup to find its entry.
                return ResourceManager.GetString("Xml Adapter", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The xsl- keys keep the xsl- prefix. For example, xsl-max-width and the plain width key
        /// above are separate entries.
        /// </summary>
        public static string xsl_clear {
            get {
                return ResourceManager.GetString("xsl-clear", _resourceCulture);
            }
        }
        
        public static string xsl_float {
            get {
                return ResourceManager.GetString("xsl-float", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The min and max keys pair with height and width, which gives four entries:
        /// xsl-max-height, xsl-max-width, xsl-min-height and xsl-min-width.
        /// </summary>
        public static string xsl_max_height {
            get {
                return ResourceManager.GetString("xsl-max-height", _resourceCulture);
            }
        }
        
        public static string xsl_max_width {
            get {
                return ResourceManager.GetString("xsl-max-width", _resourceCulture);
            }
        }
        
        public static string xsl_min_height {
            get {
                return ResourceManager.GetString("xsl-min-height", _resourceCulture);
            }
        }
        
        public static string xsl_min_width {
            get {
                return ResourceManager.GetString("xsl-min-width", _resourceCulture);
            }
        }
        
        public static string xsl_text_align {
            get {
                return ResourceManager.GetString("xsl-text-align", _resourceCulture);
            }
        }
        
        /// <summary>
        /// xx-large and xx-small keep the doubled prefix, so their property names begin with xx_.
        /// </summary>
        public static string xx_large {
            get {
                return ResourceManager.GetString("xx-large", _resourceCulture);
            }
        }
        
        public static string xx_small {
            get {
                return ResourceManager.GetString("xx-small", _resourceCulture);
            }
        }
        
        /// <summary>
        /// yellow is a single-word key with no hyphen, so the property name matches it unchanged.
        /// </summary>
        public static string yellow {
            get {
                return ResourceManager.GetString("yellow", _resourceCulture);
            }
        }
        
        /// <summary>
        /// z-index maps to z_index by the same hyphen-to-underscore rule.
        /// </summary>
        public static string z_index {
            get {
                return ResourceManager.GetString("z-index", _resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591

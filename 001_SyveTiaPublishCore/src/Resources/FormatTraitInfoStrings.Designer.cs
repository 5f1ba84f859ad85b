namespace SyveTia.Publish.Core.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public partial class FormatTraitInfoStrings
    {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public FormatTraitInfoStrings()
        {
        }
        
        public static object InternalSyncObject
        {
            get
            {
                if (((_internalSyncObject == null)))
                {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (((_resourceManager == null)))
                {
                    lock (InternalSyncObject)
                    {
                        if (((_resourceManager == null)))
                        {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("SyveTia.Publish.Core.Resources.FormatTraitInfoStrings", typeof(FormatTraitInfoStrings).Assembly));
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                _resourceCulture = value;
            }
        }

        public static string _break
        {
            get { return ResourceManager.GetString("break", _resourceCulture); }
        }

        public static string _continue
        {
            get { return ResourceManager.GetString("continue", _resourceCulture); }
        }

        public static string _default
        {
            get { return ResourceManager.GetString("default", _resourceCulture); }
        }

        public static string _double
        {
            get { return ResourceManager.GetString("double", _resourceCulture); }
        }

        public static string _fixed
        {
            get { return ResourceManager.GetString("fixed", _resourceCulture); }
        }

        public static string _float
        {
            get { return ResourceManager.GetString("float", _resourceCulture); }
        }

        public static string _static
        {
            get { return ResourceManager.GetString("static", _resourceCulture); }
        }

        public static string _WWAutomatic_
        {
            get { return ResourceManager.GetString("{WWAutomatic}", _resourceCulture); }
        }

        public static string abbreviation
        {
            get { return ResourceManager.GetString("abbreviation", _resourceCulture); }
        }

        public static string above
        {
            get { return ResourceManager.GetString("above", _resourceCulture); }
        }

        public static string absolute
        {
            get { return ResourceManager.GetString("absolute", _resourceCulture); }
        }

        public static string absolute_position
        {
            get { return ResourceManager.GetString("absolute-position", _resourceCulture); }
        }

        public static string accessibility
        {
            get { return ResourceManager.GetString("accessibility", _resourceCulture); }
        }

        public static string accessibility_image_alt_tags
        {
            get { return ResourceManager.GetString("accessibility-image-alt-tags", _resourceCulture); }
        }

        public static string accessibility_image_d_links
        {
            get { return ResourceManager.GetString("accessibility-image-d-links", _resourceCulture); }
        }

        public static string accessibility_image_long_descriptions
        {
            get { return ResourceManager.GetString("accessibility-image-long-descriptions", _resourceCulture); }
        }

        public static string accessibility_image_map_alt_tags
        {
            get { return ResourceManager.GetString("accessibility-image-map-alt-tags", _resourceCulture); }
        }

        public static string accessibility_report
        {
            get { return ResourceManager.GetString("accessibility-report", _resourceCulture); }
        }

        public static string accessibility_skip_navigation_link
        {
            get { return ResourceManager.GetString("accessibility-skip-navigation-link", _resourceCulture); }
        }

        public static string accessibility_table_summaries
        {
            get { return ResourceManager.GetString("accessibility-table-summaries", _resourceCulture); }
        }

        public static string accessibilty
        {
            get { return ResourceManager.GetString("accessibilty", _resourceCulture); }
        }

        public static string acronym
        {
            get { return ResourceManager.GetString("acronym", _resourceCulture); }
        }

        public static string additional_css_classes
        {
            get { return ResourceManager.GetString("additional-css-classes", _resourceCulture); }
        }

        public static string Adobe_FrameMaker
        {
            get { return ResourceManager.GetString("Adobe FrameMaker", _resourceCulture); }
        }

        public static string advanced
        {
            get { return ResourceManager.GetString("advanced", _resourceCulture); }
        }

        public static string after
        {
            get { return ResourceManager.GetString("after", _resourceCulture); }
        }

        public static string after_edge
        {
            get { return ResourceManager.GetString("after-edge", _resourceCulture); }
        }

        public static string ai_assistant_generate
        {
            get { return ResourceManager.GetString("ai-assistant-generate", _resourceCulture); }
        }

        public static string ai_assistant_id
        {
            get { return ResourceManager.GetString("ai-assistant-id", _resourceCulture); }
        }

        public static string ai_assistant_knowledge_base_generate
        {
            get { return ResourceManager.GetString("ai-assistant-knowledge-base-generate", _resourceCulture); }
        }

        public static string alignment_adjust
        {
            get { return ResourceManager.GetString("alignment-adjust", _resourceCulture); }
        }

        public static string alignment_baseline
        {
            get { return ResourceManager.GetString("alignment-baseline", _resourceCulture); }
        }

        public static string alignment_shift
        {
            get { return ResourceManager.GetString("alignment-shift", _resourceCulture); }
        }

        public static string alink
        {
            get { return ResourceManager.GetString("alink", _resourceCulture); }
        }

        public static string alink_keywords
        {
            get { return ResourceManager.GetString("alink-keywords", _resourceCulture); }
        }

        public static string alink_link_display_type
        {
            get { return ResourceManager.GetString("alink-link-display-type", _resourceCulture); }
        }

        public static string alink_link_keywords
        {
            get { return ResourceManager.GetString("alink-link-keywords", _resourceCulture); }
        }

        public static string alink_link_window_type
        {
            get { return ResourceManager.GetString("alink-link-window-type", _resourceCulture); }
        }

        public static string all
        {
            get { return ResourceManager.GetString("all", _resourceCulture); }
        }

        public static string alphabetic
        {
            get { return ResourceManager.GetString("alphabetic", _resourceCulture); }
        }

        public static string alternate_background_attachment
        {
            get { return ResourceManager.GetString("alternate-background-attachment", _resourceCulture); }
        }

        public static string alternate_background_color
        {
            get { return ResourceManager.GetString("alternate-background-color", _resourceCulture); }
        }

        public static string alternate_background_image
        {
            get { return ResourceManager.GetString("alternate-background-image", _resourceCulture); }
        }

        public static string alternate_background_period
        {
            get { return ResourceManager.GetString("alternate-background-period", _resourceCulture); }
        }

        public static string alternate_background_position_horizontal
        {
            get { return ResourceManager.GetString("alternate-background-position-horizontal", _resourceCulture); }
        }

        public static string alternate_background_position_vertical
        {
            get { return ResourceManager.GetString("alternate-background-position-vertical", _resourceCulture); }
        }

        public static string alternate_background_repeat
        {
            get { return ResourceManager.GetString("alternate-background-repeat", _resourceCulture); }
        }

        public static string alternate_toc_title
        {
            get { return ResourceManager.GetString("alternate-toc-title", _resourceCulture); }
        }

        public static string always
        {
            get { return ResourceManager.GetString("always", _resourceCulture); }
        }

        public static string analytics
        {
            get { return ResourceManager.GetString("analytics", _resourceCulture); }
        }

        public static string append
        {
            get { return ResourceManager.GetString("append", _resourceCulture); }
        }

        public static string append_no_output
        {
            get { return ResourceManager.GetString("append-no-output", _resourceCulture); }
        }

        public static string aqua
        {
            get { return ResourceManager.GetString("aqua", _resourceCulture); }
        }

        public static string aural
        {
            get { return ResourceManager.GetString("aural", _resourceCulture); }
        }

        public static string auto
        {
            get { return ResourceManager.GetString("auto", _resourceCulture); }
        }

        public static string auto_detect
        {
            get { return ResourceManager.GetString("auto-detect", _resourceCulture); }
        }

        public static string auto_even
        {
            get { return ResourceManager.GetString("auto-even", _resourceCulture); }
        }

        public static string auto_odd
        {
            get { return ResourceManager.GetString("auto-odd", _resourceCulture); }
        }

        public static string avoid
        {
            get { return ResourceManager.GetString("avoid", _resourceCulture); }
        }

        public static string azimuth
        {
            get { return ResourceManager.GetString("azimuth", _resourceCulture); }
        }

        public static string background
        {
            get { return ResourceManager.GetString("background", _resourceCulture); }
        }

        public static string background_attachment
        {
            get { return ResourceManager.GetString("background-attachment", _resourceCulture); }
        }

        public static string background_color
        {
            get { return ResourceManager.GetString("background-color", _resourceCulture); }
        }

        public static string background_image
        {
            get { return ResourceManager.GetString("background-image", _resourceCulture); }
        }

        public static string background_period
        {
            get { return ResourceManager.GetString("background-period", _resourceCulture); }
        }

        public static string background_position_horizontal
        {
            get { return ResourceManager.GetString("background-position-horizontal", _resourceCulture); }
        }

        public static string background_position_vertical
        {
            get { return ResourceManager.GetString("background-position-vertical", _resourceCulture); }
        }

        public static string background_repeat
        {
            get { return ResourceManager.GetString("background-repeat", _resourceCulture); }
        }

        public static string baggage
        {
            get { return ResourceManager.GetString("baggage", _resourceCulture); }
        }

        public static string baggage_file_target
        {
            get { return ResourceManager.GetString("baggage-file-target", _resourceCulture); }
        }

        public static string baggage_files_list
        {
            get { return ResourceManager.GetString("baggage-files-list", _resourceCulture); }
        }

        public static string baggage_group_name
        {
            get { return ResourceManager.GetString("baggage-group-name", _resourceCulture); }
        }

        public static string baseline
        {
            get { return ResourceManager.GetString("baseline", _resourceCulture); }
        }

        public static string baseline_shift
        {
            get { return ResourceManager.GetString("baseline-shift", _resourceCulture); }
        }

        public static string basic_html
        {
            get { return ResourceManager.GetString("basic-html", _resourceCulture); }
        }

        public static string before
        {
            get { return ResourceManager.GetString("before", _resourceCulture); }
        }

        public static string before_edge
        {
            get { return ResourceManager.GetString("before-edge", _resourceCulture); }
        }

        public static string behind
        {
            get { return ResourceManager.GetString("behind", _resourceCulture); }
        }

        public static string below
        {
            get { return ResourceManager.GetString("below", _resourceCulture); }
        }

        public static string bidi_override
        {
            get { return ResourceManager.GetString("bidi-override", _resourceCulture); }
        }

        public static string black
        {
            get { return ResourceManager.GetString("black", _resourceCulture); }
        }

        public static string block
        {
            get { return ResourceManager.GetString("block", _resourceCulture); }
        }

        public static string block_progression_dimension
        {
            get { return ResourceManager.GetString("block-progression-dimension", _resourceCulture); }
        }

        public static string blockquote
        {
            get { return ResourceManager.GetString("blockquote", _resourceCulture); }
        }

        public static string blue
        {
            get { return ResourceManager.GetString("blue", _resourceCulture); }
        }

        public static string bmp
        {
            get { return ResourceManager.GetString("bmp", _resourceCulture); }
        }

        public static string bold
        {
            get { return ResourceManager.GetString("bold", _resourceCulture); }
        }

        public static string bolder
        {
            get { return ResourceManager.GetString("bolder", _resourceCulture); }
        }

        public static string boolean_false
        {
            get { return ResourceManager.GetString("boolean-false", _resourceCulture); }
        }

        public static string boolean_true
        {
            get { return ResourceManager.GetString("boolean-true", _resourceCulture); }
        }

        public static string border
        {
            get { return ResourceManager.GetString("border", _resourceCulture); }
        }

        public static string border_bottom_color
        {
            get { return ResourceManager.GetString("border-bottom-color", _resourceCulture); }
        }

        public static string border_bottom_style
        {
            get { return ResourceManager.GetString("border-bottom-style", _resourceCulture); }
        }

        public static string border_bottom_width
        {
            get { return ResourceManager.GetString("border-bottom-width", _resourceCulture); }
        }

        public static string border_left_color
        {
            get { return ResourceManager.GetString("border-left-color", _resourceCulture); }
        }

        public static string border_left_style
        {
            get { return ResourceManager.GetString("border-left-style", _resourceCulture); }
        }

        public static string border_left_width
        {
            get { return ResourceManager.GetString("border-left-width", _resourceCulture); }
        }

        public static string border_right_color
        {
            get { return ResourceManager.GetString("border-right-color", _resourceCulture); }
        }

        public static string border_right_style
        {
            get { return ResourceManager.GetString("border-right-style", _resourceCulture); }
        }

        public static string border_right_width
        {
            get { return ResourceManager.GetString("border-right-width", _resourceCulture); }
        }

        public static string border_top_color
        {
            get { return ResourceManager.GetString("border-top-color", _resourceCulture); }
        }

        public static string border_top_style
        {
            get { return ResourceManager.GetString("border-top-style", _resourceCulture); }
        }

        public static string border_top_width
        {
            get { return ResourceManager.GetString("border-top-width", _resourceCulture); }
        }

        public static string both
        {
            get { return ResourceManager.GetString("both", _resourceCulture); }
        }

        public static string bottom
        {
            get { return ResourceManager.GetString("bottom", _resourceCulture); }
        }

        public static string breadcrumbs_bottom_alignment
        {
            get { return ResourceManager.GetString("breadcrumbs-bottom-alignment", _resourceCulture); }
        }

        public static string breadcrumbs_bottom_generate
        {
            get { return ResourceManager.GetString("breadcrumbs-bottom-generate", _resourceCulture); }
        }

        public static string breadcrumbs_generate
        {
            get { return ResourceManager.GetString("breadcrumbs-generate", _resourceCulture); }
        }

        public static string breadcrumbs_separator
        {
            get { return ResourceManager.GetString("breadcrumbs-separator", _resourceCulture); }
        }

        public static string breadcrumbs_top_alignment
        {
            get { return ResourceManager.GetString("breadcrumbs-top-alignment", _resourceCulture); }
        }

        public static string breadcrumbs_top_generate
        {
            get { return ResourceManager.GetString("breadcrumbs-top-generate", _resourceCulture); }
        }

        public static string break_after
        {
            get { return ResourceManager.GetString("break-after", _resourceCulture); }
        }

        public static string break_before
        {
            get { return ResourceManager.GetString("break-before", _resourceCulture); }
        }

        public static string bt_lr
        {
            get { return ResourceManager.GetString("bt-lr", _resourceCulture); }
        }

        public static string bt_rl
        {
            get { return ResourceManager.GetString("bt-rl", _resourceCulture); }
        }

        public static string bullet
        {
            get { return ResourceManager.GetString("bullet", _resourceCulture); }
        }

        public static string button_home
        {
            get { return ResourceManager.GetString("button-home", _resourceCulture); }
        }

        public static string button_print
        {
            get { return ResourceManager.GetString("button-print", _resourceCulture); }
        }

        public static string by_reference
        {
            get { return ResourceManager.GetString("by-reference", _resourceCulture); }
        }

        public static string by_reference_graphics
        {
            get { return ResourceManager.GetString("by-reference-graphics", _resourceCulture); }
        }

        public static string by_reference_use_document_dimensions
        {
            get { return ResourceManager.GetString("by-reference-use-document-dimensions", _resourceCulture); }
        }

        public static string by_reference_vector
        {
            get { return ResourceManager.GetString("by-reference-vector", _resourceCulture); }
        }

        public static string calculate
        {
            get { return ResourceManager.GetString("calculate", _resourceCulture); }
        }

        public static string camelcase
        {
            get { return ResourceManager.GetString("camelcase", _resourceCulture); }
        }

        public static string capitalize
        {
            get { return ResourceManager.GetString("capitalize", _resourceCulture); }
        }

        public static string caption_margin
        {
            get { return ResourceManager.GetString("caption-margin", _resourceCulture); }
        }

        public static string caption_side
        {
            get { return ResourceManager.GetString("caption-side", _resourceCulture); }
        }

        public static string category_closed_image
        {
            get { return ResourceManager.GetString("category-closed-image", _resourceCulture); }
        }

        public static string category_open_image
        {
            get { return ResourceManager.GetString("category-open-image", _resourceCulture); }
        }

        public static string cell
        {
            get { return ResourceManager.GetString("cell", _resourceCulture); }
        }

        public static string center
        {
            get { return ResourceManager.GetString("center", _resourceCulture); }
        }

        public static string center_left
        {
            get { return ResourceManager.GetString("center-left", _resourceCulture); }
        }

        public static string center_right
        {
            get { return ResourceManager.GetString("center-right", _resourceCulture); }
        }

        public static string central
        {
            get { return ResourceManager.GetString("central", _resourceCulture); }
        }

        public static string character_by_character
        {
            get { return ResourceManager.GetString("character-by-character", _resourceCulture); }
        }

        public static string citation
        {
            get { return ResourceManager.GetString("citation", _resourceCulture); }
        }

        public static string clear
        {
            get { return ResourceManager.GetString("clear", _resourceCulture); }
        }

        public static string clip_bottom
        {
            get { return ResourceManager.GetString("clip-bottom", _resourceCulture); }
        }

        public static string clip_left
        {
            get { return ResourceManager.GetString("clip-left", _resourceCulture); }
        }

        public static string clip_right
        {
            get { return ResourceManager.GetString("clip-right", _resourceCulture); }
        }

        public static string clip_top
        {
            get { return ResourceManager.GetString("clip-top", _resourceCulture); }
        }

        public static string close
        {
            get { return ResourceManager.GetString("close", _resourceCulture); }
        }

        public static string code
        {
            get { return ResourceManager.GetString("code", _resourceCulture); }
        }

        public static string code_fence
        {
            get { return ResourceManager.GetString("code-fence", _resourceCulture); }
        }

        public static string collapse
        {
            get { return ResourceManager.GetString("collapse", _resourceCulture); }
        }

        public static string color
        {
            get { return ResourceManager.GetString("color", _resourceCulture); }
        }

        public static string color_depth
        {
            get { return ResourceManager.GetString("color-depth", _resourceCulture); }
        }

        public static string color_rgb
        {
            get { return ResourceManager.GetString("color-rgb", _resourceCulture); }
        }

        public static string column
        {
            get { return ResourceManager.GetString("column", _resourceCulture); }
        }

        public static string company_copyright
        {
            get { return ResourceManager.GetString("company-copyright", _resourceCulture); }
        }

        public static string company_email
        {
            get { return ResourceManager.GetString("company-email", _resourceCulture); }
        }

        public static string company_fax
        {
            get { return ResourceManager.GetString("company-fax", _resourceCulture); }
        }

        public static string company_info
        {
            get { return ResourceManager.GetString("company-info", _resourceCulture); }
        }

        public static string company_info_bottom_alignment
        {
            get { return ResourceManager.GetString("company-info-bottom-alignment", _resourceCulture); }
        }

        public static string company_info_bottom_generate
        {
            get { return ResourceManager.GetString("company-info-bottom-generate", _resourceCulture); }
        }

        public static string company_info_top_alignment
        {
            get { return ResourceManager.GetString("company-info-top-alignment", _resourceCulture); }
        }

        public static string company_info_top_generate
        {
            get { return ResourceManager.GetString("company-info-top-generate", _resourceCulture); }
        }

        public static string company_link
        {
            get { return ResourceManager.GetString("company-link", _resourceCulture); }
        }

        public static string company_logo_src
        {
            get { return ResourceManager.GetString("company-logo-src", _resourceCulture); }
        }

        public static string company_name
        {
            get { return ResourceManager.GetString("company-name", _resourceCulture); }
        }

        public static string company_phone
        {
            get { return ResourceManager.GetString("company-phone", _resourceCulture); }
        }

        public static string condensed
        {
            get { return ResourceManager.GetString("condensed", _resourceCulture); }
        }

        public static string connect
        {
            get { return ResourceManager.GetString("connect", _resourceCulture); }
        }

        public static string connect_api_valrazo
        {
            get { return ResourceManager.GetString("connect-api-valrazo", _resourceCulture); }
        }

        public static string connect_browser_tab_icon
        {
            get { return ResourceManager.GetString("connect-browser-tab-icon", _resourceCulture); }
        }

        public static string connect_browser_tab_title
        {
            get { return ResourceManager.GetString("connect-browser-tab-title", _resourceCulture); }
        }

        public static string connect_entry
        {
            get { return ResourceManager.GetString("connect-entry", _resourceCulture); }
        }

        public static string connect_lightbox_large_images
        {
            get { return ResourceManager.GetString("connect-lightbox-large-images", _resourceCulture); }
        }

        public static string connect_minimum_page_height
        {
            get { return ResourceManager.GetString("connect-minimum-page-height", _resourceCulture); }
        }

        public static string connect_navigation_minimum_page_width
        {
            get { return ResourceManager.GetString("connect-navigation-minimum-page-width", _resourceCulture); }
        }

        public static string connect_navigation_width
        {
            get { return ResourceManager.GetString("connect-navigation-width", _resourceCulture); }
        }

        public static string connect_page_style
        {
            get { return ResourceManager.GetString("connect-page-style", _resourceCulture); }
        }

        public static string connect_plugin_skin
        {
            get { return ResourceManager.GetString("connect-plugin-skin", _resourceCulture); }
        }

        public static string connect_url_maps
        {
            get { return ResourceManager.GetString("connect-url-maps", _resourceCulture); }
        }

        public static string connect_url_maps_name
        {
            get { return ResourceManager.GetString("connect-url-maps-name", _resourceCulture); }
        }

        public static string content_height
        {
            get { return ResourceManager.GetString("content-height", _resourceCulture); }
        }

        public static string content_page_style
        {
            get { return ResourceManager.GetString("content-page-style", _resourceCulture); }
        }

        public static string content_type
        {
            get { return ResourceManager.GetString("content-type", _resourceCulture); }
        }

        public static string content_width
        {
            get { return ResourceManager.GetString("content-width", _resourceCulture); }
        }

        public static string context_plugin
        {
            get { return ResourceManager.GetString("context-plugin", _resourceCulture); }
        }

        public static string continuous
        {
            get { return ResourceManager.GetString("continuous", _resourceCulture); }
        }

        public static string control_in_sass
        {
            get { return ResourceManager.GetString("control-in-sass", _resourceCulture); }
        }

        public static string copy_baggage_file_dependents
        {
            get { return ResourceManager.GetString("copy-baggage-file-dependents", _resourceCulture); }
        }

        public static string country
        {
            get { return ResourceManager.GetString("country", _resourceCulture); }
        }

        public static string cover
        {
            get { return ResourceManager.GetString("cover", _resourceCulture); }
        }

        public static string cover_filename
        {
            get { return ResourceManager.GetString("cover-filename", _resourceCulture); }
        }

        public static string cover_image
        {
            get { return ResourceManager.GetString("cover-image", _resourceCulture); }
        }

        public static string cover_page_style
        {
            get { return ResourceManager.GetString("cover-page-style", _resourceCulture); }
        }

        public static string create_standalone_group
        {
            get { return ResourceManager.GetString("create-standalone-group", _resourceCulture); }
        }

        public static string crosshair
        {
            get { return ResourceManager.GetString("crosshair", _resourceCulture); }
        }

        public static string cue_after
        {
            get { return ResourceManager.GetString("cue-after", _resourceCulture); }
        }

        public static string cue_before
        {
            get { return ResourceManager.GetString("cue-before", _resourceCulture); }
        }

        public static string cursor
        {
            get { return ResourceManager.GetString("cursor", _resourceCulture); }
        }

        public static string custom
        {
            get { return ResourceManager.GetString("custom", _resourceCulture); }
        }

        public static string dashed
        {
            get { return ResourceManager.GetString("dashed", _resourceCulture); }
        }

        public static string define
        {
            get { return ResourceManager.GetString("define", _resourceCulture); }
        }

        public static string define_no_output
        {
            get { return ResourceManager.GetString("define-no-output", _resourceCulture); }
        }

        public static string description
        {
            get { return ResourceManager.GetString("description", _resourceCulture); }
        }

        public static string digits
        {
            get { return ResourceManager.GetString("digits", _resourceCulture); }
        }

        public static string direction
        {
            get { return ResourceManager.GetString("direction", _resourceCulture); }
        }

        public static string display
        {
            get { return ResourceManager.GetString("display", _resourceCulture); }
        }

        public static string display_align
        {
            get { return ResourceManager.GetString("display-align", _resourceCulture); }
        }

        public static string dita_abbreviated_form_scope
        {
            get { return ResourceManager.GetString("dita-abbreviated-form-scope", _resourceCulture); }
        }

        public static string dita_chapter
        {
            get { return ResourceManager.GetString("dita-chapter", _resourceCulture); }
        }

        public static string dita_combine_character_styles
        {
            get { return ResourceManager.GetString("dita-combine-character-styles", _resourceCulture); }
        }

        public static string dita_emit_draft_comments
        {
            get { return ResourceManager.GetString("dita-emit-draft-comments", _resourceCulture); }
        }

        public static string dita_ignore_print_attribute
        {
            get { return ResourceManager.GetString("dita-ignore-print-attribute", _resourceCulture); }
        }

        public static string dita_map
        {
            get { return ResourceManager.GetString("dita-map", _resourceCulture); }
        }

        public static string dita_notes_as_tables
        {
            get { return ResourceManager.GetString("dita-notes-as-tables", _resourceCulture); }
        }

        public static string dita_ot_version
        {
            get { return ResourceManager.GetString("dita-ot-version", _resourceCulture); }
        }

        public static string dita_part
        {
            get { return ResourceManager.GetString("dita-part", _resourceCulture); }
        }

        public static string dita_topic
        {
            get { return ResourceManager.GetString("dita-topic", _resourceCulture); }
        }

        public static string dita_use_source_ids
        {
            get { return ResourceManager.GetString("dita-use-source-ids", _resourceCulture); }
        }

        public static string dita_use_strict_topic_processing
        {
            get { return ResourceManager.GetString("dita-use-strict-topic-processing", _resourceCulture); }
        }

        public static string document_css
        {
            get { return ResourceManager.GetString("document-css", _resourceCulture); }
        }

        public static string document_last_modified_date
        {
            get { return ResourceManager.GetString("document-last-modified-date", _resourceCulture); }
        }

        public static string dominant_baseline
        {
            get { return ResourceManager.GetString("dominant-baseline", _resourceCulture); }
        }

        public static string dots
        {
            get { return ResourceManager.GetString("dots", _resourceCulture); }
        }

        public static string dotted
        {
            get { return ResourceManager.GetString("dotted", _resourceCulture); }
        }

        public static string dropdown
        {
            get { return ResourceManager.GetString("dropdown", _resourceCulture); }
        }

        public static string dropdown_end
        {
            get { return ResourceManager.GetString("dropdown-end", _resourceCulture); }
        }

        public static string dropdown_toggle_icon_position
        {
            get { return ResourceManager.GetString("dropdown-toggle-icon-position", _resourceCulture); }
        }

        public static string e_resize
        {
            get { return ResourceManager.GetString("e-resize", _resourceCulture); }
        }

        public static string ebook
        {
            get { return ResourceManager.GetString("ebook", _resourceCulture); }
        }

        public static string eclipse
        {
            get { return ResourceManager.GetString("eclipse", _resourceCulture); }
        }

        public static string eclipse_help_bundle_version
        {
            get { return ResourceManager.GetString("eclipse-help-bundle-version", _resourceCulture); }
        }

        public static string eclipse_help_id_prefix
        {
            get { return ResourceManager.GetString("eclipse-help-id-prefix", _resourceCulture); }
        }

        public static string eclipse_help_vendor
        {
            get { return ResourceManager.GetString("eclipse-help-vendor", _resourceCulture); }
        }

        public static string element_name
        {
            get { return ResourceManager.GetString("element-name", _resourceCulture); }
        }

        public static string elevation
        {
            get { return ResourceManager.GetString("elevation", _resourceCulture); }
        }

        public static string embed
        {
            get { return ResourceManager.GetString("embed", _resourceCulture); }
        }

        public static string enable_favorites_tab
        {
            get { return ResourceManager.GetString("enable-favorites-tab", _resourceCulture); }
        }

        public static string enable_glossary_tab
        {
            get { return ResourceManager.GetString("enable-glossary-tab", _resourceCulture); }
        }

        public static string enable_index_tab
        {
            get { return ResourceManager.GetString("enable-index-tab", _resourceCulture); }
        }

        public static string enable_search_tab
        {
            get { return ResourceManager.GetString("enable-search-tab", _resourceCulture); }
        }

        public static string enable_toc_tab
        {
            get { return ResourceManager.GetString("enable-toc-tab", _resourceCulture); }
        }

        public static string encoding
        {
            get { return ResourceManager.GetString("encoding", _resourceCulture); }
        }

        public static string encoding_big5
        {
            get { return ResourceManager.GetString("encoding-big5", _resourceCulture); }
        }

        public static string encoding_euc_kr
        {
            get { return ResourceManager.GetString("encoding-euc-kr", _resourceCulture); }
        }

        public static string encoding_gb2312
        {
            get { return ResourceManager.GetString("encoding-gb2312", _resourceCulture); }
        }

        public static string encoding_iso_8859_1
        {
            get { return ResourceManager.GetString("encoding-iso-8859-1", _resourceCulture); }
        }

        public static string encoding_shift_jis
        {
            get { return ResourceManager.GetString("encoding-shift-jis", _resourceCulture); }
        }

        public static string encoding_utf_16
        {
            get { return ResourceManager.GetString("encoding-utf-16", _resourceCulture); }
        }

        public static string encoding_utf_8
        {
            get { return ResourceManager.GetString("encoding-utf-8", _resourceCulture); }
        }

        public static string encoding_windows_1250
        {
            get { return ResourceManager.GetString("encoding-windows-1250", _resourceCulture); }
        }

        public static string encoding_windows_1251
        {
            get { return ResourceManager.GetString("encoding-windows-1251", _resourceCulture); }
        }

        public static string encoding_windows_1252
        {
            get { return ResourceManager.GetString("encoding-windows-1252", _resourceCulture); }
        }

        public static string encoding_windows_1253
        {
            get { return ResourceManager.GetString("encoding-windows-1253", _resourceCulture); }
        }

        public static string encoding_windows_1254
        {
            get { return ResourceManager.GetString("encoding-windows-1254", _resourceCulture); }
        }
    }
}

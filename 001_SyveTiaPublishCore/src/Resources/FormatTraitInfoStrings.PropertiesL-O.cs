namespace SyveTia.Publish.Core.Resources {
    public partial class FormatTraitInfoStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-clip-left.
        /// </summary>
        public static string last_master_page_region_end_clip_left
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-clip-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-clip-right.
        /// </summary>
        public static string last_master_page_region_end_clip_right
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-clip-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-clip-top.
        /// </summary>
        public static string last_master_page_region_end_clip_top
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-clip-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-display-align.
        /// </summary>
        public static string last_master_page_region_end_display_align
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-extent.
        /// </summary>
        public static string last_master_page_region_end_extent
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-extent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-overflow.
        /// </summary>
        public static string last_master_page_region_end_overflow
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-overflow", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-padding-bottom.
        /// </summary>
        public static string last_master_page_region_end_padding_bottom
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-padding-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-padding-left.
        /// </summary>
        public static string last_master_page_region_end_padding_left
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-padding-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-padding-right.
        /// </summary>
        public static string last_master_page_region_end_padding_right
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-padding-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-padding-top.
        /// </summary>
        public static string last_master_page_region_end_padding_top
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-padding-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-reference-orientation.
        /// </summary>
        public static string last_master_page_region_end_reference_orientation
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-reference-orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-end-writing-mode.
        /// </summary>
        public static string last_master_page_region_end_writing_mode
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-end-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start.
        /// </summary>
        public static string last_master_page_region_start
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-attachment.
        /// </summary>
        public static string last_master_page_region_start_background_attachment
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-attachment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-color.
        /// </summary>
        public static string last_master_page_region_start_background_color
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-image.
        /// </summary>
        public static string last_master_page_region_start_background_image
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-image", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-position-horizontal.
        /// </summary>
        public static string last_master_page_region_start_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-position-horizontal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-position-vertical.
        /// </summary>
        public static string last_master_page_region_start_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-position-vertical", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-background-repeat.
        /// </summary>
        public static string last_master_page_region_start_background_repeat
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-bottom-color.
        /// </summary>
        public static string last_master_page_region_start_border_bottom_color
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-bottom-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-bottom-style.
        /// </summary>
        public static string last_master_page_region_start_border_bottom_style
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-bottom-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-bottom-width.
        /// </summary>
        public static string last_master_page_region_start_border_bottom_width
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-bottom-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-left-color.
        /// </summary>
        public static string last_master_page_region_start_border_left_color
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-left-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-left-style.
        /// </summary>
        public static string last_master_page_region_start_border_left_style
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-left-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-left-width.
        /// </summary>
        public static string last_master_page_region_start_border_left_width
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-left-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-right-color.
        /// </summary>
        public static string last_master_page_region_start_border_right_color
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-right-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-right-style.
        /// </summary>
        public static string last_master_page_region_start_border_right_style
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-right-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-right-width.
        /// </summary>
        public static string last_master_page_region_start_border_right_width
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-right-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-top-color.
        /// </summary>
        public static string last_master_page_region_start_border_top_color
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-top-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-top-style.
        /// </summary>
        public static string last_master_page_region_start_border_top_style
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-top-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-border-top-width.
        /// </summary>
        public static string last_master_page_region_start_border_top_width
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-border-top-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-clip-bottom.
        /// </summary>
        public static string last_master_page_region_start_clip_bottom
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-clip-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-clip-left.
        /// </summary>
        public static string last_master_page_region_start_clip_left
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-clip-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-clip-right.
        /// </summary>
        public static string last_master_page_region_start_clip_right
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-clip-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-clip-top.
        /// </summary>
        public static string last_master_page_region_start_clip_top
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-clip-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-display-align.
        /// </summary>
        public static string last_master_page_region_start_display_align
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-extent.
        /// </summary>
        public static string last_master_page_region_start_extent
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-extent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-overflow.
        /// </summary>
        public static string last_master_page_region_start_overflow
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-overflow", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-padding-bottom.
        /// </summary>
        public static string last_master_page_region_start_padding_bottom
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-padding-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-padding-left.
        /// </summary>
        public static string last_master_page_region_start_padding_left
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-padding-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-padding-right.
        /// </summary>
        public static string last_master_page_region_start_padding_right
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-padding-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-padding-top.
        /// </summary>
        public static string last_master_page_region_start_padding_top
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-padding-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-reference-orientation.
        /// </summary>
        public static string last_master_page_region_start_reference_orientation
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-reference-orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-region-start-writing-mode.
        /// </summary>
        public static string last_master_page_region_start_writing_mode
        {
            get
            {
                return ResourceManager.GetString("last-master-page-region-start-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-master-page-width.
        /// </summary>
        public static string last_master_page_width
        {
            get
            {
                return ResourceManager.GetString("last-master-page-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to last-page.
        /// </summary>
        public static string last_page
        {
            get
            {
                return ResourceManager.GetString("last-page", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to layout.
        /// </summary>
        public static string layout
        {
            get
            {
                return ResourceManager.GetString("layout", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-alignment.
        /// </summary>
        public static string leader_alignment
        {
            get
            {
                return ResourceManager.GetString("leader-alignment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-length.
        /// </summary>
        public static string leader_length
        {
            get
            {
                return ResourceManager.GetString("leader-length", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-length-maximum.
        /// </summary>
        public static string leader_length_maximum
        {
            get
            {
                return ResourceManager.GetString("leader-length-maximum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-length-minimum.
        /// </summary>
        public static string leader_length_minimum
        {
            get
            {
                return ResourceManager.GetString("leader-length-minimum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-length-opotimum.
        /// </summary>
        public static string leader_length_opotimum
        {
            get
            {
                return ResourceManager.GetString("leader-length-opotimum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-length-optimum.
        /// </summary>
        public static string leader_length_optimum
        {
            get
            {
                return ResourceManager.GetString("leader-length-optimum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-pattern.
        /// </summary>
        public static string leader_pattern
        {
            get
            {
                return ResourceManager.GetString("leader-pattern", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leader-pattern-width.
        /// </summary>
        public static string leader_pattern_width
        {
            get
            {
                return ResourceManager.GetString("leader-pattern-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to left.
        /// </summary>
        public static string left
        {
            get
            {
                return ResourceManager.GetString("left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to left-side.
        /// </summary>
        public static string left_side
        {
            get
            {
                return ResourceManager.GetString("left-side", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leftwards.
        /// </summary>
        public static string leftwards
        {
            get
            {
                return ResourceManager.GetString("leftwards", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to letter-spacing.
        /// </summary>
        public static string letter_spacing
        {
            get
            {
                return ResourceManager.GetString("letter-spacing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to level.
        /// </summary>
        public static string level
        {
            get
            {
                return ResourceManager.GetString("level", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lighter.
        /// </summary>
        public static string lighter
        {
            get
            {
                return ResourceManager.GetString("lighter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lime.
        /// </summary>
        public static string lime
        {
            get
            {
                return ResourceManager.GetString("lime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to line.
        /// </summary>
        public static string line
        {
            get
            {
                return ResourceManager.GetString("line", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to line-height.
        /// </summary>
        public static string line_height
        {
            get
            {
                return ResourceManager.GetString("line-height", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to line-stacking-strategy.
        /// </summary>
        public static string line_stacking_strategy
        {
            get
            {
                return ResourceManager.GetString("line-stacking-strategy", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to linefeed-treatment.
        /// </summary>
        public static string linefeed_treatment
        {
            get
            {
                return ResourceManager.GetString("linefeed-treatment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to link-title.
        /// </summary>
        public static string link_title
        {
            get
            {
                return ResourceManager.GetString("link-title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to links.
        /// </summary>
        public static string links
        {
            get
            {
                return ResourceManager.GetString("links", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-item.
        /// </summary>
        public static string list_item
        {
            get
            {
                return ResourceManager.GetString("list-item", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-bullet.
        /// </summary>
        public static string list_type_bullet
        {
            get
            {
                return ResourceManager.GetString("list-type-bullet", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-decimal.
        /// </summary>
        public static string list_type_decimal
        {
            get
            {
                return ResourceManager.GetString("list-type-decimal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-lower-alpha.
        /// </summary>
        public static string list_type_lower_alpha
        {
            get
            {
                return ResourceManager.GetString("list-type-lower-alpha", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-lower-roman.
        /// </summary>
        public static string list_type_lower_roman
        {
            get
            {
                return ResourceManager.GetString("list-type-lower-roman", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-upper-alpha.
        /// </summary>
        public static string list_type_upper_alpha
        {
            get
            {
                return ResourceManager.GetString("list-type-upper-alpha", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to list-type-upper-roman.
        /// </summary>
        public static string list_type_upper_roman
        {
            get
            {
                return ResourceManager.GetString("list-type-upper-roman", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to local-javahelp-location.
        /// </summary>
        public static string local_javahelp_location
        {
            get
            {
                return ResourceManager.GetString("local-javahelp-location", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to local-jdk-location.
        /// </summary>
        public static string local_jdk_location
        {
            get
            {
                return ResourceManager.GetString("local-jdk-location", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to local-oraclehelp-location.
        /// </summary>
        public static string local_oraclehelp_location
        {
            get
            {
                return ResourceManager.GetString("local-oraclehelp-location", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to locale.
        /// </summary>
        public static string locale
        {
            get
            {
                return ResourceManager.GetString("locale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to locale-de.
        /// </summary>
        public static string locale_de
        {
            get
            {
                return ResourceManager.GetString("locale-de", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to locale-en.
        /// </summary>
        public static string locale_en
        {
            get
            {
                return ResourceManager.GetString("locale-en", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to locale-fr.
        /// </summary>
        public static string locale_fr
        {
            get
            {
                return ResourceManager.GetString("locale-fr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to locale-jp.
        /// </summary>
        public static string locale_jp
        {
            get
            {
                return ResourceManager.GetString("locale-jp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to loud.
        /// </summary>
        public static string loud
        {
            get
            {
                return ResourceManager.GetString("loud", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to low.
        /// </summary>
        public static string low
        {
            get
            {
                return ResourceManager.GetString("low", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lowecase.
        /// </summary>
        public static string lowecase
        {
            get
            {
                return ResourceManager.GetString("lowecase", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lower.
        /// </summary>
        public static string lower
        {
            get
            {
                return ResourceManager.GetString("lower", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr.
        /// </summary>
        public static string lr
        {
            get
            {
                return ResourceManager.GetString("lr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-alternating-rl-bt.
        /// </summary>
        public static string lr_alternating_rl_bt
        {
            get
            {
                return ResourceManager.GetString("lr-alternating-rl-bt", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-alternating-rl-tb.
        /// </summary>
        public static string lr_alternating_rl_tb
        {
            get
            {
                return ResourceManager.GetString("lr-alternating-rl-tb", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-bt.
        /// </summary>
        public static string lr_bt
        {
            get
            {
                return ResourceManager.GetString("lr-bt", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-inverting-rl-bt.
        /// </summary>
        public static string lr_inverting_rl_bt
        {
            get
            {
                return ResourceManager.GetString("lr-inverting-rl-bt", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-inverting-rl-tb.
        /// </summary>
        public static string lr_inverting_rl_tb
        {
            get
            {
                return ResourceManager.GetString("lr-inverting-rl-tb", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lr-tb.
        /// </summary>
        public static string lr_tb
        {
            get
            {
                return ResourceManager.GetString("lr-tb", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ltr.
        /// </summary>
        public static string ltr
        {
            get
            {
                return ResourceManager.GetString("ltr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to margin.
        /// </summary>
        public static string margin
        {
            get
            {
                return ResourceManager.GetString("margin", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to margin-bottom.
        /// </summary>
        public static string margin_bottom
        {
            get
            {
                return ResourceManager.GetString("margin-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to margin-left.
        /// </summary>
        public static string margin_left
        {
            get
            {
                return ResourceManager.GetString("margin-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to margin-right.
        /// </summary>
        public static string margin_right
        {
            get
            {
                return ResourceManager.GetString("margin-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to margin-top.
        /// </summary>
        public static string margin_top
        {
            get
            {
                return ResourceManager.GetString("margin-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to markdown.
        /// </summary>
        public static string markdown
        {
            get
            {
                return ResourceManager.GetString("markdown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to markdown++-anchor.
        /// </summary>
        public static string markdown___anchor
        {
            get
            {
                return ResourceManager.GetString("markdown++-anchor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to markdown++-markers.
        /// </summary>
        public static string markdown___markers
        {
            get
            {
                return ResourceManager.GetString("markdown++-markers", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to markdown++-style-name.
        /// </summary>
        public static string markdown___style_name
        {
            get
            {
                return ResourceManager.GetString("markdown++-style-name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to marker-type.
        /// </summary>
        public static string marker_type
        {
            get
            {
                return ResourceManager.GetString("marker-type", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to maroon.
        /// </summary>
        public static string maroon
        {
            get
            {
                return ResourceManager.GetString("maroon", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mathematical.
        /// </summary>
        public static string mathematical
        {
            get
            {
                return ResourceManager.GetString("mathematical", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to max-height.
        /// </summary>
        public static string max_height
        {
            get
            {
                return ResourceManager.GetString("max-height", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to max-width.
        /// </summary>
        public static string max_width
        {
            get
            {
                return ResourceManager.GetString("max-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to medium.
        /// </summary>
        public static string medium
        {
            get
            {
                return ResourceManager.GetString("medium", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to menu-generate.
        /// </summary>
        public static string menu_generate
        {
            get
            {
                return ResourceManager.GetString("menu-generate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to menu-initial-state.
        /// </summary>
        public static string menu_initial_state
        {
            get
            {
                return ResourceManager.GetString("menu-initial-state", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to merge-title.
        /// </summary>
        public static string merge_title
        {
            get
            {
                return ResourceManager.GetString("merge-title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft Word.
        /// </summary>
        public static string Microsoft_Word
        {
            get
            {
                return ResourceManager.GetString("Microsoft Word", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to middle.
        /// </summary>
        public static string middle
        {
            get
            {
                return ResourceManager.GetString("middle", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to minitoc-container-style.
        /// </summary>
        public static string minitoc_container_style
        {
            get
            {
                return ResourceManager.GetString("minitoc-container-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to minitoc-style.
        /// </summary>
        public static string minitoc_style
        {
            get
            {
                return ResourceManager.GetString("minitoc-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to minitoc-sublevels.
        /// </summary>
        public static string minitoc_sublevels
        {
            get
            {
                return ResourceManager.GetString("minitoc-sublevels", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to miscellaneous.
        /// </summary>
        public static string miscellaneous
        {
            get
            {
                return ResourceManager.GetString("miscellaneous", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to move.
        /// </summary>
        public static string move
        {
            get
            {
                return ResourceManager.GetString("move", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to msreader.
        /// </summary>
        public static string msreader
        {
            get
            {
                return ResourceManager.GetString("msreader", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to msreader-author-name.
        /// </summary>
        public static string msreader_author_name
        {
            get
            {
                return ResourceManager.GetString("msreader-author-name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to msreader-document-title.
        /// </summary>
        public static string msreader_document_title
        {
            get
            {
                return ResourceManager.GetString("msreader-document-title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to msreader-result-file-name.
        /// </summary>
        public static string msreader_result_file_name
        {
            get
            {
                return ResourceManager.GetString("msreader-result-file-name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to n-resize.
        /// </summary>
        public static string n_resize
        {
            get
            {
                return ResourceManager.GetString("n-resize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to narrower.
        /// </summary>
        public static string narrower
        {
            get
            {
                return ResourceManager.GetString("narrower", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navigation.
        /// </summary>
        public static string navigation
        {
            get
            {
                return ResourceManager.GetString("navigation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navigation-bottom-alignment.
        /// </summary>
        public static string navigation_bottom_alignment
        {
            get
            {
                return ResourceManager.GetString("navigation-bottom-alignment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navigation-bottom-generate.
        /// </summary>
        public static string navigation_bottom_generate
        {
            get
            {
                return ResourceManager.GetString("navigation-bottom-generate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navigation-top-alignment.
        /// </summary>
        public static string navigation_top_alignment
        {
            get
            {
                return ResourceManager.GetString("navigation-top-alignment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navigation-top-generate.
        /// </summary>
        public static string navigation_top_generate
        {
            get
            {
                return ResourceManager.GetString("navigation-top-generate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to navy.
        /// </summary>
        public static string navy
        {
            get
            {
                return ResourceManager.GetString("navy", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ne-resize.
        /// </summary>
        public static string ne_resize
        {
            get
            {
                return ResourceManager.GetString("ne-resize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-change.
        /// </summary>
        public static string no_change
        {
            get
            {
                return ResourceManager.GetString("no-change", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-force.
        /// </summary>
        public static string no_force
        {
            get
            {
                return ResourceManager.GetString("no-force", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-limit.
        /// </summary>
        public static string no_limit
        {
            get
            {
                return ResourceManager.GetString("no-limit", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-repeat.
        /// </summary>
        public static string no_repeat
        {
            get
            {
                return ResourceManager.GetString("no-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-space.
        /// </summary>
        public static string no_space
        {
            get
            {
                return ResourceManager.GetString("no-space", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no-wrap.
        /// </summary>
        public static string no_wrap
        {
            get
            {
                return ResourceManager.GetString("no-wrap", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to non-uniform.
        /// </summary>
        public static string non_uniform
        {
            get
            {
                return ResourceManager.GetString("non-uniform", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to none.
        /// </summary>
        public static string none
        {
            get
            {
                return ResourceManager.GetString("none", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to normal.
        /// </summary>
        public static string normal
        {
            get
            {
                return ResourceManager.GetString("normal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not-found-page-enabled.
        /// </summary>
        public static string not_found_page_enabled
        {
            get
            {
                return ResourceManager.GetString("not-found-page-enabled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not-found-page-style.
        /// </summary>
        public static string not_found_page_style
        {
            get
            {
                return ResourceManager.GetString("not-found-page-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nowrap.
        /// </summary>
        public static string nowrap
        {
            get
            {
                return ResourceManager.GetString("nowrap", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to number.
        /// </summary>
        public static string number
        {
            get
            {
                return ResourceManager.GetString("number", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nw-resize.
        /// </summary>
        public static string nw_resize
        {
            get
            {
                return ResourceManager.GetString("nw-resize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to oblique.
        /// </summary>
        public static string oblique
        {
            get
            {
                return ResourceManager.GetString("oblique", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd.
        /// </summary>
        public static string odd
        {
            get
            {
                return ResourceManager.GetString("odd", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-footer-string.
        /// </summary>
        public static string odd_footer_string
        {
            get
            {
                return ResourceManager.GetString("odd-footer-string", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-footer-style.
        /// </summary>
        public static string odd_footer_style
        {
            get
            {
                return ResourceManager.GetString("odd-footer-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-header-string.
        /// </summary>
        public static string odd_header_string
        {
            get
            {
                return ResourceManager.GetString("odd-header-string", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-header-style.
        /// </summary>
        public static string odd_header_style
        {
            get
            {
                return ResourceManager.GetString("odd-header-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page.
        /// </summary>
        public static string odd_master_page
        {
            get
            {
                return ResourceManager.GetString("odd-master-page", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-attachment.
        /// </summary>
        public static string odd_master_page_body_background_attachment
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-attachment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-color.
        /// </summary>
        public static string odd_master_page_body_background_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-image.
        /// </summary>
        public static string odd_master_page_body_background_image
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-image", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-position-horizontal.
        /// </summary>
        public static string odd_master_page_body_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-position-horizontal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-position-vertical.
        /// </summary>
        public static string odd_master_page_body_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-position-vertical", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-background-repeat.
        /// </summary>
        public static string odd_master_page_body_background_repeat
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-clip-bottom.
        /// </summary>
        public static string odd_master_page_body_clip_bottom
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-clip-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-clip-left.
        /// </summary>
        public static string odd_master_page_body_clip_left
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-clip-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-clip-right.
        /// </summary>
        public static string odd_master_page_body_clip_right
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-clip-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-clip-top.
        /// </summary>
        public static string odd_master_page_body_clip_top
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-clip-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-column-count.
        /// </summary>
        public static string odd_master_page_body_column_count
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-column-count", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-column-gap.
        /// </summary>
        public static string odd_master_page_body_column_gap
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-column-gap", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-display-align.
        /// </summary>
        public static string odd_master_page_body_display_align
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-margin-bottom.
        /// </summary>
        public static string odd_master_page_body_margin_bottom
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-margin-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-margin-left.
        /// </summary>
        public static string odd_master_page_body_margin_left
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-margin-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-margin-right.
        /// </summary>
        public static string odd_master_page_body_margin_right
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-margin-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-margin-top.
        /// </summary>
        public static string odd_master_page_body_margin_top
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-margin-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-overflow.
        /// </summary>
        public static string odd_master_page_body_overflow
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-overflow", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-reference-orientation.
        /// </summary>
        public static string odd_master_page_body_reference_orientation
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-reference-orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-body-writing-mode.
        /// </summary>
        public static string odd_master_page_body_writing_mode
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-body-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-height.
        /// </summary>
        public static string odd_master_page_height
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-height", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-margin-bottom.
        /// </summary>
        public static string odd_master_page_margin_bottom
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-margin-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-margin-left.
        /// </summary>
        public static string odd_master_page_margin_left
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-margin-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-margin-right.
        /// </summary>
        public static string odd_master_page_margin_right
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-margin-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-margin-top.
        /// </summary>
        public static string odd_master_page_margin_top
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-margin-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after.
        /// </summary>
        public static string odd_master_page_region_after
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-attachment.
        /// </summary>
        public static string odd_master_page_region_after_background_attachment
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-attachment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-color.
        /// </summary>
        public static string odd_master_page_region_after_background_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-image.
        /// </summary>
        public static string odd_master_page_region_after_background_image
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-image", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-position-horizontal.
        /// </summary>
        public static string odd_master_page_region_after_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-position-horizontal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-position-vertical.
        /// </summary>
        public static string odd_master_page_region_after_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-position-vertical", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-background-repeat.
        /// </summary>
        public static string odd_master_page_region_after_background_repeat
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-bottom-color.
        /// </summary>
        public static string odd_master_page_region_after_border_bottom_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-bottom-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-bottom-style.
        /// </summary>
        public static string odd_master_page_region_after_border_bottom_style
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-bottom-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-bottom-width.
        /// </summary>
        public static string odd_master_page_region_after_border_bottom_width
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-bottom-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-left-color.
        /// </summary>
        public static string odd_master_page_region_after_border_left_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-left-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-left-style.
        /// </summary>
        public static string odd_master_page_region_after_border_left_style
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-left-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-left-width.
        /// </summary>
        public static string odd_master_page_region_after_border_left_width
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-left-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-right-color.
        /// </summary>
        public static string odd_master_page_region_after_border_right_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-right-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-right-style.
        /// </summary>
        public static string odd_master_page_region_after_border_right_style
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-right-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-right-width.
        /// </summary>
        public static string odd_master_page_region_after_border_right_width
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-right-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-top-color.
        /// </summary>
        public static string odd_master_page_region_after_border_top_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-top-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-top-style.
        /// </summary>
        public static string odd_master_page_region_after_border_top_style
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-top-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-border-top-width.
        /// </summary>
        public static string odd_master_page_region_after_border_top_width
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-border-top-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-clip-bottom.
        /// </summary>
        public static string odd_master_page_region_after_clip_bottom
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-clip-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-clip-left.
        /// </summary>
        public static string odd_master_page_region_after_clip_left
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-clip-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-clip-right.
        /// </summary>
        public static string odd_master_page_region_after_clip_right
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-clip-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-clip-top.
        /// </summary>
        public static string odd_master_page_region_after_clip_top
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-clip-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-display-align.
        /// </summary>
        public static string odd_master_page_region_after_display_align
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-display-align", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-extent.
        /// </summary>
        public static string odd_master_page_region_after_extent
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-extent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-overflow.
        /// </summary>
        public static string odd_master_page_region_after_overflow
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-overflow", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-padding-bottom.
        /// </summary>
        public static string odd_master_page_region_after_padding_bottom
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-padding-bottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-padding-left.
        /// </summary>
        public static string odd_master_page_region_after_padding_left
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-padding-left", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-padding-right.
        /// </summary>
        public static string odd_master_page_region_after_padding_right
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-padding-right", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-padding-top.
        /// </summary>
        public static string odd_master_page_region_after_padding_top
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-padding-top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-reference-orientation.
        /// </summary>
        public static string odd_master_page_region_after_reference_orientation
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-reference-orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-after-writing-mode.
        /// </summary>
        public static string odd_master_page_region_after_writing_mode
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-after-writing-mode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before.
        /// </summary>
        public static string odd_master_page_region_before
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-attachment.
        /// </summary>
        public static string odd_master_page_region_before_background_attachment
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-attachment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-color.
        /// </summary>
        public static string odd_master_page_region_before_background_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-image.
        /// </summary>
        public static string odd_master_page_region_before_background_image
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-image", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-position-horizontal.
        /// </summary>
        public static string odd_master_page_region_before_background_position_horizontal
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-position-horizontal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-position-vertical.
        /// </summary>
        public static string odd_master_page_region_before_background_position_vertical
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-position-vertical", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-background-repeat.
        /// </summary>
        public static string odd_master_page_region_before_background_repeat
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-background-repeat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-border-bottom-color.
        /// </summary>
        public static string odd_master_page_region_before_border_bottom_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-border-bottom-color", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-border-bottom-style.
        /// </summary>
        public static string odd_master_page_region_before_border_bottom_style
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-border-bottom-style", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-border-bottom-width.
        /// </summary>
        public static string odd_master_page_region_before_border_bottom_width
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-border-bottom-width", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to odd-master-page-region-before-border-left-color.
        /// </summary>
        public static string odd_master_page_region_before_border_left_color
        {
            get
            {
                return ResourceManager.GetString("odd-master-page-region-before-border-left-color", _resourceCulture);
            }
        }
    }
}

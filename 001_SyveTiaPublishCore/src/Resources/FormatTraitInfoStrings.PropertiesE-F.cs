namespace SyveTia.Publish.Core.Resources {
    public partial class FormatTraitInfoStrings {
        
        public static string encoding_windows_1255 {
            get {
                return ResourceManager.GetString("encoding-windows-1255", _resourceCulture);
            }
        }
        
        public static string encoding_windows_1256 {
            get {
                return ResourceManager.GetString("encoding-windows-1256", _resourceCulture);
            }
        }
        
        public static string encoding_windows_1257 {
            get {
                return ResourceManager.GetString("encoding-windows-1257", _resourceCulture);
            }
        }
        
        public static string encoding_windows_1258 {
            get {
                return ResourceManager.GetString("encoding-windows-1258", _resourceCulture);
            }
        }
        
        public static string end {
            get {
                return ResourceManager.GetString("end", _resourceCulture);
            }
        }
        
        public static string end_indent {
            get {
                return ResourceManager.GetString("end-indent", _resourceCulture);
            }
        }
        
        public static string end_of_layout {
            get {
                return ResourceManager.GetString("end-of-layout", _resourceCulture);
            }
        }
        
        public static string end_of_page {
            get {
                return ResourceManager.GetString("end-of-page", _resourceCulture);
            }
        }
        
        public static string end_on_even {
            get {
                return ResourceManager.GetString("end-on-even", _resourceCulture);
            }
        }
        
        public static string end_on_odd {
            get {
                return ResourceManager.GetString("end-on-odd", _resourceCulture);
            }
        }
        
        public static string epub {
            get {
                return ResourceManager.GetString("epub", _resourceCulture);
            }
        }
        
        public static string epub_author_name {
            get {
                return ResourceManager.GetString("epub-author-name", _resourceCulture);
            }
        }
        
        public static string epub_author_name_file_as {
            get {
                return ResourceManager.GetString("epub-author-name-file-as", _resourceCulture);
            }
        }
        
        public static string even {
            get {
                return ResourceManager.GetString("even", _resourceCulture);
            }
        }
        
        public static string even_footer_string {
            get {
                return ResourceManager.GetString("even-footer-string", _resourceCulture);
            }
        }
        
        public static string even_footer_style {
            get {
                return ResourceManager.GetString("even-footer-style", _resourceCulture);
            }
        }
        
        public static string even_header_string {
            get {
                return ResourceManager.GetString("even-header-string", _resourceCulture);
            }
        }
        
        public static string even_header_style {
            get {
                return ResourceManager.GetString("even-header-style", _resourceCulture);
            }
        }
        
        public static string even_master_page {
            get {
                return ResourceManager.GetString("even-master-page", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_attachment {
            get {
                return ResourceManager.GetString("even-master-page-body-background-attachment", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_color {
            get {
                return ResourceManager.GetString("even-master-page-body-background-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_image {
            get {
                return ResourceManager.GetString("even-master-page-body-background-image", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_position_horizontal {
            get {
                return ResourceManager.GetString("even-master-page-body-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_position_vertical {
            get {
                return ResourceManager.GetString("even-master-page-body-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_background_repeat {
            get {
                return ResourceManager.GetString("even-master-page-body-background-repeat", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_clip_bottom {
            get {
                return ResourceManager.GetString("even-master-page-body-clip-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_clip_left {
            get {
                return ResourceManager.GetString("even-master-page-body-clip-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_clip_right {
            get {
                return ResourceManager.GetString("even-master-page-body-clip-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_clip_top {
            get {
                return ResourceManager.GetString("even-master-page-body-clip-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_column_count {
            get {
                return ResourceManager.GetString("even-master-page-body-column-count", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_column_gap {
            get {
                return ResourceManager.GetString("even-master-page-body-column-gap", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_display_align {
            get {
                return ResourceManager.GetString("even-master-page-body-display-align", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_margin_bottom {
            get {
                return ResourceManager.GetString("even-master-page-body-margin-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_margin_left {
            get {
                return ResourceManager.GetString("even-master-page-body-margin-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_margin_right {
            get {
                return ResourceManager.GetString("even-master-page-body-margin-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_margin_top {
            get {
                return ResourceManager.GetString("even-master-page-body-margin-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_overflow {
            get {
                return ResourceManager.GetString("even-master-page-body-overflow", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_reference_orientation {
            get {
                return ResourceManager.GetString("even-master-page-body-reference-orientation", _resourceCulture);
            }
        }
        
        public static string even_master_page_body_writing_mode {
            get {
                return ResourceManager.GetString("even-master-page-body-writing-mode", _resourceCulture);
            }
        }
        
        public static string even_master_page_height {
            get {
                return ResourceManager.GetString("even-master-page-height", _resourceCulture);
            }
        }
        
        public static string even_master_page_margin_bottom {
            get {
                return ResourceManager.GetString("even-master-page-margin-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_margin_left {
            get {
                return ResourceManager.GetString("even-master-page-margin-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_margin_right {
            get {
                return ResourceManager.GetString("even-master-page-margin-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_margin_top {
            get {
                return ResourceManager.GetString("even-master-page-margin-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after {
            get {
                return ResourceManager.GetString("even-master-page-region-after", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_attachment {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-attachment", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_color {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_image {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-image", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_position_horizontal {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_position_vertical {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_background_repeat {
            get {
                return ResourceManager.GetString("even-master-page-region-after-background-repeat", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_bottom_color {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_bottom_style {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_bottom_width {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_left_color {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-left-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_left_style {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-left-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_left_width {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-left-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_right_color {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-right-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_right_style {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-right-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_right_width {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-right-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_top_color {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-top-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_top_style {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-top-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_border_top_width {
            get {
                return ResourceManager.GetString("even-master-page-region-after-border-top-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_clip_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-after-clip-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_clip_left {
            get {
                return ResourceManager.GetString("even-master-page-region-after-clip-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_clip_right {
            get {
                return ResourceManager.GetString("even-master-page-region-after-clip-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_clip_top {
            get {
                return ResourceManager.GetString("even-master-page-region-after-clip-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_display_align {
            get {
                return ResourceManager.GetString("even-master-page-region-after-display-align", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_extent {
            get {
                return ResourceManager.GetString("even-master-page-region-after-extent", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_overflow {
            get {
                return ResourceManager.GetString("even-master-page-region-after-overflow", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_padding_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-after-padding-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_padding_left {
            get {
                return ResourceManager.GetString("even-master-page-region-after-padding-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_padding_right {
            get {
                return ResourceManager.GetString("even-master-page-region-after-padding-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_padding_top {
            get {
                return ResourceManager.GetString("even-master-page-region-after-padding-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_reference_orientation {
            get {
                return ResourceManager.GetString("even-master-page-region-after-reference-orientation", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_after_writing_mode {
            get {
                return ResourceManager.GetString("even-master-page-region-after-writing-mode", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before {
            get {
                return ResourceManager.GetString("even-master-page-region-before", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_attachment {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-attachment", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_color {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_image {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-image", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_position_horizontal {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_position_vertical {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_background_repeat {
            get {
                return ResourceManager.GetString("even-master-page-region-before-background-repeat", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_bottom_color {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_bottom_style {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_bottom_width {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_left_color {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-left-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_left_style {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-left-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_left_width {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-left-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_right_color {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-right-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_right_style {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-right-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_right_width {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-right-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_top_color {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-top-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_top_style {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-top-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_border_top_width {
            get {
                return ResourceManager.GetString("even-master-page-region-before-border-top-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_clip_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-before-clip-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_clip_left {
            get {
                return ResourceManager.GetString("even-master-page-region-before-clip-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_clip_right {
            get {
                return ResourceManager.GetString("even-master-page-region-before-clip-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_clip_top {
            get {
                return ResourceManager.GetString("even-master-page-region-before-clip-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_display_align {
            get {
                return ResourceManager.GetString("even-master-page-region-before-display-align", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_extent {
            get {
                return ResourceManager.GetString("even-master-page-region-before-extent", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_overflow {
            get {
                return ResourceManager.GetString("even-master-page-region-before-overflow", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_padding_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-before-padding-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_padding_left {
            get {
                return ResourceManager.GetString("even-master-page-region-before-padding-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_padding_right {
            get {
                return ResourceManager.GetString("even-master-page-region-before-padding-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_padding_top {
            get {
                return ResourceManager.GetString("even-master-page-region-before-padding-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_reference_orientation {
            get {
                return ResourceManager.GetString("even-master-page-region-before-reference-orientation", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_before_writing_mode {
            get {
                return ResourceManager.GetString("even-master-page-region-before-writing-mode", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_body {
            get {
                return ResourceManager.GetString("even-master-page-region-body", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end {
            get {
                return ResourceManager.GetString("even-master-page-region-end", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_attachment {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-attachment", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_color {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_image {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-image", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_position_horizontal {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_position_vertical {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_background_repeat {
            get {
                return ResourceManager.GetString("even-master-page-region-end-background-repeat", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_bottom_color {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_bottom_style {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_bottom_width {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_left_color {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-left-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_left_style {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-left-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_left_width {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-left-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_right_color {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-right-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_right_style {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-right-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_right_width {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-right-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_top_color {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-top-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_top_style {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-top-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_border_top_width {
            get {
                return ResourceManager.GetString("even-master-page-region-end-border-top-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_clip_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-end-clip-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_clip_left {
            get {
                return ResourceManager.GetString("even-master-page-region-end-clip-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_clip_right {
            get {
                return ResourceManager.GetString("even-master-page-region-end-clip-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_clip_top {
            get {
                return ResourceManager.GetString("even-master-page-region-end-clip-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_display_align {
            get {
                return ResourceManager.GetString("even-master-page-region-end-display-align", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_extent {
            get {
                return ResourceManager.GetString("even-master-page-region-end-extent", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_overflow {
            get {
                return ResourceManager.GetString("even-master-page-region-end-overflow", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_padding_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-end-padding-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_padding_left {
            get {
                return ResourceManager.GetString("even-master-page-region-end-padding-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_padding_right {
            get {
                return ResourceManager.GetString("even-master-page-region-end-padding-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_padding_top {
            get {
                return ResourceManager.GetString("even-master-page-region-end-padding-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_reference_orientation {
            get {
                return ResourceManager.GetString("even-master-page-region-end-reference-orientation", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_end_writing_mode {
            get {
                return ResourceManager.GetString("even-master-page-region-end-writing-mode", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start {
            get {
                return ResourceManager.GetString("even-master-page-region-start", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_attachment {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-attachment", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_color {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_image {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-image", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_position_horizontal {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-position-horizontal", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_position_vertical {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-position-vertical", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_background_repeat {
            get {
                return ResourceManager.GetString("even-master-page-region-start-background-repeat", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_bottom_color {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-bottom-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_bottom_style {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-bottom-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_bottom_width {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-bottom-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_left_color {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-left-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_left_style {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-left-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_left_width {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-left-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_right_color {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-right-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_right_style {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-right-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_right_width {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-right-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_top_color {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-top-color", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_top_style {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-top-style", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_border_top_width {
            get {
                return ResourceManager.GetString("even-master-page-region-start-border-top-width", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_clip_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-start-clip-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_clip_left {
            get {
                return ResourceManager.GetString("even-master-page-region-start-clip-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_clip_right {
            get {
                return ResourceManager.GetString("even-master-page-region-start-clip-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_clip_top {
            get {
                return ResourceManager.GetString("even-master-page-region-start-clip-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_display_align {
            get {
                return ResourceManager.GetString("even-master-page-region-start-display-align", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_extent {
            get {
                return ResourceManager.GetString("even-master-page-region-start-extent", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_overflow {
            get {
                return ResourceManager.GetString("even-master-page-region-start-overflow", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_padding_bottom {
            get {
                return ResourceManager.GetString("even-master-page-region-start-padding-bottom", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_padding_left {
            get {
                return ResourceManager.GetString("even-master-page-region-start-padding-left", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_padding_right {
            get {
                return ResourceManager.GetString("even-master-page-region-start-padding-right", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_padding_top {
            get {
                return ResourceManager.GetString("even-master-page-region-start-padding-top", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_reference_orientation {
            get {
                return ResourceManager.GetString("even-master-page-region-start-reference-orientation", _resourceCulture);
            }
        }
        
        public static string even_master_page_region_start_writing_mode {
            get {
                return ResourceManager.GetString("even-master-page-region-start-writing-mode", _resourceCulture);
            }
        }
        
        public static string even_master_page_width {
            get {
                return ResourceManager.GetString("even-master-page-width", _resourceCulture);
            }
        }
        
        public static string even_page {
            get {
                return ResourceManager.GetString("even-page", _resourceCulture);
            }
        }
        
        public static string exclude_all_external_css_includes {
            get {
                return ResourceManager.GetString("exclude-all-external-css-includes", _resourceCulture);
            }
        }
        
        public static string expanded {
            get {
                return ResourceManager.GetString("expanded", _resourceCulture);
            }
        }
        
        public static string external_url_target {
            get {
                return ResourceManager.GetString("external-url-target", _resourceCulture);
            }
        }
        
        public static string extra_condensed {
            get {
                return ResourceManager.GetString("extra-condensed", _resourceCulture);
            }
        }
        
        public static string extra_expanded {
            get {
                return ResourceManager.GetString("extra-expanded", _resourceCulture);
            }
        }
        
        public static string far_left {
            get {
                return ResourceManager.GetString("far-left", _resourceCulture);
            }
        }
        
        public static string far_right {
            get {
                return ResourceManager.GetString("far-right", _resourceCulture);
            }
        }
        
        public static string fast {
            get {
                return ResourceManager.GetString("fast", _resourceCulture);
            }
        }
        
        public static string faster {
            get {
                return ResourceManager.GetString("faster", _resourceCulture);
            }
        }
        
        public static string feedback_email {
            get {
                return ResourceManager.GetString("feedback-email", _resourceCulture);
            }
        }
        
        public static string feedback_email_message {
            get {
                return ResourceManager.GetString("feedback-email-message", _resourceCulture);
            }
        }
        
        public static string file_extension {
            get {
                return ResourceManager.GetString("file-extension", _resourceCulture);
            }
        }
        
        public static string file_name_rule {
            get {
                return ResourceManager.GetString("file-name-rule", _resourceCulture);
            }
        }
        
        public static string file_name_rule_heading {
            get {
                return ResourceManager.GetString("file-name-rule-heading", _resourceCulture);
            }
        }
        
        public static string file_processing {
            get {
                return ResourceManager.GetString("file-processing", _resourceCulture);
            }
        }
        
        public static string file_processing_back_to_top_link {
            get {
                return ResourceManager.GetString("file-processing-back-to-top-link", _resourceCulture);
            }
        }
        
        public static string file_processing_front_matter {
            get {
                return ResourceManager.GetString("file-processing-front-matter", _resourceCulture);
            }
        }
        
        public static string file_processing_index {
            get {
                return ResourceManager.GetString("file-processing-index", _resourceCulture);
            }
        }
        
        public static string file_processing_mark_of_the_web {
            get {
                return ResourceManager.GetString("file-processing-mark-of-the-web", _resourceCulture);
            }
        }
        
        public static string file_processing_pretty_print {
            get {
                return ResourceManager.GetString("file-processing-pretty-print", _resourceCulture);
            }
        }
        
        public static string file_processing_toc {
            get {
                return ResourceManager.GetString("file-processing-toc", _resourceCulture);
            }
        }
        
        public static string file_processing_use_sass {
            get {
                return ResourceManager.GetString("file-processing-use-sass", _resourceCulture);
            }
        }
        
        public static string file_split_handling {
            get {
                return ResourceManager.GetString("file-split-handling", _resourceCulture);
            }
        }
        
        public static string file_split_handling_always {
            get {
                return ResourceManager.GetString("file-split-handling-always", _resourceCulture);
            }
        }
        
        public static string file_split_handling_combine {
            get {
                return ResourceManager.GetString("file-split-handling-combine", _resourceCulture);
            }
        }
        
        public static string file_split_handling_if_not_previous {
            get {
                return ResourceManager.GetString("file-split-handling-if-not-previous", _resourceCulture);
            }
        }
        
        public static string file_split_handling_never {
            get {
                return ResourceManager.GetString("file-split-handling-never", _resourceCulture);
            }
        }
        
        public static string filename {
            get {
                return ResourceManager.GetString("filename", _resourceCulture);
            }
        }
        
        public static string filename_and_topic {
            get {
                return ResourceManager.GetString("filename-and-topic", _resourceCulture);
            }
        }
        
        public static string filename_convert_name_to {
            get {
                return ResourceManager.GetString("filename-convert-name-to", _resourceCulture);
            }
        }
        
        public static string filename_frame_pattern {
            get {
                return ResourceManager.GetString("filename-frame-pattern", _resourceCulture);
            }
        }
    }
}

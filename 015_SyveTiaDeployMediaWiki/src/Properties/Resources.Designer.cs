namespace SyveTia.Deploy.MediaWiki.Properties {
    using System;
    
    
    /// <summary>
    ///   Einer stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilderEx-Klasse
    // über ein Tool, z. B. ResGen oder Visual Studio, automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Resources {
        private static global::System.Resources.ResourceManager _resourceManager;
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        private Resources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("SyveTia.Deploy.MediaWiki.Properties.Resources", typeof(Resources).Assembly);
                    _resourceManager = rm;
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen mithilfe dieser stark typisierten Ressourcenklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment read failed: {attachment index [0-based]: {0}, filename: {1}} ähnelt.
        /// </summary>
        /// <param name="index">
        /// /// Index of the attachment loaded (0-based).
        /// ///  </param>
        /// <param name="wikiFileName">
        /// /// WikiWord filename of attachment.
        /// ///  </param>
        public static string AttachmentReadFailureFormat(object index, object wikiFileName) {
            return string.Format(_resourceCulture, AttachmentReadFailure, index, wikiFileName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment read failed: {attachment index [0-based]: {0}, filename: {1}} ähnelt.
        /// </summary>
        public static string AttachmentReadFailure {
            get {
                return ResourceManager.GetString("AttachmentReadFailure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The connection could not be established or the user could not be authenticated. Check the SyveTia MediaWiki Deployment settings.
        ///	The server returned: ähnelt.
        /// </summary>
        public static string ConnectionOrAuthenticationFailure {
            get {
                return ResourceManager.GetString("ConnectionOrAuthenticationFailure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection Result ähnelt.
        /// </summary>
        public static string ConnectionResultDialogTitle {
            get {
                return ResourceManager.GetString("ConnectionResultDialogTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The connection was successfully established and the user could be authenticated. ähnelt.
        /// </summary>
        public static string ConnectionResultSuccess {
            get {
                return ResourceManager.GetString("ConnectionResultSuccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deployment information file not found: ähnelt.
        /// </summary>
        public static string DeployInfoNotFound {
            get {
                return ResourceManager.GetString("DeployInfoNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid attachment source and/or name: {source: {0}, name: {1}} ähnelt.
        /// </summary>
        /// <param name="sourceFile">
        /// /// Source full path/file of attachment.
        /// ///  </param>
        /// <param name="wikiFileName">
        /// /// WikiWord filename of attachment.
        /// ///  </param>
        public static string InvalidAttachmentSourceOrNameFormat(object sourceFile, object wikiFileName) {
            return string.Format(_resourceCulture, InvalidAttachmentSourceOrName, sourceFile, wikiFileName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid attachment source and/or name: {source: {0}, name: {1}} ähnelt.
        /// </summary>
        public static string InvalidAttachmentSourceOrName {
            get {
                return ResourceManager.GetString("InvalidAttachmentSourceOrName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid MediaWiki Deployment Configuration. Run Configuration to fix. ähnelt.
        /// </summary>
        public static string InvalidConfiguration {
            get {
                return ResourceManager.GetString("InvalidConfiguration", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parent Page Name field contains invalid path character(s). ähnelt.
        /// </summary>
        public static string ParentPage_InvalidPath {
            get {
                return ResourceManager.GetString("ParentPage_InvalidPath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment put failure: { Page: {0}, Name: {1} } ähnelt.
        /// </summary>
        /// <param name="wikiPageName">
        /// /// WikiWord page name uploaded to.
        /// ///  </param>
        /// <param name="wikiFileName">
        /// /// WikiWord filename of attachment.
        /// ///  </param>
        public static string PutAttachmentFailureFormat(object wikiPageName, object wikiFileName) {
            return string.Format(_resourceCulture, PutAttachmentFailure, wikiPageName, wikiFileName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment put failure: { Page: {0}, Name: {1} } ähnelt.
        /// </summary>
        public static string PutAttachmentFailure {
            get {
                return ResourceManager.GetString("PutAttachmentFailure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment put success: { Page: {0}, Name: {1} } ähnelt.
        /// </summary>
        /// <param name="wikiPageName">
        /// /// WikiWord page name uploaded to.
        /// ///  </param>
        /// <param name="wikiFileName">
        /// /// WikiWord filename of attachment.
        /// ///  </param>
        public static string PutAttachmentSuccessFormat(object wikiPageName, object wikiFileName) {
            return string.Format(_resourceCulture, PutAttachmentSuccess, wikiPageName, wikiFileName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachment put success: { Page: {0}, Name: {1} } ähnelt.
        /// </summary>
        public static string PutAttachmentSuccess {
            get {
                return ResourceManager.GetString("PutAttachmentSuccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put invalid arguments: { Page: {0}, Source: {1} } ähnelt.
        /// </summary>
        /// <param name="wikiPageName">
        /// /// WikiWord page name uploaded to.
        /// ///  </param>
        /// <param name="sourceFile">
        /// /// Source full path/file of page.
        /// ///  </param>
        public static string PutPageArgumentsInvalidFormat(object wikiPageName, object sourceFile) {
            return string.Format(_resourceCulture, PutPageArgumentsInvalid, wikiPageName, sourceFile);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put invalid arguments: { Page: {0}, Source: {1} } ähnelt.
        /// </summary>
        public static string PutPageArgumentsInvalid {
            get {
                return ResourceManager.GetString("PutPageArgumentsInvalid", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put failure: { Page: {0}, Source: {1}, MediaWiki: {2} } ähnelt.
        /// </summary>
        /// <param name="wikiPageName">
        /// /// WikiWord page name uploaded to.
        /// ///  </param>
        /// <param name="sourceFile">
        /// /// Source full path/file of page.
        /// ///  </param>
        public static string PutPageFailureFormat(object wikiPageName, object sourceFile, object wikiFileName) {
            return string.Format(_resourceCulture, PutPageFailure, wikiPageName, sourceFile, wikiFileName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put failure: { Page: {0}, Source: {1}, MediaWiki: {2} } ähnelt.
        /// </summary>
        public static string PutPageFailure {
            get {
                return ResourceManager.GetString("PutPageFailure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put successful: { Page: {0} } ähnelt.
        /// </summary>
        /// <param name="wikiPageName">
        /// /// WikiWord page name uploaded to.
        /// ///  </param>
        public static string PutPageSuccessFormat(object wikiPageName) {
            return string.Format(_resourceCulture, PutPageSuccess, wikiPageName);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page put successful: { Page: {0} } ähnelt.
        /// </summary>
        public static string PutPageSuccess {
            get {
                return ResourceManager.GetString("PutPageSuccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki connection and user has not been given the createpage right. Ensure that a user group exists with the createpage right and the user is in that group. ähnelt.
        /// </summary>
        public static string Rights_CreatePageMissing {
            get {
                return ResourceManager.GetString("Rights_CreatePageMissing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki connection and user has not been given the edit right. Ensure that a user group exists with the edit right and the user is in that group. ähnelt.
        /// </summary>
        public static string Rights_EditMissing {
            get {
                return ResourceManager.GetString("Rights_EditMissing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki connection and user has not been given the writeapi userright. Ensure that a user group on the MediaWiki instance has the writeapi userright and the user is in that group. ähnelt.
        /// </summary>
        public static string Rights_WriteApiMissing {
            get {
                return ResourceManager.GetString("Rights_WriteApiMissing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki script location field contains path separators. Either adjust this field to not include any path separators or adjust the MediaWiki URL to end with a &apos;/&apos;. ähnelt.
        /// </summary>
        public static string SiteFile_ContainsPathSeparators {
            get {
                return ResourceManager.GetString("SiteFile_ContainsPathSeparators", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki API location field is empty. ähnelt.
        /// </summary>
        public static string SiteFile_Empty {
            get {
                return ResourceManager.GetString("SiteFile_Empty", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki script location field is ill-formed. ähnelt.
        /// </summary>
        public static string SiteFile_IllFormedUri {
            get {
                return ResourceManager.GetString("SiteFile_IllFormedUri", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki script does not exist or could not be accessed: { /// {0} /// } ähnelt.
        /// </summary>
        /// <param name="uri">
        /// /// URI of the script file.
        /// ///  </param>
        public static string SiteFile_MissingFormat(object uri) {
            return string.Format(_resourceCulture, SiteFile_Missing, uri);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki script does not exist or could not be accessed: { /// {0} /// } ähnelt.
        /// </summary>
        public static string SiteFile_Missing {
            get {
                return ResourceManager.GetString("SiteFile_Missing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki instance is using unsupported API protocol: { /// {0} /// } ähnelt.
        /// </summary>
        /// <param name="format">
        /// /// Requested format.
        /// ///  </param>
        public static string Unsupported_XML_RPC_VersionFormat(object format) {
            return string.Format(_resourceCulture, Unsupported_XML_RPC_Version, format);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki instance is using unsupported API protocol: { /// {0} /// } ähnelt.
        /// </summary>
        public static string Unsupported_XML_RPC_Version {
            get {
                return ResourceManager.GetString("Unsupported_XML_RPC_Version", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki instance requires authentication but the User Name field is empty. ähnelt.
        /// </summary>
        public static string UserName_Empty {
            get {
                return ResourceManager.GetString("UserName_Empty", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki instance requires authentication but the Password field is empty. ähnelt.
        /// </summary>
        public static string UserPassword_Empty {
            get {
                return ResourceManager.GetString("UserPassword_Empty", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki URL/base location field is empty. ähnelt.
        /// </summary>
        public static string WikiLocation_Empty {
            get {
                return ResourceManager.GetString("WikiLocation_Empty", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MediaWiki URL/base location field must be either an http:// or https:// address. ähnelt.
        /// </summary>
        public static string WikiLocation_InvalidScheme {
            get {
                return ResourceManager.GetString("WikiLocation_InvalidScheme", _resourceCulture);
            }
        }
    }
}

/*
 * Holds the XML namespace, element name and attribute names of a licensing-info document as shared
 * readonly strings, so code reading and writing it uses the same spellings.
 */
namespace SyveTia.License
{
    internal class SyveTiaLicenseInfoElements
    {
        // element namespace
        public static readonly string Namespace             = @"urn:SyveTia-Licensing-Info-Schema";
        // elements
        public static readonly string ElementLicensingInfo  = @"LicensingInfo";
        // attributes
        public static readonly string AttributeGroupID      = @"GroupID";
        public static readonly string AttributeEmail        = @"Email";
        public static readonly string AttributeMachineName  = @"MachineName";
        public static readonly string AttributeLocation     = @"Location";
    }
}

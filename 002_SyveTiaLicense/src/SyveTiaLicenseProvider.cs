using System;
using System.ComponentModel;
using System.Security;
using SyveTia.Common;

namespace SyveTia.License
{
    /// <summary>LicenseProvider implementation for generic licensing of SyveTia products.</summary>
    public sealed class SyveTiaLicenseProvider : LicenseProvider
    {
        public SyveTiaLicenseProvider()
        {
        }

        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions)
        {
            System.ComponentModel.License l = null;

            // Instances that are not ISyveTiaLicensedProduct get null rather than an exception.
            if (typeof(ISyveTiaLicensedProduct).IsInstanceOfType(instance))
            {
                // At design time a licence is always granted, whatever keys are stored. At run
                // time null is returned when there is no application or no unexpired matching
                // licence; LicenseManager.Validate turns that null into a LicenseException.
                if (context.UsageMode == LicenseUsageMode.Runtime)
                {
                    // Return a runtime licensing object.
                    ISyveTiaLicensedProduct syveTiaLicensedProduct = (ISyveTiaLicensedProduct)instance;
                    ISyveTiaLicensedApplication app = syveTiaLicensedProduct.Application;
                    if (app != null)
                    {
                        ISyveTiaLicense license = app.GetLicenseCollection().GetLicense(app.ID, app.Version, syveTiaLicensedProduct.PluginID, syveTiaLicensedProduct.PluginVersion);

                        // only a matching license that has not expired is returned
                        if ((license != null) && (!license.IsExpired))
                        {
                            l = new RuntimeLicense(type, license);
                        }
                    }
                }
                else
                {
                    // Return a designtime licensing object.
                    l = new DesigntimeLicense(type);
                }
            } // Could add else to throw an exception here, but this intentionally fails
             // silently allowing other types of components to be used with the
             // context licensing.
            return l;
        }
    }
}

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SyveTia.Common.WinUI
{
    public static class ControlHelper
    {
        /// <summary>
        /// Iterates through the hierarchy of <paramref name="control"/> until it
        /// finds a service object of a specified type.
        /// </summary>
        /// <typeparam name="T">A type representing the service you are looking for.</typeparam>
        /// <param name="control">The control to start searching from.</param>
        /// <returns>The service object that implements T, or null if no object can be found.</returns>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1720:AvoidTypeNamesInParameters",
            MessageId = "1#",
            Justification = "T is used like in the generic collection classes.")]
        public static T GetServiceBySite<T>(Control control) where T : class
        {
            // Walks from the control up through its parents and returns the first service found;
            // null if no site on the chain supplies T. A null control returns null straight away.
            Control lControl = control;
            T lServiceObject = null;

            while (lControl != null && lServiceObject == null)
            {
                ISite lControlSite = lControl.Site;
                if (lControlSite != null)
                {
                    // Controls with no site, which is usual outside the designer, are skipped and
                    // the walk goes on to the parent.
                    lServiceObject = lControlSite.GetService(typeof(T)) as T;
                }
                lControl = lControl.Parent;
            }

            return lServiceObject;
        }

        /// <summary>
        /// Iterates through the hierarchy of <paramref name="control"/> until it
        /// finds a service object of a specified type.
        /// </summary>
        /// <typeparam name="T">A type representing the service you are looking for.</typeparam>
        /// <param name="control">The control to start searching from.</param>
        /// <returns>The service object that implements T, or null if no object can be found.</returns>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1720:AvoidTypeNamesInParameters",
            MessageId = "1#",
            Justification = "T is used like in the generic collection classes.")]
        public static T GetServiceByProvider<T>(Control control) where T : class
        {
            Control lControl = control;
            T lServiceObject = null;

            // Same walk as GetServiceBySite, but it asks any control that itself implements
            // IServiceProvider and ignores sites.
            while (lControl != null && lServiceObject == null)
            {
                IServiceProvider lControlProvider = lControl as IServiceProvider;
                if (lControlProvider != null)
                {
                    lServiceObject = lControlProvider.GetService(typeof(T)) as T;
                }
                lControl = lControl.Parent;
            }

            return lServiceObject;
        }
    }
}

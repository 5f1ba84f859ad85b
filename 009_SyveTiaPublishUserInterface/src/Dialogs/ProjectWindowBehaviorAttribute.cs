using System;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    /// <summary>
    /// This attribute defines the project subwindow behaviors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class ProjectWindowBehaviorAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one class declare behaviours for several extensions. Inherited is
        /// false, so derived classes must repeat the attribute.
        /// </summary>
        private string m_Extension;

        /// <summary>
        /// Gets the project extension this behavior if for.
        /// </summary>
        public string Extension
        {
            get { return m_Extension; }
        }

        /// <summary>
        /// Initialized a new instance of the <see cref="ProjectWindowBehaviorAttribute"/> class.
        /// </summary>
        /// <param name="extension">The project extension this behavior is for.</param>
        public ProjectWindowBehaviorAttribute(string extension)
        {
            m_Extension = extension;
        }
    }
}

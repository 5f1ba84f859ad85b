using System.Collections.Specialized;
using System.Resources;

namespace SyveTia.Common.WinUI.MessageBoxEx;

/// <summary>
/// Performs operations that are common across the MessageBox infrastructure
/// </summary>
public class MessageBoxService
{
    /// <summary>
    /// User response settings
    /// </summary>
    public NameValueCollection Settings
    {
        get
        {
            // Live collection keyed by message box name. Changes made through it are the stored
            // responses that ResetResponse and ResetAll act on.
            return m_Settings;
        }
    }

    /// <summary>
    /// Create a new message box instance
    /// </summary>
    /// <param name="name">Message box name that will be used for the input buttons checkbox display/hide setting</param>
    /// <returns></returns>
    public MessageBox CreateMessageBox(string name)
    {
        return new MessageBox(this)
        {
            Name = name
        };
    }

    /// <summary>
    /// Reset the setting for the specified message box
    /// </summary>
    /// <param name="name">Message box name</param>
    public void ResetResponse(string name)
    {
        // Removing a name with no stored response does nothing.
        m_Settings.Remove(name);
    }

    /// <summary>
    /// Reset the settings for all message boxes
    /// </summary>
    public void ResetAll()
    {
        m_Settings.Clear();

        // We don't reset the m_ResourceManager, intentionally because that is not a user setting
    }

    /// <summary>
    /// Get localized string from shared resource file
    /// </summary>
    /// <param name="resourceName"></param>
    /// <returns></returns>
    internal string GetLocalizedString(string resourceName)
    {
        // Created on first use and kept for the life of the service. ResetAll leaves it in place.
        if (m_ResourceManager == null)
        {
            m_ResourceManager = new ResourceManager(typeof(SyveTia.Common.WinUI.MessageBoxEx.Resources.Strings));
        }

        // Returns null when the resource name does not exist.
        return m_ResourceManager.GetString(resourceName);
    }

    private ResourceManager m_ResourceManager;

    private NameValueCollection m_Settings = new NameValueCollection();
}

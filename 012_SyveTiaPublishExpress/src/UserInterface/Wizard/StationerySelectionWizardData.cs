/*
 * Holds what a stationery selection wizard works on: document, stationery and target strings, plus
 * a list of format tasks. Each string setter raises a notification keyed by its PropertyIds value,
 * but only when the value changes.
 */
namespace SyveTia.Publish.Express.UserInterface.Wizard
{
  using System;
  using SyveTia.Common;
  using SyveTia.Publish.Core.Format;

  public class StationerySelectionWizardData : SubObjectBase
  {
    internal enum PropertyIds
    {
      Document,
      Stationery,
      Target,
    }

    private string m_Document;
    private string m_Stationery;
    private string m_Target;
    private FormatTaskList m_Reports;

    public string Document
    {
      get
      {
        return m_Document;
      }
      set
      {
        // object.Equals compares strings by value and accepts null, so setting the same text twice
        // notifies only once.
        if (!object.Equals(m_Document, value))
        {
          m_Document = value;
          NotifyPropertyChanged(PropertyIds.Document);
        }
      }
    }

    public string Stationery
    {
      get
      {
        return m_Stationery;
      }
      set
      {
        if (!object.Equals(m_Stationery, value))
        {
          m_Stationery = value;
          NotifyPropertyChanged(PropertyIds.Stationery);
        }
      }
    }

    public string Target
    {
      get
      {
        return m_Target;
      }
      set
      {
        if (!object.Equals(m_Target, value))
        {
          m_Target = value;
          NotifyPropertyChanged(PropertyIds.Target);
        }
      }
    }

    /// <summary>
    /// The list is exposed by reference for in-place edits, and this class raises no notification
    /// for them.
    /// </summary>
    public FormatTaskList Reports
    {
      get
      {
        return m_Reports;
      }
    }

    public StationerySelectionWizardData()
    {
      m_Document = String.Empty;
      m_Stationery = String.Empty;
      m_Target = String.Empty;
      m_Reports = new FormatTaskList();
    }

    public StationerySelectionWizardData(string stationeryPath)
    {
      m_Document = String.Empty;
      m_Stationery = stationeryPath;
      m_Target = String.Empty;
      m_Reports = new FormatTaskList();
    }
  }
}

/*
 * Lists format descriptions in a tree under three fixed folder nodes for application, user and
 * project formats. A format goes under a folder according to its Type. The folders are built once
 * in the constructor and hidden until they receive a child. Assigning Formats empties and hides
 * every folder, then refills them and expands the tree. SelectedFormat reads and writes the
 * selection through each leaf's Tag, which holds its FormatInfo; folders cannot be selected.
 */
using Infragistics.Win.UltraWinTree;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Controls
{
  public class FormatsTreeControl : UltraTree
  {
    #region Constructors

    public FormatsTreeControl()
    {
      Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
      Override.NodeDoubleClickAction  = NodeDoubleClickAction.ToggleExpansion;

      Initialize();
    }

    #endregion

    #region Properties

    [System.ComponentModel.Browsable(false)]
    public FormatInfo SelectedFormat
    {
      get { return GetSelectedFormat(); }
      set { SelectFormat(value); }
    }

    #region Formats Property

    private IFormatInfoCollection mFormats;

    public IFormatInfoCollection Formats
    {
      get { return mFormats; }
      set { SetFormats(value); }
    }

    #endregion

    #endregion
    
    /// <summary>
    /// Clears the selection before searching, so a format missing from its folder leaves nothing
    /// selected. A null argument leaves the current selection as it is. Leaves are matched with
    /// Equals, and only the first match is selected.
    /// </summary>
    private void SelectFormat(FormatInfo formatInfo)
    {
      if (formatInfo == null)
      {
        return;
      }

      SelectedNodes.Clear();
      UltraTreeNode formatNode = GetFormatNode(formatInfo.Type);

      if (formatNode != null)
      {
        foreach (UltraTreeNode node in formatNode.Nodes)
        {
          FormatInfo nodeFormatInfo = node.Tag as FormatInfo;

          if ((nodeFormatInfo != null) && nodeFormatInfo.Equals(formatInfo))
          {
            node.Selected = true;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Returns null unless exactly one node is selected and its Tag is a FormatInfo. For example,
    /// two selected leaves give null.
    /// </summary>
    public FormatInfo GetSelectedFormat()
    {
      FormatInfo formatInfo = null;

      if (SelectedNodes.Count == 1)
      {
        UltraTreeNode node = SelectedNodes[0];

        if ((node.Tag != null) && (node.Tag is FormatInfo))
        {
          formatInfo = node.Tag as FormatInfo;
        }
      }

      return formatInfo;
    }
    
    /// <summary>
    /// The folders are created once and kept; later repopulation clears only their children. The
    /// order of these calls sets their display order.
    /// </summary>
    private void Initialize()
    {
      mAppFormats     = AddFormatGroupNode(SpecialStrings.ApplicationFormats);
      mUserFormats    = AddFormatGroupNode(SpecialStrings.UserFormats);
      mProjectFormats = AddFormatGroupNode(SpecialStrings.ProjectFormats);
    }

    private UltraTreeNode AddFormatGroupNode(string text)
    {
      UltraTreeNode newNode = Nodes.Add();
      newNode.Text = text;
      // Folders are not selectable, so clicks can select only format leaves.
      newNode.Override.SelectionType = SelectType.None;
      newNode.LeftImages.Add(Icons.YellowFolder);
      // Each folder stays hidden until PopulateTree adds a format of its type.
      newNode.Visible = false;
      return  newNode; 
    }

    /// <summary>
    /// FormatType.Owner maps to the user folder. Any type without a folder yields null, and
    /// PopulateTree skips formats of that type.
    /// </summary>
    private UltraTreeNode GetFormatNode(FormatType type)
    {
      switch (type)
      {
        case FormatType.Application:   return mAppFormats;
        case FormatType.Owner:         return mUserFormats;
        case FormatType.Project:       return mProjectFormats;
        default:                       return null;
      }
    }

    private void SetFormats(IFormatInfoCollection formats)
    {
      mFormats = formats;
      PopulateTree(formats);
    }

    private void PopulateTree(IFormatInfoCollection formats)
    {
      // Clearing comes before the null check, so assigning null leaves all folders empty and
      // hidden.
      ClearNodes();

      if (formats == null)
      {
        return;
      }

      foreach (FormatInfo formatInfo in formats)
      {
        UltraTreeNode node = GetFormatNode(formatInfo.Type);
        if (node != null)
        {
          // A folder becomes visible as soon as it gets its first child.
          node.Visible = true;
          UltraTreeNode childNode = node.Nodes.Add();
          childNode.Text = formatInfo.Name;
          childNode.Tag = formatInfo;
        }
      }

      ExpandAll();
    }

    private void ClearNodes()
    {
      // Walks every FormatType value, so each folder that GetFormatNode maps is emptied and
      // hidden; the folder nodes themselves are kept.
      foreach (FormatType type in System.Enum.GetValues(typeof(FormatType)))
      {
        UltraTreeNode node = GetFormatNode(type);
        if (node != null)
        {
          node.Nodes.Clear();
          node.Visible = false;
        }
      }
    }
    
    #region Fields

    private UltraTreeNode mUserFormats;
    private UltraTreeNode mAppFormats;
    private UltraTreeNode mProjectFormats;

    #endregion
  }
}

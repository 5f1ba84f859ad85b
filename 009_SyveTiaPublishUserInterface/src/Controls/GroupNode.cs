/*
 * Builds the tree node for one project group: it shows the group icon and holds three child
 * category nodes for that group's stylesheets, scripts and fragments.
 */
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.Resources;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.UserInterface.Controls
{
    /// <summary>
    /// Node that represents the Group in the Project Group tree
    /// </summary>
    class GroupNode : GroupManagerNode<IGroup>
    {
        public GroupNode(IGroup group) : base(group)
        {
            Initialize(group);
        }

        private void Initialize(IGroup group)
        {
            this.LeftImages.Add(Icons.Group);

            // The order in which the children are added sets their order under the group:
            // stylesheets, then scripts, then fragments. Each child is built from the same group
            // and one category.
            FileCategoryNode typeNode = new FileCategoryNode(group, SyveTia.Publish.Core.Files.FileCategory.Stylesheet);
            this.Nodes.Add(typeNode);

            FileCategoryNode scriptNode = new FileCategoryNode(group, SyveTia.Publish.Core.Files.FileCategory.Script);
            this.Nodes.Add(scriptNode);
            
            FileCategoryNode fragmentNode = new FileCategoryNode(group, SyveTia.Publish.Core.Files.FileCategory.Fragment);
            this.Nodes.Add(fragmentNode);
        } 
    }
}

/*
 * Restricts the top level of a node tree to groups with distinct names: inserting any non-group
 * throws, and so does inserting a group whose Name GetByName already finds.
 */
using System;
using System.Xml.XPath;

using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core.Collections
{
    public class RootNodeCollection : NodeCollection
    {
        protected override void InternalInsert(int index, Node item)
        {
            if( item is GroupNode)
            {
                GroupNode g = item as GroupNode;
                // GetByName compares names with String.Compare, so the duplicate check is
                // case-sensitive.
                if(GetByName(g.Name) == null)
                    base.InternalInsert(index, item);
                else
                    throw new Exception(SyveTia.Publish.Core.Resources.ErrorStrings.GroupNameExists);
            }
            else
                throw new Exception("Only groups are allowed at the top level");
        }
    }
}

/*
 * Builds a tree of composition spec entries in which each node is either a group or a container.
 * The private constructor forces creation through the Group and Container factories. Name, title
 * and kind are fixed at creation, while callers fill the Children list directly.
 */
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Composition
{
    public class CompositionSpecNode
    {
        private readonly bool mIsContainer;
        private readonly string mName;
        private readonly string mTitle;
        private readonly List<CompositionSpecNode> mChildren;

        private CompositionSpecNode(bool isContainer, string name, string title)
        {
            mIsContainer = isContainer;
            mName = name;
            mTitle = title;
            mChildren = new List<CompositionSpecNode>();
        }

        public static CompositionSpecNode Group(string name, string title)
        {
            return new CompositionSpecNode(false, name, title);
        }

        public static CompositionSpecNode Container(string name, string title)
        {
            // A container with a null or empty title uses its name as the title. For example,
            // Container("guides", null) has the title guides. Group keeps the title as given, even
            // null.
            return new CompositionSpecNode(true, name, string.IsNullOrEmpty(title) ? name : title);
        }

        public bool IsContainer
        {
            get { return mIsContainer; }
        }

        public string Name
        {
            get { return mName; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        public List<CompositionSpecNode> Children
        {
            get { return mChildren; }
        }
    }
}

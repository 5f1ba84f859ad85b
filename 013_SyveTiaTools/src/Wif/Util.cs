/*
 * Normalizes a parsed document in place before it goes to XSLT. It strips Style blocks that have
 * no element children, merges adjacent compatible TextRuns inside each Paragraph, drops link-only
 * runs, and then logs the text of embedded message markers. Every XPath query goes through one
 * shared static namespace manager that maps the wwdoc prefix to the document schema namespace.
 * Merging decides compatibility from four things: the stylename attribute, the Style block
 * contents, the Condition names and the Link elements. Runs that hold only Style, Marker or
 * IndexMarker children, or none, get looser rules. Removals inside a loop are deferred until the
 * loop has moved past the node being removed.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

using SyveTia.Common.Logging;

namespace SyveTia.Tools.Wif
{
    internal static class Util
    {
        internal static readonly String sm_DefaultNameSpace = "urn:SyveTia-Document-Schema";
        internal static readonly String sm_DefaultNameSpacePrefix = "wwdoc";
        /// <summary>
        /// Shared by every query in this class. It is built once in the static constructor, so any
        /// query using the wwdoc prefix depends on that mapping being registered.
        /// </summary>
        internal static XmlNamespaceManager sm_NamespaceManager;

        static Util()
        {
            sm_NamespaceManager = new XmlNamespaceManager(new NameTable());
            // Queries written as "wwdoc:Name" only resolve because of this registration; without
            // it, SelectSingleNode and SelectNodes would fail on an undefined prefix.
            sm_NamespaceManager.AddNamespace(sm_DefaultNameSpacePrefix, sm_DefaultNameSpace);
        }

        /// <summary>
        /// Massage the WIF into a more readable structure.
        /// </summary>
        /// <param name="wifInstance">A WIF instance being prepared for XSLT transformation</param>
        internal static void Normalize(ref XmlDocument wifInstance)
        {
            // Drop ALL empty style blocks.  These will be empty only if
            // NO styling attributes were in a Style node, so we presume
            // they should alwayts be dropped.
            RemoveEmptyStyleBlocks(wifInstance.SelectSingleNode("/wwdoc:Document/wwdoc:Content", sm_NamespaceManager));
            // Runs after the empty-Style pass and before message reporting, so the merge sees only
            // Style blocks that still hold elements.
            MergeParagraphTextRuns(wifInstance);
            ReportEmbeddedMessages(wifInstance);
        }

        /// <summary>
        /// Returns String.Empty both when the node has no attributes and when stylename is absent.
        /// Callers cannot tell a missing attribute from an empty one, and they treat both as "no
        /// stylename".
        /// </summary>
        private static String GetStylenameAttribute(XmlNode textRun)
        {
            String stylename = String.Empty;
            if (textRun.Attributes != null)
            {
                XmlNode stylenameNode = textRun.Attributes.GetNamedItem("stylename");
                if (stylenameNode != null)
                {
                    stylename = stylenameNode.Value;
                }
            }
            return stylename;
        }

        /// <summary>
        /// Flattens a Style block's wwdoc:Attribute children into a name-to-value map. A null block
        /// gives an empty map, so a run without a Style compares equal to one whose Style holds
        /// only ignored entries. Children that are not wwdoc:Attribute are skipped.
        /// </summary>
        private static Dictionary<String, String> StyleBlockToDictionary(XmlNode styleBlock)
        {
            Dictionary<String, String> styleDictionary = new Dictionary<String, String>();
            if (styleBlock != null)
            {
                XPathNavigator attributeNavigator = styleBlock.CreateNavigator();
                if (attributeNavigator.MoveToFirstChild())
                {
                    do
                    {
                        if (String.Compare(attributeNavigator.LocalName, "Attribute", StringComparison.Ordinal) == 0
                            && String.Compare(attributeNavigator.NamespaceURI, Util.sm_DefaultNameSpace, StringComparison.Ordinal) == 0)
                        {
                            String attributeName = attributeNavigator.GetAttribute("name", "");
                            String attributeValue = attributeNavigator.GetAttribute("value", "");
                            // An Attribute with an empty name or empty value is dropped. For
                            // example, name="font" value="" contributes nothing, so it cannot
                            // cause a style mismatch.
                            if (attributeName.Length > 0 && attributeValue.Length > 0)
                            {
                                // The indexer overwrites, so when a name repeats, the last value
                                // wins and the count stays at one entry.
                                styleDictionary[attributeName] = attributeValue;
                            }
                        }
                    } while (attributeNavigator.MoveToNext());
                }
            }
            return styleDictionary;
        }

        /// <summary>
        /// Two runs match when their flattened Style maps have the same entries with ordinally
        /// equal values. Two runs with no usable Style attributes both produce empty maps and
        /// therefore match.
        /// </summary>
        private static bool StyleBlocksMatch(XmlNode alphaTextRun, XmlNode betaTextRun)
        {
            bool stylesMatch = false;
            Dictionary<String, String> alphaStyle = Util.StyleBlockToDictionary(alphaTextRun.SelectSingleNode("wwdoc:Style", sm_NamespaceManager));
            Dictionary<String, String> betaStyle = Util.StyleBlockToDictionary(betaTextRun.SelectSingleNode("wwdoc:Style", sm_NamespaceManager));
            // Equal counts plus every alpha key being present in beta with the same value means
            // the key sets are identical, so no reverse check is needed.
            if (alphaStyle.Count == betaStyle.Count)
            {
                stylesMatch = true;
                foreach (String alphaStyleKey in alphaStyle.Keys)
                {
                    if (!betaStyle.ContainsKey(alphaStyleKey))
                    {
                        stylesMatch = false;
                        break;
                    }
                    if (String.Compare(alphaStyle[alphaStyleKey], betaStyle[alphaStyleKey], StringComparison.Ordinal) != 0)
                    {
                        stylesMatch = false;
                        break;
                    }
                }
            }
            return stylesMatch;
        }

        /// <summary>
        /// Compares only the set of Condition names under each run's Conditions element. Order,
        /// repeats and any other attributes are ignored, and Condition elements without a name
        /// attribute are skipped. Two runs with no conditions match.
        /// </summary>
        private static bool ConditionsMatch(XmlNode alphaTextRun, XmlNode betaTextRun)
        {
            bool match = false;
            Dictionary<String, Boolean> alphaConditions = new Dictionary<string, bool>();
            Dictionary<String, Boolean> betaConditions = new Dictionary<string, bool>();

            XmlNodeList alphaConditionList = alphaTextRun.SelectNodes("wwdoc:Conditions/wwdoc:Condition", Util.sm_NamespaceManager);
            foreach (XmlNode condition in alphaConditionList)
            {
                XmlNode nameNode = condition.Attributes["name"];
                if (null != nameNode)
                {
                    // A boolean map is used as a set, so a name listed twice counts once. For
                    // example, {A, A} and {A} both give one entry and match.
                    alphaConditions[nameNode.Value] = true;
                }
            }
            XmlNodeList betaConditionList = betaTextRun.SelectNodes("wwdoc:Conditions/wwdoc:Condition", Util.sm_NamespaceManager);
            foreach (XmlNode condition in betaConditionList)
            {
                XmlNode nameNode = condition.Attributes["name"];
                if (null != nameNode)
                {
                    betaConditions[nameNode.Value] = true;
                }
            }
            // As with style maps, equal sizes plus containment in one direction means the two name
            // sets are identical.
            if (alphaConditions.Count == betaConditions.Count)
            {
                match = true;
                foreach (String alphaCondition in alphaConditions.Keys)
                {
                    if (!betaConditions.ContainsKey(alphaCondition))
                    {
                        match = false;
                        break;
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// True when the run has no wwdoc element child, or when every node from the first wwdoc
        /// element onward is a Style, Marker or IndexMarker. Nodes before the first wwdoc element
        /// are never examined. Such runs carry no visible text, so the merge step lets them adopt a
        /// neighbour's stylename, style and link.
        /// </summary>
        private static bool EmptyOrMarkerOnlyTextRun(XmlNode textRun)
        {
            bool emptyOrMarker = true;
            XmlNode childNode = textRun.SelectSingleNode("wwdoc:*", sm_NamespaceManager);
            // Stops at the first disqualifying node; the flag doubles as the loop exit.
            while (childNode != null && emptyOrMarker)
            {
                if (childNode.NamespaceURI == Util.sm_DefaultNameSpace)
                {
                    if (String.Compare(childNode.Name, "Style", StringComparison.Ordinal) == 0
                        || String.Compare(childNode.Name, "Marker", StringComparison.Ordinal) == 0
                        || String.Compare(childNode.Name, "IndexMarker", StringComparison.Ordinal) == 0)
                    {
                        // fine, do nothing
                    }
                    else
                    {
                        emptyOrMarker = false;
                    }
                }
                else
                {
                    // Any following sibling outside the document namespace, including a text node,
                    // whose NamespaceURI is empty, makes the run count as having content.
                    emptyOrMarker = false;
                }
                // iterate
                childNode = childNode.NextSibling;
            }
            return emptyOrMarker;
        }

        /// <summary>
        /// Same walk as EmptyOrMarkerOnlyTextRun but accepts only Style and Link. A run with no
        /// wwdoc children also returns true.
        /// </summary>
        private static bool LinkOnlyTextRun(XmlNode textRun)
        {
            bool linkOnly = true;
            XmlNode childNode = textRun.SelectSingleNode("wwdoc:*", sm_NamespaceManager);
            while (childNode != null && linkOnly)
            {
                if (childNode.NamespaceURI == Util.sm_DefaultNameSpace)
                {
                    if (String.Compare(childNode.Name, "Style", StringComparison.Ordinal) == 0
                        || String.Compare(childNode.Name, "Link", StringComparison.Ordinal) == 0)
                    {
                        // fine, do nothing
                    }
                    else
                    {
                        linkOnly = false;
                    }
                }
                else
                {
                    linkOnly = false;
                }
                // iterate
                childNode = childNode.NextSibling;
            }
            return linkOnly;
        }

        /// <summary>
        /// Walks the subtree depth-first and removes every wwdoc:Style child that has no element
        /// children; text or comments inside a Style do not count. Style elements themselves are
        /// not descended into. Removal waits until the enumeration of ChildNodes finishes, because
        /// removing a child during foreach would disturb the live node list.
        /// </summary>
        private static void RemoveEmptyStyleBlocks(XmlNode paramNode)
        {
            List<XmlNode> nodesToRemove = null;
            foreach (XmlNode childNode in paramNode.ChildNodes)
            {
                if (String.Compare(childNode.LocalName, "Style", StringComparison.Ordinal) == 0
                    && String.Compare(childNode.NamespaceURI, Util.sm_DefaultNameSpace, StringComparison.Ordinal) == 0)
                {
                    int count = 0;
                    foreach (XmlNode grandChildNode in childNode.ChildNodes)
                    {
                        if (grandChildNode.NodeType == XmlNodeType.Element)
                        {
                            count++;
                        }
                    }
                    if (count == 0)
                    {
                        if (nodesToRemove == null)
                        {
                            nodesToRemove = new List<XmlNode>();
                        }
                        nodesToRemove.Add(childNode);
                    }
                }
                else
                {
                    // Every non-Style child is searched recursively, so empty Style blocks at any
                    // depth under the starting node are found.
                    RemoveEmptyStyleBlocks(childNode);
                }
            }
            if (nodesToRemove != null)
            {
                foreach (XmlNode nodeToRemove in nodesToRemove)
                {
                    // Each node is removed from the parent that was being enumerated, and that
                    // enumeration is over by this point.
                    paramNode.RemoveChild(nodeToRemove);
                }
            }
        }

        /// <summary>
        /// Removes runs that hold nothing but Style and Link children, while keeping at least one
        /// TextRun in the paragraph. The TextRun count is taken fresh on each hit. With two
        /// link-only runs, the first goes (count 2) and the second stays (count 1).
        /// </summary>
        private static void RemoveLinkOnlyTextRuns(XmlNode paragraph)
        {
            XmlNode firstChild = paragraph.SelectSingleNode("wwdoc:TextRun", sm_NamespaceManager);
            XmlNode nodeToRemove = null;
            while (firstChild != null)
            {
                // The walk follows NextSibling from the first TextRun, so other node types are
                // visited too; this check limits removal to wwdoc:TextRun elements.
                if (String.Compare(firstChild.LocalName, "TextRun", StringComparison.Ordinal) == 0
                    && String.Compare(firstChild.NamespaceURI, Util.sm_DefaultNameSpace, StringComparison.Ordinal) == 0)
                {
                    if (LinkOnlyTextRun(firstChild))
                    {
                        if (paragraph.SelectNodes("wwdoc:TextRun", Util.sm_NamespaceManager).Count > 1)
                        {
                            nodeToRemove = firstChild;
                        }
                    }
                }
                // iterate
                firstChild = firstChild.NextSibling;
                // Removal happens only after the cursor has advanced, so NextSibling was read
                // while the node was still attached.
                if (nodeToRemove != null)
                {
                    nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                    nodeToRemove = null;
                }
            }
        }

        /// <summary>
        /// Walks a paragraph's children once, keeping the current primary run in firstChild and
        /// comparing it with each following TextRun. When they are compatible, one run absorbs the
        /// other and the absorbed run is removed. The survivor then stays primary, so a chain of
        /// compatible runs collapses into one. Any non-TextRun sibling clears the primary, so runs
        /// on either side of another element are never merged.
        /// </summary>
        private static void MergeCompatibleTextRuns(XmlNode paragraph)
        {
            XmlNode firstChild = paragraph.SelectSingleNode("wwdoc:TextRun", Util.sm_NamespaceManager);
            if (firstChild != null)
            {
                XmlNode nextSibling = firstChild.NextSibling;
                XmlNode nodeToRemove = null;
                while (nextSibling != null)
                {
                    if (String.Compare(nextSibling.LocalName, "TextRun", StringComparison.Ordinal) == 0
                        && String.Compare(nextSibling.NamespaceURI, Util.sm_DefaultNameSpace, StringComparison.Ordinal) == 0)
                    {
                        XmlNode candidate = nextSibling;
                        // firstChild is null right after a non-TextRun sibling. In that case no
                        // comparison is made, and the candidate simply becomes the new primary
                        // further down.
                        if (null != firstChild)
                        {
                            bool isCompatible = true;

                            String lhsStylename;
                            String rhsStylename;

                            bool bIsEmptyOrMarkerOnly = Util.EmptyOrMarkerOnlyTextRun(firstChild);
                            bool bCanBeEmptyOrMarkerOnly = Util.EmptyOrMarkerOnlyTextRun(candidate);

                            lhsStylename = GetStylenameAttribute(firstChild);
                            rhsStylename = GetStylenameAttribute(candidate);

                            // Stylenames must match
                            if (isCompatible)
                            {
                                // Ordinal comparison of the stylename attributes, where a missing
                                // attribute counts as the empty string.
                                isCompatible = String.Compare(lhsStylename, rhsStylename, StringComparison.Ordinal) == 0;
                                if (!isCompatible)
                                {
                                    // need to check case where lhs is EmptyOrMarkerOnly AND custom CSS is indicated
                                    if (bIsEmptyOrMarkerOnly && lhsStylename.Length == 0)
                                    {
                                        isCompatible = true;
                                    }
                                    // need to check case where rhs/candidate is EmptyOrMarkerOnly AND custom CSS is indicated
                                    if (bCanBeEmptyOrMarkerOnly && rhsStylename.Length == 0)
                                    {
                                        isCompatible = true;
                                    }
                                }
                            }

                            // Style blocks must match
                            if (isCompatible)
                            {
                                // Differing Style blocks are forgiven when either side has no
                                // visible content, because that side's formatting would not show.
                                isCompatible = StyleBlocksMatch(firstChild, candidate);
                                if (!isCompatible)
                                {
                                    // if either text run is EmptyOrMarkerOnly then ok to continue
                                    if (bIsEmptyOrMarkerOnly || bCanBeEmptyOrMarkerOnly)
                                    {
                                        isCompatible = true;
                                    }
                                }
                            }

                            // Conditions must match
                            if (isCompatible)
                            {
                                // Conditions get no relaxation: both runs must carry the same set
                                // of condition names.
                                isCompatible = ConditionsMatch(firstChild, candidate);
                            }

                            XmlNode firstTextRunLink = null;
                            XmlNode candidateTextRunLink = null;

                            // Links must exist in both of both equal in these scenarios:
                            //      ideal: Both text runs have links (and will merge into the primary when ready)
                            //      special: Both text runs don't have links (will simply combine and eliminate a run)
                            //      special: Both text runs have CSS that matches (will combine to eliminate a run)
                            //      one only, not the other:
                            //          if primary has link and will merge with second, then ok
                            //          if primary has no link and secondary does, then ok  (use secondary run that has link)
                            //          if primary has no link and secondary does not, then ok (CSS match checked previously)

                            if (isCompatible)
                            {
                                firstTextRunLink = firstChild.SelectSingleNode("wwdoc:Link", sm_NamespaceManager);
                                candidateTextRunLink = candidate.SelectSingleNode("wwdoc:Link", sm_NamespaceManager);

                                bool bLinkAndCSSMatch = false;

                                // Counts as a stylename match only when both names are non-empty
                                // and equal. Two runs that both lack a stylename do not qualify
                                // here.
                                if (rhsStylename.Length > 0 && String.Compare(lhsStylename, rhsStylename, StringComparison.Ordinal) == 0)
                                {
                                    bLinkAndCSSMatch = true;
                                }

                                // The flag is reset so that exactly one of the link cases below
                                // has to re-enable it. When both runs have links but their
                                // OuterXml differs, the merge is refused.
                                isCompatible = false;
                                if (firstTextRunLink == null && candidateTextRunLink == null)
                                {
                                    isCompatible = true;
                                }
                                // Case where Both TextRuns have links that must match:
                                if (firstTextRunLink != null || candidateTextRunLink != null)
                                {
                                    if (firstTextRunLink != null && candidateTextRunLink != null)
                                    {
                                        if (String.Compare(firstTextRunLink.OuterXml, candidateTextRunLink.OuterXml, StringComparison.Ordinal) == 0)
                                        {
                                            isCompatible = true;
                                        }
                                    }
                                    // Only the candidate has a link. The merge is allowed when the
                                    // stylenames match or when the primary has no visible content;
                                    // the direction test below then keeps the candidate, which
                                    // holds the link.
                                    if (firstTextRunLink == null && candidateTextRunLink != null)
                                    {
                                        if (bLinkAndCSSMatch || bIsEmptyOrMarkerOnly)
                                        {
                                            isCompatible = true;
                                        }
                                    }
                                    // Only the primary has a link. The merge is allowed when the
                                    // stylenames match or when the candidate has no visible
                                    // content; the primary is kept and the candidate's children
                                    // are appended.
                                    if (firstTextRunLink != null && candidateTextRunLink == null)
                                    {
                                        if (bLinkAndCSSMatch || bCanBeEmptyOrMarkerOnly)
                                        {
                                            isCompatible = true;
                                        }
                                    }
                                }
                            }

                            if (isCompatible)
                            {
                                // The candidate survives when it alone holds the link or when the
                                // primary has no visible content. The primary's copyable children
                                // are placed in front of the candidate's, so document order is
                                // kept, and the candidate then becomes the primary for the next
                                // comparison.
                                if ((firstTextRunLink == null && candidateTextRunLink != null) || bIsEmptyOrMarkerOnly)
                                {
                                    // In the order of moving content, need to preserve whitespace so do NOT append to primary
                                    CombineTextRunsInSecond(firstChild, candidate);
                                    nodeToRemove = firstChild;       // Mark primary for removal
                                    firstChild = candidate;                 // Make secondary primary
                                }
                                else
                                {
                                    // Otherwise the primary survives and the candidate's copyable
                                    // children are appended. firstChild is left unchanged, so the
                                    // next TextRun is compared with the grown primary.
                                    CombineTextRunsInFirst(firstChild, candidate);
                                    nodeToRemove = candidate;       // Mark secondary text run for removal
                                }
                            }
                        }
                        // No merge happened, or the comparison was skipped, so the candidate
                        // becomes the run that later siblings are compared with.
                        if (nodeToRemove == null)
                        {
                            firstChild = candidate;
                        }
                    }
                    else
                    {
                        // see if new candidates in any other runs types
                        firstChild = null;
                    }
                    // iterate
                    nextSibling = nextSibling.NextSibling;
                    // The absorbed run is detached only after nextSibling has moved on. Removing
                    // it earlier would leave the cursor on a detached node with no siblings, and
                    // the loop would end too soon.
                    if (nodeToRemove != null)
                    {
                        nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                        nodeToRemove = null;
                    }
                }
            }
        }

        /// <summary>
        /// Visits every element under the given node, depth-first. Each wwdoc:Paragraph is first
        /// merged and then stripped of link-only runs, before its children are visited. Nested
        /// paragraphs are therefore handled as well, and the recursion enumerates the
        /// already-reduced child list.
        /// </summary>
        private static void CleanUpTextRuns(XmlNode node)
        {
            // This code will clean up redundant TextRun segments.

            // handle current node, if it's a paragraph
            if (node.NodeType == XmlNodeType.Element)
            {
                if (node.NamespaceURI == Util.sm_DefaultNameSpace
                    && String.Compare(node.Name, "Paragraph", StringComparison.Ordinal) == 0)
                {
                    // handle merge with a paragraph context
                    XmlNode paragraph = node;
                    // first merge any redundant runs
                    MergeCompatibleTextRuns(paragraph);
                    // then drop away Link only runs if possible
                    RemoveLinkOnlyTextRuns(paragraph);
                }

                // iterate over child nodes, if any
                if (node.HasChildNodes)
                {
                    // Only elements are processed further; text and other node types end the
                    // recursion immediately.
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        CleanUpTextRuns(childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the cleanup at the document element, so every Paragraph in the whole document is
        /// processed, not only those under Content.
        /// </summary>
        private static void MergeParagraphTextRuns(XmlDocument wifInstance)
        {
            XmlNode documentNode = wifInstance.DocumentElement;
            CleanUpTextRuns(documentNode);
        }

        /// <summary>
        /// Deep-copies the first run's copyable children into the second run, placing them ahead of
        /// the second run's original content. The reference child is captured before the loop, so
        /// each copy lands after the previous one and the first run's order is kept. If the second
        /// run has no children, the reference is null and InsertBefore appends. The first run is
        /// left intact; the caller removes it.
        /// </summary>
        private static void CombineTextRunsInSecond(XmlNode first, XmlNode second)
        {
            // in order of copy needs
            XmlNode secondFirst = second.FirstChild;
            if (first.HasChildNodes)
            {
                foreach (XmlNode childNode in first)
                {
                    bool canCopy = OKToCombineChild(childNode, second);
                    if (canCopy)
                    {
                        XmlNode copyNode = childNode.CloneNode(true);
                        second.InsertBefore(copyNode, secondFirst);
                    }
                }
            }
        }

        /// <summary>
        /// Appends deep copies of the secondary run's copyable children to the primary in their
        /// original order. The secondary run is left intact for the caller to remove.
        /// </summary>
        private static void CombineTextRunsInFirst(XmlNode primaryTextRun, XmlNode secondaryTextRun)
        {
            // concat on second-run pieces we want
            if (secondaryTextRun.HasChildNodes)
            {
                foreach (XmlNode childNode in secondaryTextRun)
                {
                    bool canCopy = OKToCombineChild(childNode, primaryTextRun);
                    if (canCopy)
                    {
                        XmlNode copyNode = childNode.CloneNode(true);
                        primaryTextRun.AppendChild(copyNode);
                    }
                }
            }
        }

        /// <summary>
        /// Only wwdoc nodes are copied, which also leaves out text and whitespace nodes. Link and
        /// Style are never copied, so the surviving run keeps its own. Conditions are copied only
        /// when the receiving run has none; merged runs already share the same condition names, so
        /// nothing is lost.
        /// </summary>
        private static bool OKToCombineChild(XmlNode childNode, XmlNode primaryTextRun)
        {
            bool returnState = true;
            // only copy native elements
            if (String.Compare(childNode.NamespaceURI, sm_DefaultNameSpace, StringComparison.Ordinal) != 0)
            {
                returnState = false;
            }
            else if (String.Compare(childNode.Name, "Link", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // do not copy link elements (merge case), keep at last secondary
                returnState = false;
            }
            else if (String.Compare(childNode.Name, "Style", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // do not copy extra style blocks to primary
                returnState = false;
            }
            else if (String.Compare(childNode.Name, "Conditions", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // copy over conditions only if missing in primary
                XmlNode existingConditionNode = primaryTextRun.SelectSingleNode("wwdoc:Conditions", sm_NamespaceManager);
                if (existingConditionNode != null)
                {
                    returnState = false;
                }
            }
            return returnState;
        }

        /// <summary>
        /// Finds every Marker named WPMessage anywhere in the document and joins the value
        /// attributes of the Text elements in its TextRuns into one string. A leading "0:", "1:" or
        /// "2:" picks Info, Warn or Error and is removed from the text. Any other text goes to Info
        /// unchanged. Markers with no text produce no log entry.
        /// </summary>
        private static void ReportEmbeddedMessages(XmlDocument wifInstance)
        {
            XmlNodeList messages = wifInstance.SelectNodes("//wwdoc:Marker[@name = 'WPMessage']", Util.sm_NamespaceManager);
            foreach (XmlNode message in messages)
            {
                String buffer = String.Empty;
                // Only Text elements directly inside the marker's own TextRuns are read, and their
                // values are joined in document order with no separator.
                XmlNodeList children = message.SelectNodes("./wwdoc:TextRun/wwdoc:Text", Util.sm_NamespaceManager);
                foreach (XmlNode child in children)
                {
                    foreach (XmlAttribute attr in child.Attributes)
                    {
                        if (attr.Name == "value")
                        {
                            buffer += attr.Value;
                        }
                    }
                }
                if (buffer.Length > 0)
                {
                    String label = String.Empty;
                    // The label is everything up to and including the first colon. A colon at
                    // index 0 is not accepted, so ":abc" has no label and is logged in full.
                    if (buffer.IndexOf(':') > 0)
                    {
                        label = buffer.Substring(0, buffer.IndexOf(':') + 1);
                    }
                    if (label.Length > 0)
                    {
                        // For example, "1:Image missing" gives label "1:" and logs "Image missing"
                        // as a warning.
                        switch (label)
                        {
                            case "0:":
                                Log.User.Info(buffer.Substring(label.Length));
                                break;
                            case "1:":
                                Log.User.Warn(buffer.Substring(label.Length));
                                break;
                            case "2:":
                                Log.User.Error(buffer.Substring(label.Length));
                                break;
                            default:
                                // An unrecognized label such as "Note:" keeps the whole text,
                                // label included. For example, "Note: check" is logged as-is at
                                // Info.
                                Log.User.Info(buffer);
                                break;
                        }
                    }
                    else
                    {
                        Log.User.Info(buffer);
                    }
                }
            }
        }
    }
}

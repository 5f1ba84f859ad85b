/*
 * Lists seven kinds of markup node, from start and end tags to comments.
 */
using System.Xml.XPath;

namespace SyveTia.Deploy.MediaWiki.Client
{
    internal enum HTMLNodeType
    {
        CDATA,
        Comment,
        DOCTYPE,
        Empty,
        End,
        ProcessingInstruction,
        Start
    }
}

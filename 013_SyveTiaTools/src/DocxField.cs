/*
 * Holds a per-instance text buffer and a string-to-string map, both created empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SyveTia.Tools
{
    internal class DocxField
    {
        public StringBuilder Buffer = new StringBuilder();
        public Dictionary<string, string> AppliedLinks = new Dictionary<string, string>();
    }
}

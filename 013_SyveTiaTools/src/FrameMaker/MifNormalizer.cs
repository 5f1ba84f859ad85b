/*
 * Rewrites a MIF text file into a new UTF-8 file, copying every character and ending every line
 * with the platform newline, while a state machine tracks the markup so it can put repeated
 * closing angle brackets on separate lines. Normalize opens both streams and hands them to
 * ParseStateMachine.Parse, which feeds each character of each line, then a NUL as an end-of-line
 * marker, to the current state. Each state writes the character and returns the next state;
 * element, comment, string and import states keep their creator as parent and return to it when
 * they end, so the parent chain works as a stack.
 */
#region Using directives

using System;
using System.IO;
using System.Text;

#endregion Using directives
namespace SyveTia.Tools.FrameMaker
{
    internal class MifNormalizer
    {
        /// <summary>
        /// The output file is overwritten rather than appended to, and the writer is disposed
        /// before the reader, so all text is flushed when the method returns; with Encoding.UTF8
        /// the writer also emits a byte order mark.
        /// </summary>
        public static void Normalize(string inPath,  string outPath)
        {
            using (StreamReader reader = new StreamReader(inPath, Encoding.UTF8))
            {
                using (StreamWriter writer = new StreamWriter(outPath, false, Encoding.UTF8))
                {
                    ParseStateMachine sm = new ParseStateMachine();
                    sm.Parse(reader, writer);
                }
            }
        }

        private class ParseStateMachine
        {
            /// <summary>
            /// These counters are static, so they are shared by every ParseStateMachine instance
            /// and read directly by the nested state classes; Parse resets the line counters at the
            /// start of each run.
            /// </summary>
            static private int smCurrentLineNumber;
            static private int smLastCloseLineNumber;
            /// <summary>
            /// Zero-based column of the character being processed, which lets the element and
            /// import-data states tell whether an '=' starts its line.
            /// </summary>
            static private int smCharacterIndex;

            public void Parse(StreamReader reader, StreamWriter writer)
            {
                // The initial state has no parent, so it is the bottom of the stack that every
                // element eventually returns to.
                ParseState current = new InitialState(null);
                smCurrentLineNumber = 0;
                smLastCloseLineNumber = 0;
                string line;
                while (null != (line = reader.ReadLine()))
                {
                    smCurrentLineNumber++;
                    // Reset per line, so the column test sees 0 for the first character of each
                    // line.
                    smCharacterIndex = 0;
                    foreach (char workingChar in line.ToCharArray())
                    {
                        current = current.ProcessCharacter(workingChar, writer);
                        // Incremented after the call, so a state sees the column of the character
                        // it is processing, not the next one.
                        smCharacterIndex = smCharacterIndex + 1;
                    }

                    // ReadLine strips the line break, so NUL stands in for it; every state writes
                    // Environment.NewLine on it, which also adds a newline after the last line
                    // even if the input ended without one. A literal NUL inside a line takes the
                    // same path.
                    current = current.ProcessCharacter('\0', writer);
                }
            }
            /// <summary>
            /// Base of all states; the parent reference is the state to resume when this one ends.
            /// </summary>
            private class ParseState
            {
                private ParseState mParentState;
                public ParseState(ParseState inParentState)
                {
                    mParentState = inParentState;
                }

                public ParseState ParentState
                {
                    get
                    {
                        return mParentState;
                    }
                }

                /// <summary>
                /// Every state Parse can reach overrides this; the base version would hand Parse a
                /// null state.
                /// </summary>
                public virtual ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    return null;
                }
            };

            /// <summary>
            /// Text outside any element: copies characters through and only opens comments and
            /// elements.
            /// </summary>
            private class InitialState : ParseState
            {
                public InitialState(ParseState inParentState)
                    : base(inParentState)
                {

                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        case '#':
                            {
                                inWriter.Write(inCharacter);
                                returnState = new CommentState(this);
                            }
                            break;
                        case '<':
                            {
                                inWriter.Write(inCharacter);
                                returnState = new MIFElementState(this);
                            }
                            break;
                        case '\0':
                            {
                                // newline is part of the character stream in the reader, so our parsing needs to account for that
                                inWriter.Write(Environment.NewLine);
                                returnState = this;
                            }
                            break;
                        default:
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                    }

                    return returnState;
                }
            }

            /// <summary>
            /// Inside an angle-bracket element, where '&lt;' nests and '&gt;' closes; comment and
            /// string markers are recognised here so their contents are not read as brackets.
            /// </summary>
            private class MIFElementState : ParseState
            {
                public MIFElementState(ParseState inParentState)
                    : base(inParentState)
                {

                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        case '#':
                            {
                                inWriter.Write(inCharacter);
                                returnState = new CommentState(this);
                                break;
                            }
                        case '`':
                            {
                                inWriter.Write(inCharacter);
                                returnState = new StringState(this);
                                break;
                            }
                        case '<':
                            {
                                inWriter.Write(inCharacter);
                                // The new element's parent is this one, so its '>' returns here
                                // rather than to the outer level.
                                returnState = new MIFElementState(this);
                                break;                              
                            }
                        case '>':
                            {
                                // If a '>' already closed an element on this source line, a
                                // newline is written first. For the line "<A <B <C 1>>>" the first
                                // '>' is written as is and sets the last-close line, and the next
                                // two each get a newline, giving three output lines ending in
                                // "1>", ">" and ">".
                                if (smCurrentLineNumber == smLastCloseLineNumber)
                                {
                                    inWriter.Write(Environment.NewLine);
                                }
                                inWriter.Write(inCharacter);
                                smLastCloseLineNumber = smCurrentLineNumber;
                                // Closing pops one level; an extra '>' seen in the initial state
                                // is just copied as text.
                                returnState = ParentState;
                                break;
                            }
                        // Only an '=' in column 0 starts an import line; any other '=' is ordinary
                        // element text.
                        case '=':
                            // make sure it's on the first position
                            if (0 == smCharacterIndex)
                            {
                                inWriter.Write(inCharacter);
                                returnState = new ImportState(this);
                            }
                            else
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                        case '\0':
                            {
                                inWriter.Write(Environment.NewLine);
                                returnState = this;
                            }
                            break;
                        default:
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                    }

                    return returnState;
                }
            }

            /// <summary>
            /// Collects the rest of a column-0 '=' line, without the '=' itself, as the import type
            /// name, copying it unchanged.
            /// </summary>
            private class ImportState : ParseState
            {
                private StringBuilder mType;
                public ImportState(ParseState inParentState)
                    : base(inParentState)
                {
                    mType = new StringBuilder();
                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        case '\0':
                            {
                                inWriter.Write(Environment.NewLine);
                                // An ordinal, case-sensitive match on "EndInset" ends the import
                                // block and resumes the element; any other name starts raw data,
                                // so for "=FrameImage" the following lines are copied without
                                // bracket handling.
                                if (0 == string.Compare(mType.ToString(), "EndInset", StringComparison.Ordinal))
                                {
                                    returnState = ParentState;
                                }
                                else
                                {
                                    // The data state's parent is this import state, which
                                    // ImportDataState relies on to reach the element.
                                    returnState = new ImportDataState(this);
                                }
                            }
                            break;
                        default:
                            {
                                inWriter.Write(inCharacter);
                                mType.Append(inCharacter);
                                returnState = this;
                            }
                            break;
                    }

                    return returnState;
                }
            }

            /// <summary>
            /// Copies import data lines verbatim: '&lt;', '&gt;', '#' and quotes are not
            /// interpreted until a column-0 '=' appears.
            /// </summary>
            private class ImportDataState : ParseState
            {
                public ImportDataState(ParseState inParentState)
                    : base(inParentState)
                {
                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        case '=':
                            // make sure it's on the first position
                            if (0 == smCharacterIndex)
                            {
                                inWriter.Write(inCharacter);
                                // ParentState is the import state that created this one, and its
                                // parent is the element, so the new import line returns to the
                                // element when it reads EndInset instead of stacking another
                                // import level.
                                returnState = new ImportState(ParentState.ParentState);
                            }
                            else
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                        case '\0':
                            {
                                inWriter.Write(Environment.NewLine);
                                returnState = this;
                            }
                            break;
                        default:
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                    }

                    return returnState;
                }
            }

            /// <summary>
            /// A '#' comment runs only to the end of its line.
            /// </summary>
            private class CommentState : ParseState
            {
                public CommentState(ParseState inParentState)
                    : base(inParentState)
                {

                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        case '\0':
                            inWriter.Write(Environment.NewLine);
                            // Returning at end of line means the next line resumes in whatever
                            // state the comment interrupted.
                            returnState = ParentState;
                            break;
                        default:
                            inWriter.Write(inCharacter);
                            returnState = this;
                            break;
                    }

                    return returnState;
                }
            }

            /// <summary>
            /// A string opened by a backquote; it may span lines and its contents never change the
            /// nesting.
            /// </summary>
            private class StringState : ParseState
            {
                public StringState(ParseState inParentState)
                    : base(inParentState)
                {
                }

                public override ParseState ProcessCharacter(char inCharacter, StreamWriter inWriter)
                {
                    ParseState returnState;
                    switch (inCharacter)
                    {
                        // The first apostrophe ends the string and resumes the state that opened
                        // it.
                        case '\'':
                            {
                                inWriter.Write(inCharacter);
                                returnState = ParentState;
                            }
                            break;
                        case '\0':
                            {
                                inWriter.Write(Environment.NewLine);
                                returnState = this;
                            }
                            break;
                        default:
                            {
                                inWriter.Write(inCharacter);
                                returnState = this;
                            }
                            break;
                    }

                    return returnState;
                }
            }
        }
    }
}

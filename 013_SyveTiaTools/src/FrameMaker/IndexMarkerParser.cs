namespace SyveTia.Tools.FrameMaker
{
	#region Namespaces

	using System;
	using System.Collections.Generic;

	#endregion

	/// <summary>
	/// Used to parse an index marker into tokens.
	/// </summary>
	/// <remarks>
	/// Simple state machine.
	/// Index marker text format is,
	///		:sort entry text[level1 level2; sort of level 2]
	///		sort entry text[level1 level2;sort of level 2]
	///		sort entry text
	///		sort entry text:sub sort:sub sub sort
	/// </remarks>
	internal class IndexMarkerParser
	{
		/// <summary>
		/// Known FrameMaker index marker tokens
		/// </summary>
		public enum Token
		{
			/// <summary>
			/// Unknown token.
			/// </summary>
			Unknown,

			/// <summary>
			/// ';' separator token.
			/// </summary>
			IndexEntriesSeparator,

			/// <summary>
			/// An index entry
			/// </summary>
			IndexEntry,

			/// <summary>
			/// Sort text for entry
			/// </summary>
			SortEntry,

			/// <summary>
			/// End token.
			/// </summary>
			End,
		}

		/// <summary>
		/// Create instance of the class.
		/// </summary>
		/// <param name="indexMarkerText">Index Marker text</param>
		public IndexMarkerParser( string indexMarkerText )
		{
			mIndexMarkerText = indexMarkerText;
			mPosition = 0;
			mStateStack = new List<State>();
			// The state and buffer stacks are never empty; the bottom entries stay in place for
			// the parser's lifetime.
			mStateStack.Add( State.Start );
			mBufferStack = new List<System.Text.StringBuilder>();
			mBufferStack.Add( new System.Text.StringBuilder() );
			// Nothing in the parser changes this flag after Reset, so LinkBack always returns
			// true.
			mLinkBack = true;
		}

		/// <summary>
		/// FrameMaker states
		/// </summary>
		private enum State
		{
			Start,
			Index,
			Sort,
			Escaped,
			ProcessingInstruction,
			Separator,
			Stop,
		}

		/// <summary>
		/// Get the current state.
		/// </summary>
		private State CurrentState
		{
			get { return mStateStack[ mStateStack.Count - 1 ]; }
		}

		/// <summary>
		/// Get the current buffer.
		/// </summary>
		private System.Text.StringBuilder CurrentBuffer
		{
			get { return mBufferStack[ mBufferStack.Count - 1 ]; }
		}

		/// <summary>
		/// Get the latest extracted token text.
		/// </summary>
		public string TokenText
		{
			// Reads the top buffer, which holds the text gathered for the last token returned.
			get { return CurrentBuffer.ToString(); }
		}

		/// <summary>
		/// Check if last token has link back.
		/// </summary>
		public bool LinkBack
		{
			get { return mLinkBack; }
		}

		/// <summary>
		/// Go back to the beginning to parse again.
		/// </summary>
		public void Reset()
		{
			mPosition = 0;
			mStateStack.Clear();
			mStateStack.Add( State.Start );
			// Keeps the bottom buffer instance and empties it, so the text is cleared and no new
			// builder is needed.
			System.Text.StringBuilder buffer = mBufferStack[ 0 ];
			mBufferStack.Clear();
			buffer.Length = 0;
			mBufferStack.Add( buffer );
			mLinkBack = true;
		}

		/// <summary>
		/// Change state
		/// </summary>
		/// <param name="state">State to which to change</param>
		private void ChangeState( State state )
		{
			// Replaces the top state in place, without changing the stack depth.
			mStateStack[ mStateStack.Count - 1 ] = state;
		}

		/// <summary>
		/// Go to new state.
		/// </summary>
		/// <param name="state">State to move to.</param>
		private void PushState( State state )
		{
			mStateStack.Add( state );
		}

		/// <summary>
		/// Leave current state.
		/// </summary>
		private void PopState()
		{
			mStateStack.RemoveAt( mStateStack.Count - 1 );
		}


		/// <summary>
		/// Add a new character buffer.
		/// </summary>
		private void PushBuffer()
		{
			mBufferStack.Add( new System.Text.StringBuilder() );
		}

		/// <summary>
		/// Leave the current character buffer
		/// </summary>
		private void PopBuffer()
		{
			mBufferStack.RemoveAt( mBufferStack.Count - 1 );
		}

		/// <summary>
		/// Initial state
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token StartState()
		{
			Token token = Token.Unknown;
			// Returns Unknown, so GetNext loops straight into the Index state.
			ChangeState( State.Index );
			return token;
		}

		/// <summary>
		/// Extract marker and entry tokens
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token IndexState()
		{
			Token token = Token.Unknown;
			if ( mPosition < mIndexMarkerText.Length )
			{
				char c = mIndexMarkerText[ mPosition ];
				switch ( c )
				{
					case '\\':
						PushState( State.Escaped );
						break;

					case ':':
						// A colon ends the current level; the buffer so far is returned as an
						// entry and the state stays Index.
						token = Token.IndexEntry;
						break;

					case ';':
						// The entry before ';' is returned first; the pushed Separator state
						// yields the separator token on the next call.
						PushState( State.Separator );
						token = Token.IndexEntry;
						break;

					case '[':
						// The entry before '[' is returned first, and the following calls read
						// sort text until ']'.
						PushState( State.Sort );
						token = Token.IndexEntry;
						break;

					case '<':
						PushState( State.ProcessingInstruction );
						// The instruction text goes into its own buffer so it is not mixed into
						// the entry text.
						PushBuffer();
						break;

					case '>':
						CurrentBuffer.Append( c );
						// Keeps '>' in the entry and then takes the next character literally
						// through the Escaped state.
						PushState( State.Escaped );
						break;

					case ']':
						// A stray ']' in the Index state is dropped.
						break;

					default:
						CurrentBuffer.Append( c );
						break;
				}
				mPosition++;
			}
			else
			{
				// End of input returns the pending entry, even if empty, and switches to Stop so
				// the next call yields End.
				token = Token.IndexEntry;
				ChangeState( State.Stop );
			}
			return token;
		}

		/// <summary>
		/// Get the sort token
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token SortState()
		{
			Token token = Token.Unknown;
			if ( mPosition < mIndexMarkerText.Length )
			{
				char c = mIndexMarkerText[ mPosition ];
				switch ( c )
				{
					case '\\':
						PushState( State.Escaped );
						break;

					case ':':
						token = Token.SortEntry;
						break;

					case ']':
						token = Token.SortEntry;
						// The ']' returns the sort text and goes back to the state below, which is
						// Index.
						PopState();
						break;

					default:
						CurrentBuffer.Append( c );
						break;
				}
				mPosition++;
			}
			else
			{
				// Input ending inside '[' still returns the gathered sort text before End.
				token = Token.SortEntry;
				ChangeState( State.Stop );
			}
			return token;
		}

		/// <summary>
		/// Get an escaped character.
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token EscapedState()
		{
			Token token = Token.Unknown;
			if ( mPosition < mIndexMarkerText.Length )
			{
				char c = mIndexMarkerText[ mPosition ];
				switch ( c )
				{
					case 't':
						// "\t" becomes a tab; any other escaped character, including '\\', ':' and
						// ';', is added as is.
						CurrentBuffer.Append( '\t' );
						break;

					default:
						CurrentBuffer.Append( c );
						break;
				}
				PopState();
				mPosition++;
			}
			else
			{
				// A trailing backslash adds nothing and just goes back to the state below.
				PopState();
			}
			return token;
		}

		/// <summary>
		/// Go to processing instruction state
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token ProcessingInstructionState()
		{
			Token token = Token.Unknown;
			if ( mPosition < mIndexMarkerText.Length )
			{
				char c =  mIndexMarkerText[ mPosition ];
				switch ( c )
				{
					case '\\':
						PushState( State.Escaped );
						break;

					case '>':
						if ( string.Compare( CurrentBuffer.ToString(), "$nopage", StringComparison.OrdinalIgnoreCase) == 0 )
						{
						}
						else if ( string.Compare( CurrentBuffer.ToString(), "$singlepage", StringComparison.OrdinalIgnoreCase ) == 0 )
						{
						}
						// Normal condition
						PopState();
						// Drops the instruction text; both recognised and unknown instructions are
						// discarded the same way.
						PopBuffer();
						break;

					default:
						CurrentBuffer.Append( c );
						break;
				}
				// This state doesn't return a token
				mPosition++;
			}
			else
			{
				// An unclosed '<' at the end leaves its buffer on the stack, so the pending entry
				// is read from that buffer, not the entry buffer.
				PopState();
			}
			return token;
		}

		/// <summary>
		/// Separate 2 clauses
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token SeparatorState()
		{
			Token token = Token.Unknown;
			// Consumes no input; the ';' was already passed in the Index state.
			token = Token.IndexEntriesSeparator;
			PopState();
			return token;
		}

		/// <summary>
		/// Stop parsing.
		/// </summary>
		/// <returns>Next token available in this state.</returns>
		private Token StopState()
		{
			Token token = Token.Unknown;
			// Stop stays on top, so every later call returns End until Reset.
			token = Token.End;
			return token;
		}

		/// <summary>
		/// return the next available token
		/// </summary>
		public Token GetNext()
		{
			Token token = Token.Unknown;
			// Clears only the top buffer; tokens that use it start empty.
			CurrentBuffer.Length = 0;
			// Loops while states return Unknown, so states that only consume a character keep the
			// scan going until a token is ready.
			while( token == Token.Unknown )
			{
				switch ( CurrentState )
				{
					case State.Start:
						token = StartState();
						break;

					case State.Index:
						token = IndexState();
						break;

					case State.Sort:
						token = SortState();
						break;

					case State.Escaped:
						token = EscapedState();
						break;

					case State.ProcessingInstruction:
						token = ProcessingInstructionState();
						break;

					case State.Separator:
						token = SeparatorState();
						break;

					case State.Stop:
						token = StopState();
						break;
				}
			}
			return token;
		}

		private string mIndexMarkerText;
		private int mPosition;
		private List<State> mStateStack;
		private List<System.Text.StringBuilder> mBufferStack;
		private bool mLinkBack;
	}
}

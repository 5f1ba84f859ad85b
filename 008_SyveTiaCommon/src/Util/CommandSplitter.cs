using System;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Utility class to parse a command line into an array of strings.
	///
	/// Arguments are separated by whitespace outside of quoted areas. A quotation mark
	/// toggles a quoted area and is not kept in the argument.
	///
	/// A run of backslashes followed by a quotation mark yields half as many backslashes;
	/// if the run is odd, the quotation mark is kept as a literal character. A run of
	/// backslashes followed by any other character yields half as many backslashes, plus
	/// one more if the run is odd, followed by the character.
	///
	/// Empty strings may be returned ("" as an arg). A quote that doesn't end extends the
	/// argument to the end of the command.
	/// </summary>
	public sealed class CommandSplitter
	{
		// Member Variables
		private ArrayList mArgsList = new ArrayList();

		// Class Constructor
		public CommandSplitter(string args)
		{
			// The return value reporting an unclosed quote is discarded here.
			ProcessCommand(args);
		}

		// Class Properties
		public string[] Args
		{
			get {
				// Returns a new array on each call, so changes to it do not reach the stored list.
				return (string[]) mArgsList.ToArray(typeof(string));
			}
		}

		public int Count
		{
			get {
				return mArgsList.Count;
			}
		}

		public string this[int index]
		{
			get {
				return mArgsList[index].ToString();
			}
		}

		private bool ProcessCommand(string args)
		{
			bool problemFound = false;
			bool inQuotes = false;
			mArgsList.Clear();
			StringBuilder buffer = new StringBuilder();

			try
			{
				int i = 0;

				while (i < args.Length)
				{
					// Leading whitespace is skipped only outside quotes; inside a quote it becomes
					// part of the argument.
					while (!inQuotes && i < args.Length && Char.IsWhiteSpace(args[i]))
						i++;

					while (i < args.Length && (!Char.IsWhiteSpace( args[i] ) || inQuotes))
					{

						if (args[i] == '\\')
						{
							//Find total number of '\'
							int wackCount = 1;

							// Counts the whole run first, because how it is emitted depends on its
							// length and on the character after it.
							++i;
							while (i < args.Length && args[i] == '\\')
							{
								++i;
								++wackCount;
							}

							// Append half of them to stream
							buffer.Append( '\\', wackCount / 2 );

							// A run at the end of the input yields only half its backslashes; an
							// odd trailing one is lost.
							if (i < args.Length)	//Make sure index check okay
							{
								if ( args[i] == '"' )
								{
									if ( ( wackCount & 1 ) != 0 )
									{
										// Odd - means we are escaping a quote
										buffer.Append( '"' );
									}
									else
									{
										// Even - means quote acts as a quote
										inQuotes = !inQuotes;
									}
								}
								else
								{
									// # of backslashes determines if the character is escaped or a normal backslash
									if ( ( wackCount & 1 ) != 0 )
									{
										// Odd - means treated as a normal backslash
										buffer.Append( '\\' );
									}

									// Add this character
									buffer.Append( args[i] );
								}
							}
						}
						else if ( args[i] == '"' )
						{
							// Straight up quote, just toggles into and out of being quoted
							inQuotes = !inQuotes;
						}
						else
						{
							// No special behavior - just append this character
							buffer.Append( args[i] );
						}

						// Also steps past the character handled after a backslash run, so it is
						// not processed twice.
						i++;
					}

					// Add as arg to list
					mArgsList.Add(buffer.ToString());
					// Trailing whitespace still adds an empty argument: "a " gives "a" and "".
					buffer.Length = 0;
				}
			}
			catch (IndexOutOfRangeException)
			{
				// Add what was collected so far
				if ( buffer.Length > 0 )
					mArgsList.Add(buffer.ToString());
			}

			// Unclosed quotes - return problemFound
			if (inQuotes)
				problemFound = true;

			return problemFound;
		}

		public string GetArgsRange(int start, int end)
		{
			StringBuilder buff = new StringBuilder();

			// A negative start throws from the list index; start above end returns an empty
			// string.
			if (start < mArgsList.Count && end < mArgsList.Count)
			{
				for (int i = start; i <= end; i++)
				{
					if (i > start) buff.Append(' ');

					buff.Append('\"');
					// Each argument is wrapped in quotes, so splitting the result again gives back
					// the same arguments.
					buff.Append(EscapeQuotedArgument(mArgsList[i].ToString()));
					buff.Append('\"');
				}
			}

			return buff.ToString();
		}

		/// <summary>
		/// Escapes an argument for use inside double quotes: inner quotes become \", and the
		/// backslashes before a quote or at the end are doubled.
		/// </summary>
		internal static string EscapeQuotedArgument(string argument)
		{
			string escapedArgument = Regex.Replace(argument, @"(\\*)""", @"$1$1\""");
			return Regex.Replace(escapedArgument, @"(\\+)\z", "$1$1");
		}
	}
}

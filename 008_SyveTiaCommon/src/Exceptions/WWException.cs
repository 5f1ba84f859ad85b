/*
 * Defines an application exception base that carries a message and an optional inner exception,
 * plus a subclass that also keeps the key it reports. It also has a static helper that flattens a
 * whole exception chain into one text block.
 */
using System;
using System.Text;
using SyveTia.Common.Resources;

namespace SyveTia.Common.Exceptions {
	public class WWException : ApplicationException {

		#region Methods

		/// <summary>
		/// Walks from the given exception inward through InnerException and appends each message
		/// followed directly by its stack trace. A blank line separates each link from the previous
		/// one. A null argument gives an empty string.
		/// </summary>
		public static string ExceptionChainToString ( Exception exception ) {
			StringBuilder builder = new StringBuilder( 1024 );
			for ( Exception innerException = exception; innerException != null; innerException = innerException.InnerException ) {
				if ( builder.Length > 0 ) {
					builder.AppendLine();
					builder.AppendLine();
				}
				builder.Append( innerException.Message );
				builder.Append( innerException.StackTrace );
			}
			return builder.ToString();
		}


		#endregion


		#region Construction

		public WWException ( string message )
			: base( message ) {
		}

		public WWException ( Exception innerException, string message )
			: base( message, innerException ) {
		}


		#endregion

	}

	public class KeyExistsException : WWException {

		#region Properties

		public string Key {
			get { return mKey; }
		}


		#endregion


		#region Fields

		string mKey;


		#endregion


		#region Construction

		/// <summary>
		/// The message comes from Strings.KeyExistsFormat, and the raw key is kept separately so
		/// callers can read it without parsing the message.
		/// </summary>
		public KeyExistsException ( string key )
			: base( Strings.KeyExistsFormat( key ) ) {
			mKey = key;
		}

		public KeyExistsException ( Exception innerException, string key )
			: base( innerException, Strings.KeyExistsFormat( key ) ) {
			mKey = key;
		}


		#endregion
	}
}

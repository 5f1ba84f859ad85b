using System;
using System.Collections.Generic;
using System.IO;

namespace SyveTia.Common.Streams
{
	/// <summary>
	/// A write-only stream that replaces byte sequences on their way to the inner stream. Where
	/// several sequences match at the same place the longest wins. Bytes that could still begin a
	/// match are held back until more arrive or the stream is flushed at close. Closing this
	/// stream closes the inner one.
	/// </summary>
	public class ReplaceBytesStream : Stream
	{
		private Stream mStream;
		private List<KeyValuePair<byte[], byte[]>> mEntries;
		private int mLongestMatch;
		private byte[] mPending = new byte[0];

		public ReplaceBytesStream(Stream stream, Dictionary<byte[], byte[]> searchReplaceBytes)
		{
			mStream = stream;
			mEntries = new List<KeyValuePair<byte[], byte[]>>();
			foreach (KeyValuePair<byte[], byte[]> entry in searchReplaceBytes)
			{
				if (entry.Key != null && entry.Key.Length > 0)
				{
					mEntries.Add(entry);
					mLongestMatch = Math.Max(mLongestMatch, entry.Key.Length);
				}
			}
			mEntries.Sort(delegate(KeyValuePair<byte[], byte[]> a, KeyValuePair<byte[], byte[]> b) { return b.Key.Length.CompareTo(a.Key.Length); });
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return mStream != null && mStream.CanWrite; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }

		public override void Write(byte[] buffer, int offset, int count)
		{
			byte[] data = new byte[mPending.Length + count];
			Buffer.BlockCopy(mPending, 0, data, 0, mPending.Length);
			Buffer.BlockCopy(buffer, offset, data, mPending.Length, count);
			mPending = Process(data, false);
		}

		/// <summary>
		/// Writes out what was processed; bytes that may begin a match stay held back.
		/// </summary>
		public override void Flush()
		{
			mStream.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && mStream != null)
				{
					Process(mPending, true);
					mPending = new byte[0];
					mStream.Flush();
					mStream.Dispose();
				}
			}
			finally
			{
				mStream = null;
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Writes data with replacements and returns the tail that must wait for more bytes (empty
		/// when final).
		/// </summary>
		private byte[] Process(byte[] data, bool final)
		{
			int start = 0;
			int position = 0;
			while (position < data.Length)
			{
				if (!final && data.Length - position < mLongestMatch && IsPrefixOfMatch(data, position))
				{
					break;
				}

				KeyValuePair<byte[], byte[]>? found = null;
				foreach (KeyValuePair<byte[], byte[]> entry in mEntries)
				{
					if (Matches(data, position, entry.Key))
					{
						found = entry;
						break;
					}
				}

				if (found == null)
				{
					++position;
					continue;
				}

				mStream.Write(data, start, position - start);
				mStream.Write(found.Value.Value, 0, found.Value.Value.Length);
				position += found.Value.Key.Length;
				start = position;
			}

			mStream.Write(data, start, position - start);

			byte[] rest = new byte[data.Length - position];
			Buffer.BlockCopy(data, position, rest, 0, rest.Length);
			return rest;
		}

		private static bool Matches(byte[] data, int position, byte[] match)
		{
			if (data.Length - position < match.Length)
				return false;
			for (int i = 0; i < match.Length; ++i)
			{
				if (data[position + i] != match[i])
					return false;
			}
			return true;
		}

		// True when the bytes from position to the end are the start of some match, so a longer
		// match may still complete with the next write.
		private bool IsPrefixOfMatch(byte[] data, int position)
		{
			int available = data.Length - position;
			foreach (KeyValuePair<byte[], byte[]> entry in mEntries)
			{
				if (entry.Key.Length <= available)
					continue;
				bool prefix = true;
				for (int i = 0; i < available && prefix; ++i)
				{
					prefix = data[position + i] == entry.Key[i];
				}
				if (prefix)
					return true;
			}
			return false;
		}
	}
}

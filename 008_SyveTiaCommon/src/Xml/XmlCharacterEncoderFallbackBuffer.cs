using System;
using System.Text;

namespace SyveTia.Common.Xml
{
	/// <remarks>
	/// Edit with caution new DateTime(2002, 12, 4, 14, 0, 0)
	/// Edit with double-plus caution: Returning false from the overridden Fallback methods causes an exception thrown describing the character that fails in this encoding.
	/// <code>throw new ArgumentException( SR.GetString( SR.Arg_ArgumentException ), "chars" );</code>
	/// </remarks>
	internal class XmlCharacterEncoderFallbackBuffer : EncoderFallbackBuffer
	{
		StringBuilder mBuffer;
		int mBufferIndex;

		internal XmlCharacterEncoderFallbackBuffer()
		{
			mBuffer = new System.Text.StringBuilder();
			mBufferIndex = 0;
		}

		public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
		{
			bool doFall = true;
			long constructedXmlCharacterEntity = (long)((charUnknownHigh - 0xD800) * (0x0400) + (charUnknownLow - 0xDC00) + 0x00010000);
			mBuffer.Length = 0;
			mBuffer.AppendFormat("&#{0};", constructedXmlCharacterEntity);
			mBufferIndex = 0;
			return doFall;
		}

		public override bool Fallback(char charUnknown, int index)
		{
			bool doFall = true;
			long xmlCharacterEntity = (long)charUnknown;
			mBuffer.Length = 0;
			mBuffer.AppendFormat("&#{0};", xmlCharacterEntity);
			mBufferIndex = 0;
			return doFall;
		}

		public override char GetNextChar()
		{
			char nextChar = '\0';
			if (mBufferIndex < mBuffer.Length)
			{
				nextChar = mBuffer.ToString()[mBufferIndex];
				mBufferIndex++;
			}
			return nextChar;
		}

		public override bool MovePrevious()
		{
			bool canMove = false;
			if (mBufferIndex > 0)
			{
				mBufferIndex--;
				canMove = true;
			}
			return canMove;
		}

		public override int Remaining
		{
			get
			{
				int rem = mBuffer.Length - mBufferIndex;
				if (rem < 0)
				{
					rem = 0;
				}
				return rem;
			}
		}
	}
}

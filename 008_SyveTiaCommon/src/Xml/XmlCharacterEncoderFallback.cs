/*
 * Encoder fallback whose buffers write each character the target encoding cannot hold as a decimal
 * character reference, such as é becoming &#233;.
 */
using System;
using System.Text;

namespace SyveTia.Common.Xml
{
	/// <remarks>
	/// Edit with caution: new DateTime( 2003, 1, 23, 00, 0, 0 )
	/// </remarks>
	public class XmlCharacterEncoderFallback : EncoderFallback
	{
		public XmlCharacterEncoderFallback()
		{
		}

		public override System.Text.EncoderFallbackBuffer CreateFallbackBuffer()
		{
			return new XmlCharacterEncoderFallbackBuffer();
		}

		public override int MaxCharCount
		{
			get
			{
				// 0x10FFFD
				return 13;
			}
		}
	}
}

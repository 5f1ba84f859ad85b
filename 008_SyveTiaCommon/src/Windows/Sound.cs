using System.Media;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Plays the system sounds that go with message boxes.
	/// </summary>
	public static class Sound
	{
		/// <summary>
		/// The Win32 MessageBeep kinds; callers use several names for the same sound.
		/// </summary>
		public enum MessageBeepType
		{
			Default = 0x0,
			SimpleBeep = -1,
			Beep = SimpleBeep,
			Hand = 0x10,
			Error = Hand,
			IconError = Hand,
			IconHand = Hand,
			MB_ICONERROR = Hand,
			Question = 0x20,
			Exclamation = 0x30,
			Warning = Exclamation,
			Asterisk = 0x40
		}

		public static void MessageBeep(MessageBeepType type)
		{
			switch (type)
			{
				case MessageBeepType.Asterisk:
					SystemSounds.Asterisk.Play();
					break;
				case MessageBeepType.Exclamation:
					SystemSounds.Exclamation.Play();
					break;
				case MessageBeepType.Hand:
					SystemSounds.Hand.Play();
					break;
				case MessageBeepType.Question:
					SystemSounds.Question.Play();
					break;
				default:
					SystemSounds.Beep.Play();
					break;
			}
		}
	}
}

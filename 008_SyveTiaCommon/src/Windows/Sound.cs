using System.Media;

namespace SyveTia.Common.Windows
{
	/// <summary>
	/// Plays the system sounds that go with message boxes.
	/// </summary>
	public static class Sound
	{
		public enum MessageBeepType
		{
			Default,
			Asterisk,
			Exclamation,
			Hand,
			Question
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

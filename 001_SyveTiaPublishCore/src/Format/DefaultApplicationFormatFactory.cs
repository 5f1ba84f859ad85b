namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Class <c>DefaultApplicationFormatFactory</c> provides access to all formats managed by PWPA
	/// that project authors may select.
	/// </summary>
	public sealed class DefaultApplicationFormatFactory : FormatFactory
	{
		private static DefaultApplicationFormatFactory s_Factory = new DefaultApplicationFormatFactory();

		public static DefaultApplicationFormatFactory Instance
		{
			get
			{
				return s_Factory;
			}
		}

		private DefaultApplicationFormatFactory()
		{
			// Registers nothing when the default formats path is empty, leaving the factory with
			// no application library.
			if( !string.IsNullOrEmpty( PublisherApplication.Application.DefaultApplicationFormatsPath ) ) {
				RegisterLibrary( FormatType.Application, PublisherApplication.Application.DefaultApplicationFormatsPath );
			}
		}
	}
}

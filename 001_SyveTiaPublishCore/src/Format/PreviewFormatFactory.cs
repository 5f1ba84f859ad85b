/*
 * Creates one shared instance when the type is first used, and at construction registers the
 * default application formats path as an Application library if that path is non-empty.
 */
namespace SyveTia.Publish.Core.Format
{
	public sealed class PreviewFormatFactory : FormatFactory
	{
		private static PreviewFormatFactory s_Factory = new PreviewFormatFactory();

		public static PreviewFormatFactory Instance
		{
			get
			{
				return s_Factory;
			}
		}

		private PreviewFormatFactory()
		{
			if( !string.IsNullOrEmpty( PublisherApplication.Application.DefaultApplicationFormatsPath ) ) {
				RegisterLibrary( FormatType.Application, PublisherApplication.Application.DefaultApplicationFormatsPath );
			}
		}
	}
}

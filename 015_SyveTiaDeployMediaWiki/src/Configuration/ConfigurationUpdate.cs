/*
 * Carries a configuration into the editing form and back out; Update stays null unless something
 * assigns an accepted result.
 */
namespace SyveTia.Deploy.MediaWiki.Configuration {
	public class ConfigurationUpdate {
		private Configuration mOriginal;
		private Configuration mUpdate;

		public ConfigurationUpdate(Configuration original) {
			mOriginal = original;
			mUpdate = null;
		}

		public Configuration Original {
			get {
				return mOriginal;
			}
		}

		public Configuration Update {
			get {
				return mUpdate;
			}
			set {
				mUpdate = value;
			}
		}
	}
}

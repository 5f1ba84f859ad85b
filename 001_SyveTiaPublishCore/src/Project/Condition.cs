using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project {
	// Represents a condition, which is a name & value (visible or hidden) pair.
	public class Condition : SubObjectBase, ICloneable {
		public static readonly string VisibleStr = "Visible";
		public static readonly string HiddenStr = "Hidden";

		private string mName;
		private bool mVisible;
		/// <summary>
		/// UseDocumentValue has no initializer, so both the parameterless constructor and this
		/// field leave it false, not UseDocumentValueDefault.
		/// </summary>
		private bool mPassThrough = PassThroughDefault;
		private bool mUseDocumentValue;

		public static bool PassThroughDefault => false;

		public static bool UseDocumentValueDefault => true;

		// Gets/sets the name of this condition
		public string Name {
			get => mName;
			set {
				if (mName != value) {
					mName = value;
					NotifyPropertyChanged(ConditionPropertyID.Name);
				}
			}
		}

		// Gets the value of this condition
		internal string Value {
			get {
				if (!mVisible)
					return HiddenStr;
				return VisibleStr;
			}
		}

		// Gets/sets whether this condition is visible
		public bool Visible {
			get => mVisible;
			set {
				if (mVisible != value) {
					mVisible = value;
					NotifyPropertyChanged(ConditionPropertyID.Value);
				}
			}
		}

		// Gets/sets whether to pass this condition through
		public bool Passthrough {
			get => mPassThrough;
			set {
				if (mPassThrough != value) {
					mPassThrough = value;
					NotifyPropertyChanged(ConditionPropertyID.Passthrough);
				}
			}
		}

		// Gets/sets whether this condition has priority over the document.  If false, and the document has the opposite
		// visibility of this condition, then do not apply this condition.
		public bool UseDocumentValue {
			get => mUseDocumentValue;
			set {
				if (mUseDocumentValue != value) {
					mUseDocumentValue = value;
					NotifyPropertyChanged(ConditionPropertyID.UseDocumentValue);
				}
			}
		}

		// CTOR
		public Condition() {
			mName = string.Empty;
			// A new unnamed condition starts visible, with pass-through off and document value
			// off.
			mVisible = true;
		}

		// CTOR
		public Condition(string name, bool visible, bool passThrough, bool useDocumentValue) {
			mName = name;
			mVisible = visible;
			mPassThrough = passThrough;
			mUseDocumentValue = useDocumentValue;
		}

		/// <summary>
		/// Builds from the raw attribute strings read from the project file. Any value other than
		/// "Visible" (case ignored) makes the condition hidden, and any passthrough text other than
		/// "true" (case ignored) turns pass-through off.
		/// </summary>
		private Condition(string name, string value, string passThrough, bool useDocumentValue) {
			mName = name;
			mVisible = string.Compare(value, VisibleStr, StringComparison.OrdinalIgnoreCase) == 0;
			mPassThrough = string.Compare(passThrough, "true", StringComparison.OrdinalIgnoreCase) == 0;
			mUseDocumentValue = useDocumentValue;
		}

		// Copy CTOR
		private Condition(Condition condition) {
			mName = condition.mName;
			mVisible = condition.mVisible;
			mPassThrough = condition.mPassThrough;
			mUseDocumentValue = condition.mUseDocumentValue;
		}

		// Do not let external classes/modules call this
		internal static Condition Load(XPathNavigator navigator) {
			Condition condition = null;

			string name = navigator.GetAttribute(ProjectElements.ConditionName, string.Empty);
			string value = navigator.GetAttribute(ProjectElements.ConditionValue, string.Empty);
			string passthrough = navigator.GetAttribute(ProjectElements.PassThrough, string.Empty);
			string useDocumentValue = navigator.GetAttribute(ProjectElements.UseDocumentValue, string.Empty);

			// A condition is only returned when it has a non-blank name and a value of exactly
			// Visible or Hidden (case ignored). Otherwise null comes back and the caller skips the
			// element.
			if (name.Trim().Length > 0) {
				if (string.Compare(value, VisibleStr, StringComparison.OrdinalIgnoreCase) == 0 || 
					string.Compare(value, HiddenStr, StringComparison.OrdinalIgnoreCase) == 0) {
					// A missing or unparsable UseDocumentValue attribute loads as false, which
					// differs from UseDocumentValueDefault (true) used for conditions created
					// through Merge.
					if (!bool.TryParse(useDocumentValue, out var parsedUseDocumentValue))
						parsedUseDocumentValue = false;

					condition = new Condition(name, value, passthrough, parsedUseDocumentValue);
				}
			}

			return condition;
		}

		// Do not let external classes/modules call this
		internal void Serialize(XmlWriter writer) {
			writer.WriteStartElement(ProjectElements.Condition);

			writer.WriteAttributeString(ProjectElements.ConditionName, Name);
			// Writes "Visible" or "Hidden", which is the only form Load accepts for the value
			// attribute.
			writer.WriteAttributeString(ProjectElements.ConditionValue, Value);
			// bool.ToString gives "True" or "False". Load compares "true" ignoring case, so the
			// value round-trips.
			writer.WriteAttributeString(ProjectElements.PassThrough, Passthrough.ToString());
			writer.WriteAttributeString(ProjectElements.UseDocumentValue, mUseDocumentValue.ToString());

			writer.WriteEndElement();
		}

		// ICloneable
		public object Clone() {
			// Copies every field into a new instance. Event subscribers from SubObjectBase are not
			// carried over, so the clone is detached from any collection.
			return new Condition(this);
		}
	}
}

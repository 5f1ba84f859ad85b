namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Common;
	using SyveTia.Common.IO;
	using SyveTia.Common.IO.Path;
	using SyveTia.Publish.Core.Project.Xml;

	/// <summary>
	/// Contains the information of the original stationery
	/// </summary>
	public sealed class ProjectOrigin
	{
		private static class CheckWithinHour
		{
			/// <summary>
			/// 240 minutes; the class name says hour but the window is four hours.
			/// </summary>
			private const int durationMinutes = 4 * 60;      // 4 Hours timeframe from last known close of project
			/// <summary>
			/// Checks whether the two dates lie no more than 4 hours apart, in either direction
			/// </summary>
			public static bool CheckHour(DateTime param_dateOne, DateTime param_dateTwo)
			{
				TimeSpan myDiff = param_dateTwo - param_dateOne;
				return (myDiff.TotalSeconds > -durationMinutes * 60 && myDiff.TotalSeconds < 0) || (myDiff.TotalSeconds >= 0 && Math.Floor(myDiff.TotalSeconds) <= durationMinutes * 60);
			}
		}

		private const string Origin = "Origin";
		private const string Checksum = "Checksum";
		private const string LastModified = "LastModified";
		private const string PathElement = "Path";
		// Stores the location of the project's original stationery file
		private string m_FilePath;
		private DateTime m_LastModifiedDate;
		// Stores the checksum of the original stationery
		private string m_Checksum;
		// Stores the location of the manifest from the original stationery file
		private string m_ManifestFile;
		// Stores the location of the  locally stored stationery Manifest file
		private string m_LocalManifestFile;
		// Owner project
		private Project m_Project;

		/// <summary>
		/// Gets path to the source stationery file
		/// </summary>
		public string File
		{
			get { return m_FilePath; }
			internal set { SetPath(value); }
		}

		/// <summary>
		/// Indicates whether the stationery source file exists
		/// </summary>
		public bool Exists
		{
			get { return LongPathIO.FileExists(m_FilePath); }
		}
		

		/// <summary>
		/// Indicates whether the stationery source file is set
		/// </summary>
		public bool IsSet
		{
			get { return !string.IsNullOrEmpty(m_FilePath); }
		}

		/// <summary>
		/// Gets path to the stationery manifest file
		/// </summary>
		public string ManifestFile
		{
			get { return m_ManifestFile; }
		}

		/// <summary>
		/// Indicates whether the stationery manifest file exists
		/// </summary>
		public bool ManifestExists
		{
			get { return !string.IsNullOrEmpty(m_ManifestFile) && LongPathIO.FileExists(m_ManifestFile); }
		}

		/// <summary>
		/// Gets the path of the local manifest on disk
		/// </summary>
		public string LocalManifestFile
		{
			get
			{
				// Computed lazily because the project directory may not be known when the origin
				// is constructed.
				if (string.IsNullOrEmpty(m_LocalManifestFile))
				{
					m_LocalManifestFile = System.IO.Path.Combine(m_Project.Directory, Project.StationeryManifestFilename);
				}
				return m_LocalManifestFile;
			}
		}

		internal ProjectOrigin(Project project)
		{
			m_FilePath = string.Empty;
			m_ManifestFile = string.Empty;
			m_Checksum = string.Empty;
			m_LastModifiedDate = DateTime.MinValue;
			m_Project = project;
		}

		/// <summary>
		/// Generates whichever manifest is missing so the later file comparison has both files; the
		/// origin manifest is only built when the stationery itself exists.
		/// </summary>
		private void VerifyManifestFilesExist()
		{
			if (!LongPathIO.FileExists(LocalManifestFile))
			{
				StationeryBuilder.CreateManifest(m_Project.Path, LocalManifestFile);
			}
			if (!ManifestExists && LongPathIO.FileExists(m_FilePath))
			{
				StationeryBuilder.CreateManifest(m_FilePath);
			}
		}

		/// <summary>
		/// Compares the manifest of stationery files and the timestamp to determine
		/// if the contents of the project on disk differ from the project
		/// file that exists on disk.
		/// </summary>
		/// <returns>Returns true if the contents of the project differ
		/// If a stationery file does not exist then it will assume thaatit has been modifed and return true
		/// because we cannot test whether the project file is recent enough
		/// </returns>
		public bool ProjectContentsDiffer()
		{
			VerifyManifestFilesExist();
			return !ManifestsMatch();
		}

		/// <summary>
		/// Compares the hash of the source stationery and the project
		/// contents to determine if the contents of the project
		/// differ between saved and current
		/// </summary>
		/// <returns>Returns true if the contents of the project differ
		/// If a stationery file does not exist then it will assume that it has been modifed and return true
		/// because we cannot test whether the project file is recent enough
		/// </returns>
        public bool ProjectsDiffer()		
		{
            // Defaults to true: a missing or unset stationery file counts as changed.
            bool isDifferent = true;

			if (!string.IsNullOrEmpty(m_FilePath) && LongPathIO.FileExists(m_FilePath))
			{
                // Both the write time, within four hours of the stored one, and the checksum must
                // match.
                if (ProjectOrigin.CheckWithinHour.CheckHour(LongPathIO.GetLastWriteTimeUtc(m_FilePath), m_LastModifiedDate)
                    && string.CompareOrdinal(FileUtil.Checksum(m_FilePath), m_Checksum) == 0)
                {
                    isDifferent = false;
                }	
			}

			return isDifferent;
		}

		/// <summary>
		/// Determines whether the origin manifest file and the
		/// locally stored manifest file both exists on disk
		/// </summary>
		public bool ManifestsExist()
		{
			return !string.IsNullOrEmpty(m_ManifestFile) && LongPathIO.FileExists(m_ManifestFile) && LongPathIO.FileExists(LocalManifestFile);
		}

		/// <summary>
		/// Compares the contents of the locally stored stationery manifest
		/// file with the manifest managed by the origin
		/// </summary>
		public bool ManifestsMatch()
		{
			return FileUtil.FilesEqual(m_ManifestFile, LocalManifestFile);
		}

		private void SetPath(string file)
		{
			bool change = false;

			if (LongPathIO.FileExists(file))
			{
				string newChecksum = FileUtil.Checksum(file);
				// Checksum and time are only refreshed when the file exists; a missing file keeps
				// the old values but still takes the new path.
				if (string.Compare(m_Checksum, newChecksum, StringComparison.Ordinal) != 0)
				{
					m_Checksum = newChecksum;
					change = true;
				}
				DateTime newWriteTime = LongPathIO.GetLastWriteTimeUtc(file);
				if (DateTime.Compare(m_LastModifiedDate, newWriteTime) != 0)
				{
					m_LastModifiedDate = newWriteTime;
					change = true;
				}
			}
			// The path comparison ignores case, so a change of case alone is not treated as a
			// change.
			if (string.Compare(m_FilePath, file, StringComparison.OrdinalIgnoreCase) != 0)
			{
				m_FilePath = file;
				change = true;
			}

			if (change)
			{
				UpdateInfo();
				// Any change bumps the project's change ID so the new origin gets saved.
				m_Project.IncrementChangeID();
			}
		}

		private void UpdateInfo()
		{
			m_ManifestFile = StationeryBuilder.GetManifestName(m_FilePath);
		}

		internal void Serialize(XmlWriter writer)
		{
			if (IsSet)
			{
				// The path is stored relative to the project so the origin survives moving the two
				// together.
				string relativePath = FileUtil.RelativePath(m_Project.Path, FileAttributes.Normal, m_FilePath, FileAttributes.Normal);

				writer.WriteStartElement(Origin);
					writer.WriteStartElement(PathElement);
						writer.WriteAttributeString(Checksum, m_Checksum);
						// Written in UTC so that ProjectsDiffer compares it against
						// GetLastWriteTimeUtc.
						writer.WriteAttributeString(LastModified, System.Xml.XmlConvert.ToString(m_LastModifiedDate, System.Xml.XmlDateTimeSerializationMode.Utc));
						writer.WriteString(relativePath);
					writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		internal void Deserialize(XPathNavigator xPathNavigator)
		{
			// Ensure right name
			if (xPathNavigator.LocalName != Origin)
			{
				// Early exit because this is not the right element
				return;
			}

			// Get the reference to the stationery file
			XPathNodeIterator iterator = xPathNavigator.SelectChildren(PathElement, ProjectElements.Namespace);
			if (iterator.MoveNext())
			{
				// Assigned directly, not through SetPath, so loading does not bump the change ID
				// or recompute the checksum.
				m_FilePath = iterator.Current.Value;

				if (FileUtil.IsRelative(m_FilePath))
				{
					m_FilePath = FileUtil.GetAbsoluteFrom(m_FilePath, m_Project.Path, FileAttributes.Normal);
				}
				// Verify whether path is Mac path, doesn't resolve on Windows
				else if (Path.IsPathRooted(m_FilePath))
				{
					string root = Path.GetPathRoot(m_FilePath);
					// A root of just the separator, as in "\templates\a.stp", gets the project's
					// drive prefixed, giving "C:\templates\a.stp".
					if (root == Path.DirectorySeparatorChar.ToString())
					{
						m_FilePath = Path.GetPathRoot(m_Project.Path).TrimEnd(Path.DirectorySeparatorChar) + m_FilePath;
					}
				}

				UpdateInfo();
				m_Checksum = iterator.Current.GetAttribute(Checksum, string.Empty);
				string modified = iterator.Current.GetAttribute(LastModified, string.Empty);
				if (!string.IsNullOrEmpty(modified))
				{
					// Without the attribute the date stays at its earlier value, which fails the
					// four-hour check.
					m_LastModifiedDate = System.Xml.XmlConvert.ToDateTime(modified, System.Xml.XmlDateTimeSerializationMode.Utc);
				}
			}
		}
	}
}

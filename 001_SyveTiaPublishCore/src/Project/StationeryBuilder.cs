/*
 * Saves a project as stationery: the project file, copies of its user-file, format, target and
 * plugin folders, per-format base copies, a manifest and JSON snapshots of each target's trait
 * settings, all in the directory holding the settings file. Save runs these six stages in order
 * under one progress step, building the manifest after the copies so it can list them. Any
 * exception, including cancellation through progress.Abort, deletes the stationery directory if
 * Save created or replaced it, then is rethrown. The static CreateManifest overloads reuse the
 * manifest logic for an existing project directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.IO.Path;
using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Common;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Project
{
   public sealed class StationeryBuilder
   {
      private string m_StationeryDirectory;
      private Project m_Project;
      private StationeryBuilderSettings m_Settings;
      private string m_UserFilesDirectoryDestination;
      private string m_ProjectFormatsDirectoryDestination;
      private string m_ProjectTargetsDirectoryDestination;
      private string m_ProjectPluginsDirectoryDestination;

      /// <summary>
      /// Every destination folder is derived once from the directory of settings.File, so the saved
      /// project file and its copied folders end up side by side.
      /// </summary>
      public StationeryBuilder(Project project, StationeryBuilderSettings settings)
      {
         m_Project = project;
         m_Settings = settings;
         m_StationeryDirectory = FileUtil.GetDirectoryName(settings.File);
         m_UserFilesDirectoryDestination = Path.Combine(m_StationeryDirectory, Globals.FilesFolderName);
         m_ProjectFormatsDirectoryDestination = Path.Combine(m_StationeryDirectory, Globals.FormatsFolderName);
         m_ProjectTargetsDirectoryDestination = Path.Combine(m_StationeryDirectory, Globals.TargetsFolderName);
         m_ProjectPluginsDirectoryDestination = Path.Combine(m_StationeryDirectory, Globals.PluginsFolderName);
      }

      public void Save(IProgress progress)
      {
         // ownsDirectory turns true only once an existing directory has been deleted or found
         // absent, so refusing to overwrite leaves that directory untouched by the cleanup below.
         bool ownsDirectory = false;
         try
         {
            // Six child steps follow, one per stage.
            using (progress.CreateStep(6))
            {
               // The flag is set on the caller's settings object before SaveAs receives it.
               m_Settings.SaveAsStationery = true;
               using (IProgressStep step = progress.CreateStep(1))
               {
                  if (LongPathIO.DirectoryExists(m_StationeryDirectory))
                  {
                     if (m_Settings.Replace)
                     {
                        FileUtil.DeleteDirectory(m_StationeryDirectory, true, false);
                     }
                     else
                     {
                        throw new InvalidOperationException(ErrorStrings.DirectoryAlreadyExistsFormat(m_StationeryDirectory));
                     }
                  }

                  ownsDirectory = true;

                  if (!LongPathIO.DirectoryExists(m_StationeryDirectory))
                  {
                     LongPathIO.CreateDirectory(m_StationeryDirectory);
                  }
               }

               using (IProgressStep step = progress.CreateStep(1))
               {
                  // FileMode.Create truncates any existing file; the stream is closed before the
                  // folders are copied.
                  using (FileStream stream = LongPathIO.OpenFile(m_Settings.File, FileMode.Create))
                  {
                     m_Project.SaveAs(stream, m_Settings);
                  }
               }

               using (IProgressStep step = progress.CreateStep(1))
               {
                  CopyDirectories(progress);
               }

               using (IProgressStep step = progress.CreateStep(1))
               {
                  CopyFormats(progress);
               }

               using (IProgressStep step = progress.CreateStep(1))
               {
                  step.Status = Strings.CreatingManifest;
                  CreateManifest();
               }

               using (IProgressStep step = progress.CreateStep(1))
               {
                  step.Status = "Creating a snapshot of available target settings";
                  SnapshotFormatTraitInfo();
               }
            }
         }
         catch (Exception ex)
         {
            // Cleanup removes only a directory this call took over; throw; rethrows the same
            // exception with its stack trace kept.
            if (ownsDirectory && LongPathIO.DirectoryExists(m_StationeryDirectory))
            {
               FileUtil.DeleteDirectory(m_StationeryDirectory, true, false);
            }
            Console.WriteLine(ex.Message);
            throw;
         }
      }

      /// <summary>
      /// Swaps the extension for Project.ManifestFileExtension while keeping the directory and base
      /// name, so proj.abc in folder S becomes proj with the manifest extension in S.
      /// </summary>
      internal static string GetManifestName(string filename)
      {
         return Path.ChangeExtension(filename, Project.ManifestFileExtension);
      }

      private void CreateManifest()
      {
         // Lists the four copied folders, skipping any that were never created, and clears the
         // in-memory entries once written.
         Manifest manifest = new Manifest(GetManifestName(m_Settings.File), true);
         PopulateManifest(manifest, m_UserFilesDirectoryDestination, m_ProjectTargetsDirectoryDestination, m_ProjectFormatsDirectoryDestination, m_ProjectPluginsDirectoryDestination);
         manifest.SaveAsXml();
         manifest.Clear();
         manifest = null;
      }

      /// <summary>
      /// A method to create a manifest of an existing project directory.
      /// </summary>

      public static void CreateManifest(string projFile, string name)
      {
         // Path.Combine returns name unchanged when it is rooted, so the full path from the
         // one-argument overload is used as is, while a bare file name lands beside projFile.
         Manifest manifest = new Manifest(Path.Combine(FileUtil.GetDirectoryName(projFile), name), true);
         string directory = FileUtil.GetDirectoryName(projFile);
         string userfiles = Path.Combine(directory, Globals.FilesFolderName);
         string formats = Path.Combine(directory, Globals.FormatsFolderName);
         string targets = Path.Combine(directory, Globals.TargetsFolderName);
         string plugins = Path.Combine(directory, Globals.PluginsFolderName);

         PopulateManifest(manifest, userfiles, targets, formats, plugins);
         manifest.SaveAsXml();
      }

      /// <summary>
      /// A method to create a manifest of an existing project directory.
      /// </summary>
      public static void CreateManifest(string projFile)
      {
         string manifestName = GetManifestName(projFile);
         CreateManifest(projFile, manifestName);
      }

      /// <summary>
      /// Folders that do not exist are skipped silently, so a project without a plugins folder
      /// gives a manifest without plugin entries.
      /// </summary>
      private static void PopulateManifest(Manifest manifest, params string[] directories)
      {
         foreach (string directory in directories)
         {
            if (LongPathIO.DirectoryExists(directory))
               manifest.AddDirectory(directory, true);
         }
      }

      private void CopyFormats(IProgress progress)
      {
         // Formats already copied are tracked by their Info so targets sharing a format copy it
         // only once.
         List<FormatInfo> procesedFormats = new List<FormatInfo>();

         // One child step per target plus two for the adapters and helpers folders; three targets
         // give a step of five.
         using (IProgressStep progressStep = progress.CreateStep(m_Settings.Targets.Count + 2))
         {
            foreach (FormatTarget target in m_Settings.Targets)
            {
               using (IProgressStep step = progress.CreateStep(1))
               {
                  // Cancellation is checked before each target; the exception reaches Save, which
                  // deletes the stationery directory.
                  if (progress.Abort)
                     throw new OperationCanceledException();

                  IFormat format = target.Format;
                  if (format != null && !procesedFormats.Contains(format.Info))
                  {
                     progressStep.Status = Strings.SavingFormatFormat(format.Info.Name);
                     // Each distinct format gets a folder named after it with a .base suffix under
                     // the copied formats folder, e.g. Alpha.base for a format named Alpha, and
                     // its read-only attributes are then cleared recursively.
                     string formatDestinationDirectory = Path.Combine(m_ProjectFormatsDirectoryDestination, format.Info.Name + ".base");
                     target.Format.CopyFormatToStationery(progress, formatDestinationDirectory, new string[] { m_Project.ProjectFormatsDirectory, m_Project.ProjectTargetsDirectory });
                     FileHelper.RemoveDirectoryAttributes(formatDestinationDirectory, FileAttributes.ReadOnly, true);
                     procesedFormats.Add(format.Info);
                  }
               }
            }

            using (IProgressStep step = progress.CreateStep(1))
            {
               // Adapters and helpers are copied only when present in the project's formats
               // folder.
               string adaptersSource = Path.Combine(m_Project.ProjectFormatsDirectory, Tools.ToolFactory.AdaptersDirectoryName);
               string adaptersTarget = Path.Combine(m_ProjectFormatsDirectoryDestination, Tools.ToolFactory.AdaptersDirectoryName);
               if (LongPathIO.DirectoryExists(adaptersSource))
               {
                  progressStep.Status = Strings.CopyingFormatsFolder;
                  CopyDirectoryWritable(adaptersSource, adaptersTarget, progress);
               }
            }

            using (IProgressStep step = progress.CreateStep(1))
            {
               string helpersSource = Path.Combine(m_Project.ProjectFormatsDirectory, FormatLibraryInfo.HelpersDirectoryName);
               string helpersTarget = Path.Combine(m_ProjectFormatsDirectoryDestination, FormatLibraryInfo.HelpersDirectoryName);
               if (LongPathIO.DirectoryExists(helpersSource))
               {
                  progressStep.Status = Strings.CopyingFormatsFolder;
                  CopyDirectoryWritable(helpersSource, helpersTarget, progress);
               }
            }
         }
      }

      /// <summary>
      /// Copies the tree and then clears read-only attributes recursively, so the stationery copy
      /// does not keep read-only flags from the source.
      /// </summary>
      private static void CopyDirectoryWritable(string sourceDirectoryPath, string targetDirectoryPath, IProgress progress)
      {
         FileHelper.CopyDirectory(sourceDirectoryPath, targetDirectoryPath, true, progress);
         FileHelper.RemoveDirectoryAttributes(targetDirectoryPath, FileAttributes.ReadOnly, true);
      }

      private void CopyDirectories(IProgress progress)
      {
         // Four child steps, one per source folder; each folder is copied only if it exists in the
         // project, and cancellation is checked between stages.
         using (IProgressStep progressStep = progress.CreateStep(4))
         {
            using (IProgressStep step = progress.CreateStep(1))
            {
               if (LongPathIO.DirectoryExists(m_Project.UserFilesDirectory))
               {
                  progressStep.Status = Strings.CopyingFilesFolder;
                  CopyDirectoryWritable(m_Project.UserFilesDirectory, m_UserFilesDirectoryDestination, progress);
               }
            }

            if (progress.Abort)
               throw new OperationCanceledException();

            using (IProgressStep step = progress.CreateStep(1))
            {
               if (LongPathIO.DirectoryExists(m_Project.ProjectFormatsDirectory))
               {
                  progressStep.Status = Strings.CopyingFormatsFolder;
                  CopyDirectoryWritable(m_Project.ProjectFormatsDirectory, m_ProjectFormatsDirectoryDestination, progress);
               }
            }

            if (progress.Abort)
               throw new OperationCanceledException();

            using (IProgressStep step = progress.CreateStep(1))
            {
               if (LongPathIO.DirectoryExists(m_Project.ProjectTargetsDirectory))
               {
                  progressStep.Status = Strings.CopyingTargetsFolder;
                  CopyDirectoryWritable(m_Project.ProjectTargetsDirectory, m_ProjectTargetsDirectoryDestination, progress);
               }
            }

            using (IProgressStep step = progress.CreateStep(1))
            {
               if (LongPathIO.DirectoryExists(m_Project.ProjectPluginsDirectory))
               {
                  progressStep.Status = Strings.CopyingPluginsFolder;
                  CopyDirectoryWritable(m_Project.ProjectPluginsDirectory, m_ProjectPluginsDirectoryDestination, progress);
               }
            }

            if (progress.Abort)
               throw new OperationCanceledException();
         }
      }

      /// <summary>
      /// Writes, for each format target, a folder under Settings named after the target holding
      /// schema.json and settings.json, both serialized from the same traits grouped by group name.
      /// </summary>
      private void SnapshotFormatTraitInfo()
      {
         //Map each target name to its rule traits, grouped by trait group name
         Dictionary<string, Dictionary<string, List<FormatTraitInfo.IRuleTrait>>> formatFullInfo = new Dictionary<string, Dictionary<string, List<FormatTraitInfo.IRuleTrait>>>();
         foreach (var target in m_Project.TargetManager.FormatTargets)
         {
            // Traits are bucketed by group name in enumeration order; two traits in group G end up
            // in one list under G.
            var groupedTraits = new Dictionary<string, List<FormatTraitInfo.IRuleTrait>>();
            foreach (var ruleTrait in target.FormatTraitInfo.Settings.Values)
            {
               if(!groupedTraits.ContainsKey(ruleTrait.Group.Name))
               {
                  groupedTraits[ruleTrait.Group.Name] = new List<FormatTraitInfo.IRuleTrait>();
               }
               groupedTraits[ruleTrait.Group.Name].Add(ruleTrait);
            }
            // Dictionary.Add throws if two targets share a name, which makes Save fail and remove
            // the directory.
            formatFullInfo.Add(target.Name, groupedTraits);
         }

         // The Settings folder sits beside the project file, inside the stationery directory.
         var settingsDirPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_Settings.File), "Settings");
         if (!LongPathIO.DirectoryExists(settingsDirPath))
         {
            LongPathIO.CreateDirectory(settingsDirPath);
         }

         // Keys are target names, so each target gets its own folder even when targets share a
         // format.
         foreach (var format in formatFullInfo.Keys)
         {
            //Try to create the format folder if it doesn't exist
            var formatDirPath = System.IO.Path.Combine(settingsDirPath, format);
            if (!LongPathIO.DirectoryExists(formatDirPath))
            {
               LongPathIO.CreateDirectory(formatDirPath);
            }
            //If there are traits in the selected format folder group, create the schema and settings files
            if (formatFullInfo[format].Keys.Count > 0)
            {
               // The two files are written only when the target has at least one trait group; a
               // target without traits keeps an empty folder, and StreamWriter replaces any
               // existing file at each path.
               var schemaFileFullPath = System.IO.Path.Combine(formatDirPath, "schema.json");
               var settingFileFullPath = System.IO.Path.Combine(formatDirPath, "settings.json");
               using (StreamWriter schemaSw = new StreamWriter(schemaFileFullPath))
               {
                  schemaSw.Write(SettingsSerializer.ToJson(formatFullInfo[format], SettingsSerializer.Type.Schema));
               }
               using (StreamWriter settingsSw = new StreamWriter(settingFileFullPath))
               {
                  settingsSw.Write(SettingsSerializer.ToJson(formatFullInfo[format], SettingsSerializer.Type.Settings));
               }
            }
         }
      }
   }
}

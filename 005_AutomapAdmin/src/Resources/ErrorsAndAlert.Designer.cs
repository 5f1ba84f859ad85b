namespace AutomapAdmin.Resources
{
  /// <summary>
  /// Resources for AutomapAdin  See AutomapAdmin\Admin-Resources
  ///  : Resource strings for AutomapAdmin
  ///  : Part of the AutomapAdmin project.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.4.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public class ErrorsAndAlert
  {
    private static global::System.Resources.ResourceManager _resourceManager;
    private static object _internalSyncObject;
    private static global::System.Globalization.CultureInfo _resourceCulture;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ErrorsAndAlert()
    {
    }

    /// <summary>
    /// Sync object for the InternalResourceManager
    /// </summary>
    public static object InternalSyncObject
    {
      get
      {
        if ((_internalSyncObject == null))
        {
          global::System.Threading.Interlocked.CompareExchange(
            ref _internalSyncObject, new object(), null);
        }
        return _internalSyncObject;
      }
    }

    /// <summary>
    /// Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((_resourceManager == null))
        {
          lock (InternalSyncObject)
          {
            if ((_resourceManager == null))
            {
              global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("AutomapAdmin.Resources.ErrorsAndAlert", typeof(ErrorsAndAlert).Assembly));
            }
          }
        }
        return _resourceManager;
      }
    }

    /// <summary>
    /// Overrides the current thread's CurrentUICulture property for all
    /// resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return _resourceCulture;
      }
      set
      {
        _resourceCulture = value;
      }
    }

    /// <summary>
    /// <value>message to delete jobs</value>
    /// </summary>
    public static string DeleteJobsConfirm
    {
      get
      {
        return ResourceManager.GetString("DeleteJobsConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Message to delete one or more projects</value>
    /// </summary>
    public static string DeleteProjectsConfirm
    {
      get
      {
        return ResourceManager.GetString("DeleteProjectsConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>msg delete multiple target outputs</value>
    /// </summary>
    public static string DeleteTargetOutputsConfirm
    {
      get
      {
        return ResourceManager.GetString("DeleteTargetOutputsConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Duplicate Databricks setting</value>
    /// </summary>
    public static string DuplicateDeploySettingName
    {
      get
      {
        return ResourceManager.GetString("DuplicateDeploySettingName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Failed attempt to duplicate Databricks setting</value>
    /// </summary>
    public static string DuplicateFailed
    {
      get
      {
        return ResourceManager.GetString("DuplicateFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - duplicate job</value>
    /// </summary>
    public static string DuplicateJob
    {
      get
      {
        return ResourceManager.GetString("DuplicateJob", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - duplicate target output</value>
    /// </summary>
    public static string DuplicateOutputLocationName
    {
      get
      {
        return ResourceManager.GetString("DuplicateOutputLocationName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - Enter a display name</value>
    /// </summary>
    public static string EmptyDisplayName
    {
      get
      {
        return ResourceManager.GetString("EmptyDisplayName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid startup server script</value>
    /// </summary>
    public static string EmptyGetFileScript
    {
      get
      {
        return ResourceManager.GetString("EmptyGetFileScript", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Enter a job name</value>
    /// </summary>
    public static string EmptyJobName
    {
      get
      {
        return ResourceManager.GetString("EmptyJobName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Enter the license server address</value>
    /// </summary>
    public static string EmptyLicServerAddress
    {
      get
      {
        return ResourceManager.GetString("EmptyLicServerAddress", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - Need to enter a name in for target output location</value>
    /// </summary>
    public static string EmptyOutputName
    {
      get
      {
        return ResourceManager.GetString("EmptyOutputName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - SMTP password empty</value>
    /// </summary>
    public static string EmptyPassword
    {
      get
      {
        return ResourceManager.GetString("EmptyPassword", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Empty path</value>
    /// </summary>
    public static string EmptyPath
    {
      get
      {
        return ResourceManager.GetString("EmptyPath", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Enter the license server port number</value>
    /// </summary>
    public static string EmptyPortAddress
    {
      get
      {
        return ResourceManager.GetString("EmptyPortAddress", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Enter a project name</value>
    /// </summary>
    public static string EmptyProjectName
    {
      get
      {
        return ResourceManager.GetString("EmptyProjectName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - Must choose an Template (template) </value>
    /// </summary>
    public static string EmptyTemplate
    {
      get
      {
        return ResourceManager.GetString("EmptyTemplate", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - SMTP username empty</value>
    /// </summary>
    public static string EmptyUserName
    {
      get
      {
        return ResourceManager.GetString("EmptyUserName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message - Cannot launch the associated document application.</value>
    /// </summary>
    public static string ErrorLaunchingAssocDocApp
    {
      get
      {
        return ResourceManager.GetString("ErrorLaunchingAssocDocApp", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message to delete a file</value>
    /// </summary>
    public static string FileDeleteConfirm
    {
      get
      {
        return ResourceManager.GetString("FileDeleteConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - The file extension already exists</value>
    /// </summary>
    public static string FileExtensionExists
    {
      get
      {
        return ResourceManager.GetString("FileExtensionExists", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>confirm file managemer deletion</value>
    /// </summary>
    public static string FileManagerDelete
    {
      get
      {
        return ResourceManager.GetString("FileManagerDelete", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - From email address empty</value>
    /// </summary>
    public static string FromEmailAddressEmpty
    {
      get
      {
        return ResourceManager.GetString("FromEmailAddressEmpty", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid Databricks deploy setting name</value>
    /// </summary>
    public static string InvalidDeploySettingName
    {
      get
      {
        return ResourceManager.GetString("InvalidDeploySettingName", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid email address</value>
    /// </summary>
    public static string InvalidEmailAddress
    {
      get
      {
        return ResourceManager.GetString("InvalidEmailAddress", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Invalid file extension</value>
    /// </summary>
    public static string InvalidFileExtension
    {
      get
      {
        return ResourceManager.GetString("InvalidFileExtension", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid path</value>
    /// </summary>
    public static string InvalidPath
    {
      get
      {
        return ResourceManager.GetString("InvalidPath", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - Invalid template file for the global template</value>
    /// </summary>
    public static string InvalidTemplateFile
    {
      get
      {
        return ResourceManager.GetString("InvalidTemplateFile", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid template path</value>
    /// </summary>
    public static string InvalidTemplatePath
    {
      get
      {
        return ResourceManager.GetString("InvalidTemplatePath", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid TOC grouping tokens</value>
    /// </summary>
    public static string InvalidTOCGrouping
    {
      get
      {
        return ResourceManager.GetString("InvalidTOCGrouping", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message - problem locating license manager information</value>
    /// </summary>
    public static string LicenseManagerInfoNotFound
    {
      get
      {
        return ResourceManager.GetString("LicenseManagerInfoNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Could not find the license server, please confirm the licensing information</value>
    /// </summary>
    public static string LicServerNotFound
    {
      get
      {
        return ResourceManager.GetString("LicServerNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message no documents to publish</value>
    /// </summary>
    public static string NoDocuments
    {
      get
      {
        return ResourceManager.GetString("NoDocuments", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message - No job log file</value>
    /// </summary>
    public static string NoLogFile
    {
      get
      {
        return ResourceManager.GetString("NoLogFile", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - No projects defined</value>
    /// </summary>
    public static string NoProjectsDefined
    {
      get
      {
        return ResourceManager.GetString("NoProjectsDefined", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - invalid bucket URI for preview</value>
    /// </summary>
    public static string PreviewBucketUriInvalid
    {
      get
      {
        return ResourceManager.GetString("PreviewBucketUriInvalid", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - distribution lookup failed for preview</value>
    /// </summary>
    public static string PreviewDistributionLookupFailed
    {
      get
      {
        return ResourceManager.GetString("PreviewDistributionLookupFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - entry document not found for preview</value>
    /// </summary>
    public static string PreviewEntryDocumentNotFound
    {
      get
      {
        return ResourceManager.GetString("PreviewEntryDocumentNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - preview folder not found</value>
    /// </summary>
    public static string PreviewFolderNotFound
    {
      get
      {
        return ResourceManager.GetString("PreviewFolderNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - groups scope preview needs an entry document</value>
    /// </summary>
    public static string PreviewGroupsScopeNoEntryDocument
    {
      get
      {
        return ResourceManager.GetString("PreviewGroupsScopeNoEntryDocument", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - entry page of the selected group not found</value>
    /// </summary>
    public static string PreviewGroupsScopeParcelEntryNotFound
    {
      get
      {
        return ResourceManager.GetString("PreviewGroupsScopeParcelEntryNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - no distribution configured for preview</value>
    /// </summary>
    public static string PreviewNoDistributionConfigured
    {
      get
      {
        return ResourceManager.GetString("PreviewNoDistributionConfigured", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - no region configured for preview</value>
    /// </summary>
    public static string PreviewNoRegionConfigured
    {
      get
      {
        return ResourceManager.GetString("PreviewNoRegionConfigured", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - bucket objects are not public</value>
    /// </summary>
    public static string PreviewObjectsNotPublic
    {
      get
      {
        return ResourceManager.GetString("PreviewObjectsNotPublic", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - preparing the preview output failed</value>
    /// </summary>
    public static string PreviewOutputFailed
    {
      get
      {
        return ResourceManager.GetString("PreviewOutputFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - preview probe failed</value>
    /// </summary>
    public static string PreviewProbeFailed
    {
      get
      {
        return ResourceManager.GetString("PreviewProbeFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - preview target not found</value>
    /// </summary>
    public static string PreviewTargetNotFound
    {
      get
      {
        return ResourceManager.GetString("PreviewTargetNotFound", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - deploy setting type not supported for preview</value>
    /// </summary>
    public static string PreviewUnsupportedTransport
    {
      get
      {
        return ResourceManager.GetString("PreviewUnsupportedTransport", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - website endpoint not available</value>
    /// </summary>
    public static string PreviewWebsiteEndpointNotAvailable
    {
      get
      {
        return ResourceManager.GetString("PreviewWebsiteEndpointNotAvailable", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Rename job failed</value>
    /// </summary>
    public static string RenameFailed
    {
      get
      {
        return ResourceManager.GetString("RenameFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message indicating an error running a script</value>
    /// </summary>
    public static string ScriptRunError
    {
      get
      {
        return ResourceManager.GetString("ScriptRunError", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - select an output location</value>
    /// </summary>
    public static string SelectOutputLocation
    {
      get
      {
        return ResourceManager.GetString("SelectOutputLocation", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>msg Please specify a ToolAdapter for the build step.</value>
    /// </summary>
    public static string SpecifyToolAdapter
    {
      get
      {
        return ResourceManager.GetString("SpecifyToolAdapter", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>warning - task permissions error</value>
    /// </summary>
    public static string TaskPermissionsError
    {
      get
      {
        return ResourceManager.GetString("TaskPermissionsError", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning - To mail address or email empty</value>
    /// </summary>
    public static string ToEmailAddressEmpty
    {
      get
      {
        return ResourceManager.GetString("ToEmailAddressEmpty", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>msg - unable to create the directory {0}</value>
    /// </summary>
    public static string UnableToCreateDirectory
    {
      get
      {
        return ResourceManager.GetString("UnableToCreateDirectory", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>notification error creating a schedule</value>
    /// </summary>
    public static string UnableToCreateSchedule
    {
      get
      {
        return ResourceManager.GetString("UnableToCreateSchedule", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Enter a name for this workspace.</value>
    /// </summary>
    public static string WorkspaceNameEmpty
    {
      get
      {
        return ResourceManager.GetString("WorkspaceNameEmpty", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Reset the evaluation? Removes all your projects, jobs, and target outputs...</value>
    /// </summary>
    public static string EvaluationResetConfirm
    {
      get
      {
        return ResourceManager.GetString("EvaluationResetConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Please wait until any running jobs finish before resetting...</value>
    /// </summary>
    public static string EvaluationResetJobRunning
    {
      get
      {
        return ResourceManager.GetString("EvaluationResetJobRunning", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Evaluation Reset was unable to reset to the default configuration. Error...</value>
    /// </summary>
    public static string EvaluationResetFailed
    {
      get
      {
        return ResourceManager.GetString("EvaluationResetFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>The default evaluation archive was not found at {0}. The reset cannot...</value>
    /// </summary>
    public static string EvaluationArchiveMissing
    {
      get
      {
        return ResourceManager.GetString("EvaluationArchiveMissing", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Unable to extract the default evaluation files. The reset cannot proceed. Error...</value>
    /// </summary>
    public static string EvaluationExtractFailed
    {
      get
      {
        return ResourceManager.GetString("EvaluationExtractFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Unable to delete an existing project file during reset. The reset cannot proceed. Error...</value>
    /// </summary>
    public static string EvaluationDeleteFailed
    {
      get
      {
        return ResourceManager.GetString("EvaluationDeleteFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>The evaluation has been reset to its default configuration.</value>
    /// </summary>
    public static string EvaluationResetComplete
    {
      get
      {
        return ResourceManager.GetString("EvaluationResetComplete", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Remove workspace '{0}'?</value>
    /// </summary>
    public static string WorkspaceRemoveConfirm
    {
      get
      {
        return ResourceManager.GetString("WorkspaceRemoveConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Settings were not saved: {0}</value>
    /// </summary>
    public static string WorkspaceSaveFailed
    {
      get
      {
        return ResourceManager.GetString("WorkspaceSaveFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>The workspace list could not be read; it is shown as empty.
    ///
    /// {0}</value>
    /// </summary>
    public static string WorkspaceListUnreadable
    {
      get
      {
        return ResourceManager.GetString("WorkspaceListUnreadable", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Workspace settings could not be applied: {0}</value>
    /// </summary>
    public static string WorkspaceSettingsInvalid
    {
      get
      {
        return ResourceManager.GetString("WorkspaceSettingsInvalid", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>This workspace has {0} destination(s). Replacing the destinations wi...</value>
    /// </summary>
    public static string WorkspaceDestinationsReplaceConfirm
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationsReplaceConfirm", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string InvalidTOCGroupingFormat(object arg0)
    {
      return string.Format(_resourceCulture, InvalidTOCGrouping, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string UnableToCreateScheduleFormat(object arg0)
    {
      return string.Format(_resourceCulture, UnableToCreateSchedule, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationResetConfirmFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationResetConfirm, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationResetJobRunningFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationResetJobRunning, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationResetFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationResetFailed, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationArchiveMissingFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationArchiveMissing, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationExtractFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationExtractFailed, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string EvaluationDeleteFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, EvaluationDeleteFailed, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceRemoveConfirmFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceRemoveConfirm, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceSaveFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceSaveFailed, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceListUnreadableFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceListUnreadable, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceSettingsInvalidFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceSettingsInvalid, arg0);
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg1">arg1 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationsReplaceConfirmFormat(object arg0, object arg1)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationsReplaceConfirm, arg0, arg1);
    }

    /// <summary>
    /// <value>The destinations for this workspace could not be saved, so the localWorkspaces.json file wasn't written: {0}</value>
    /// </summary>
    public static string WorkspaceJobsNotUpdated
    {
      get
      {
        return ResourceManager.GetString("WorkspaceJobsNotUpdated", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceJobsNotUpdatedFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceJobsNotUpdated, arg0);
    }

    /// <summary>
    /// <value>This workspace can only use Amazon S3 or Databricks destinations...</value>
    /// </summary>
    public static string WorkspaceTransportNotAllowed
    {
      get
      {
        return ResourceManager.GetString("WorkspaceTransportNotAllowed", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>A destination named '{0}' is already used by this workspace. When this...</value>
    /// </summary>
    public static string WorkspaceDestinationReplace
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationReplace", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg1">arg1 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationReplaceFormat(object arg0, object arg1)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationReplace, arg0, arg1);
    }

    /// <summary>
    /// <value>Warning:  can't change the name, destination '{0}', located in file '{1}'...</value>
    /// </summary>
    public static string WorkspaceHidesFileAbove
    {
      get
      {
        return ResourceManager.GetString("WorkspaceHidesFileAbove", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg1">arg1 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg2">arg2 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceHidesFileAboveFormat(object arg0, object arg1, object arg2)
    {
      return string.Format(_resourceCulture, WorkspaceHidesFileAbove, arg0, arg1, arg2);
    }

    /// <summary>
    /// <value>The destinations for this workspace could not be saved: {0}</value>
    /// </summary>
    public static string WorkspaceDestinationsSaveFailed
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationsSaveFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationsSaveFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationsSaveFailed, arg0);
    }

    /// <summary>
    /// <value>Edit the destination &apos;{0}&apos; in file &apos;{1}&apos; before renaming it here. Are you sure you want to...</value>
    /// </summary>
    public static string WorkspaceDestinationChanges
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationChanges", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>message - destination renamed</value>
    /// </summary>
    public static string WorkspaceDestinationRenamed
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationRenamed", _resourceCulture);
      }
    }


    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg1">arg1 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationRenamedFormat(object arg0, object arg1)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationRenamed, arg0, arg1);
    }

    /// <summary>
    /// <value>Warning:  can't delete the destination '{0}', because it is used in a local deployment...</value>
    /// </summary>
    public static string WorkspaceDestinationRemovedFails
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationRemovedFails", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationRemovedFailsFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationRemovedFails, arg0);
    }

    /// <summary>
    /// <value>In order to delete the deploy setting, edit the local deployment step...</value>
    /// </summary>
    public static string WorkspaceDestinationRemovedUsesLocal
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationRemovedUsesLocal", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationRemovedUsesLocalFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationRemovedUsesLocal, arg0);
    }

    /// <summary>
    /// <value>Deployment setting '{0}' is being used in file '{1}'.   Are you sure ...</value>
    /// </summary>
    public static string WorkspaceDestinationRemovedUsesFile
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationRemovedUsesFile", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// <param name="arg1">arg1 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceDestinationRemovedUsesFileFormat(object arg0, object arg1)
    {
      return string.Format(_resourceCulture, WorkspaceDestinationRemovedUsesFile, arg0, arg1);
    }

    /// <summary>
    /// <value>Warning:  I couldn't check these jobs because the local destinations file could not be saved (a permissions issue):
    /// See details in log.  </value>
    /// </summary>
    public static string WorkspaceJobsNotChecked
    {
      get
      {
        return ResourceManager.GetString("WorkspaceJobsNotChecked", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>These destinations are used by other structure files. Changing the destinations...</value>
    /// </summary>
    public static string WorkspaceDestinationChangesQuestion
    {
      get
      {
        return ResourceManager.GetString("WorkspaceDestinationChangesQuestion", _resourceCulture);
      }
    }

    /// <summary>
    /// <value>Warning:  I couldn't check these jobs because the following job files...</value>
    /// </summary>
    public static string WorkspaceJobsNotWritable
    {
      get
      {
        return ResourceManager.GetString("WorkspaceJobsNotWritable", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceJobsNotWritableFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceJobsNotWritable, arg0);
    }

    /// <summary>
    /// <value>message - job file not saved</value>
    /// </summary>
    public static string JobFileNotSaved
    {
      get
      {
        return ResourceManager.GetString("JobFileNotSaved", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string JobFileNotSavedFormat(object arg0)
    {
      return string.Format(_resourceCulture, JobFileNotSaved, arg0);
    }

    /// <summary>
    /// <value>This workspace can only use Amazon S3 or Databricks destinations...</value>
    /// </summary>
    public static string WorkspaceListReplace
    {
      get
      {
        return ResourceManager.GetString("WorkspaceListReplace", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string WorkspaceListReplaceFormat(object arg0)
    {
      return string.Format(_resourceCulture, WorkspaceListReplace, arg0);
    }
    
    /// <summary>
    /// <value>The destinations for this workspace could not be saved: {0}</value>
    /// </summary>
    public static string LocalDestinationsSaveFailed
    {
      get
      {
        return ResourceManager.GetString("LocalDestinationsSaveFailed", _resourceCulture);
      }
    }

    /// <summary>
    /// <param name="arg0">arg0 parameter (Type: <see cref="object"/>).</param>
    /// </summary>
    public static string LocalDestinationsSaveFailedFormat(object arg0)
    {
      return string.Format(_resourceCulture, LocalDestinationsSaveFailed, arg0);
    }

    /// <summary>
    /// Defines string literals for resources.
    /// </summary>
    public class ResourceNames
    {
      public const string DeleteJobsConfirm = "DeleteJobsConfirm";
      public const string DeleteProjectsConfirm = "DeleteProjectsConfirm";
      public const string DeleteTargetOutputsConfirm = "DeleteTargetOutputsConfirm";
      public const string DuplicateDeploySettingName = "DuplicateDeploySettingName";
      public const string DuplicateFailed = "DuplicateFailed";
      public const string DuplicateJob = "DuplicateJob";
      public const string DuplicateOutputLocationName = "DuplicateOutputLocationName";
      public const string EmptyDisplayName = "EmptyDisplayName";
      public const string EmptyGetFileScript = "EmptyGetFileScript";
      public const string EmptyJobName = "EmptyJobName";
      public const string EmptyLicServerAddress = "EmptyLicServerAddress";
      public const string EmptyOutputName = "EmptyOutputName";
      public const string EmptyPassword = "EmptyPassword";
      public const string EmptyPath = "EmptyPath";
      public const string EmptyPortAddress = "EmptyPortAddress";
      public const string EmptyProjectName = "EmptyProjectName";
      public const string EmptyTemplate = "EmptyTemplate";
      public const string EmptyUserName = "EmptyUserName";
      public const string ErrorLaunchingAssocDocApp = "ErrorLaunchingAssocDocApp";
      public const string FileDeleteConfirm = "FileDeleteConfirm";
      public const string FileExtensionExists = "FileExtensionExists";
      public const string FileManagerDelete = "FileManagerDelete";
      public const string FromEmailAddressEmpty = "FromEmailAddressEmpty";
      public const string InvalidDeploySettingName = "InvalidDeploySettingName";
      public const string InvalidEmailAddress = "InvalidEmailAddress";
      public const string InvalidFileExtension = "InvalidFileExtension";
      public const string InvalidPath = "InvalidPath";
      public const string InvalidTemplateFile = "InvalidTemplateFile";
      public const string InvalidTemplatePath = "InvalidTemplatePath";
      public const string InvalidTOCGrouping = "InvalidTOCGrouping";
      public const string LicenseManagerInfoNotFound = "LicenseManagerInfoNotFound";
      public const string LicServerNotFound = "LicServerNotFound";
      public const string NoDocuments = "NoDocuments";
      public const string NoLogFile = "NoLogFile";
      public const string NoProjectsDefined = "NoProjectsDefined";
      public const string PreviewBucketUriInvalid = "PreviewBucketUriInvalid";
      public const string PreviewDistributionLookupFailed = "PreviewDistributionLookupFailed";
      public const string PreviewEntryDocumentNotFound = "PreviewEntryDocumentNotFound";
      public const string PreviewFolderNotFound = "PreviewFolderNotFound";
      public const string PreviewGroupsScopeNoEntryDocument = "PreviewGroupsScopeNoEntryDocument";
      public const string PreviewGroupsScopeParcelEntryNotFound = "PreviewGroupsScopeParcelEntryNotFound";
      public const string PreviewNoDistributionConfigured = "PreviewNoDistributionConfigured";
      public const string PreviewNoRegionConfigured = "PreviewNoRegionConfigured";
      public const string PreviewObjectsNotPublic = "PreviewObjectsNotPublic";
      public const string PreviewOutputFailed = "PreviewOutputFailed";
      public const string PreviewProbeFailed = "PreviewProbeFailed";
      public const string PreviewTargetNotFound = "PreviewTargetNotFound";
      public const string PreviewUnsupportedTransport = "PreviewUnsupportedTransport";
      public const string PreviewWebsiteEndpointNotAvailable = "PreviewWebsiteEndpointNotAvailable";
      public const string RenameFailed = "RenameFailed";
      public const string ScriptRunError = "ScriptRunError";
      public const string SelectOutputLocation = "SelectOutputLocation";
      public const string SpecifyToolAdapter = "SpecifyToolAdapter";
      public const string TaskPermissionsError = "TaskPermissionsError";
      public const string ToEmailAddressEmpty = "ToEmailAddressEmpty";
      public const string UnableToCreateDirectory = "UnableToCreateDirectory";
      public const string UnableToCreateSchedule = "UnableToCreateSchedule";
      public const string WorkspaceNameEmpty = "WorkspaceNameEmpty";
      public const string EvaluationResetConfirm = "EvaluationResetConfirm";
      public const string EvaluationResetJobRunning = "EvaluationResetJobRunning";
      public const string EvaluationResetFailed = "EvaluationResetFailed";
      public const string EvaluationArchiveMissing = "EvaluationArchiveMissing";
      public const string EvaluationExtractFailed = "EvaluationExtractFailed";
      public const string EvaluationDeleteFailed = "EvaluationDeleteFailed";
      public const string EvaluationResetComplete = "EvaluationResetComplete";
      public const string WorkspaceRemoveConfirm = "WorkspaceRemoveConfirm";
      public const string WorkspaceSaveFailed = "WorkspaceSaveFailed";
      public const string WorkspaceListUnreadable = "WorkspaceListUnreadable";
      public const string WorkspaceSettingsInvalid = "WorkspaceSettingsInvalid";
      public const string WorkspaceDestinationsReplaceConfirm = "WorkspaceDestinationsReplaceConfirm";
      public const string WorkspaceTransportNotAllowed = "WorkspaceTransportNotAllowed";
      public const string WorkspaceDestinationReplace = "WorkspaceDestinationReplace";
      public const string WorkspaceHidesFileAbove = "WorkspaceHidesFileAbove";
      public const string WorkspaceDestinationsSaveFailed = "WorkspaceDestinationsSaveFailed";
      public const string WorkspaceDestinationChanges = "WorkspaceDestinationChanges";
      public const string WorkspaceDestinationRenamed = "WorkspaceDestinationRenamed";
      public const string WorkspaceDestinationRemovedFails = "WorkspaceDestinationRemovedFails";
      public const string WorkspaceDestinationRemovedUsesLocal = "WorkspaceDestinationRemovedUsesLocal";
      public const string WorkspaceDestinationRemovedUsesFile = "WorkspaceDestinationRemovedUsesFile";
      public const string WorkspaceJobsNotChecked = "WorkspaceJobsNotChecked";
      public const string WorkspaceDestinationChangesQuestion = "WorkspaceDestinationChangesQuestion";
      public const string WorkspaceJobsNotWritable = "WorkspaceJobsNotWritable";
      public const string WorkspaceJobsNotUpdated = "WorkspaceJobsNotUpdated";
      public const string JobFileNotSaved = "JobFileNotSaved";
      public const string WorkspaceListReplace = "WorkspaceListReplace";
      public const string LocalDestinationsSaveFailed = "LocalDestinationsSaveFailed";
    }
  }
}

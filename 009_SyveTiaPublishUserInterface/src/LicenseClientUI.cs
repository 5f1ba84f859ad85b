/*
 * Runs the interactive licensing flows around the licensing Client: validating the stored info,
 * refreshing keys, getting keys and unregistering. Each public method creates a WaitHandleClass
 * whose name comes from the license payload path and asks the Client whether the step can go
 * ahead. If it can't, the Client's message is shown. If it can, a private On* method is attached
 * to a ProgressDialog's Callback while the dialog is shown. The On* methods report their outcome
 * only by throwing: OperationCanceledException on abort, UnregisterSuccessException for a finished
 * unregistration, and a plain Exception holding the failure message otherwise. The public method
 * then reads the dialog's Error to pick the message box.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.IO;
using SyveTia.Common.Windows;
using SyveTia.License;
using SyveTia.License.Client;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Internal;
using SyveTia.Common.Logging;
using LongPathIO = SyveTia.Common.LongPathIO;
using SyveTia.Common.WinUI;

namespace SyveTia.Publish.UserInterface
{
   public class LicenseClientUI
   {
      /// <summary>
      /// Returns whether or not the client app is licensed.
      /// </summary>
      /// <returns></returns>
      public static bool ValidateOrGetLicenseInfo(Form dialogParentForm)
      {
         // The result is true when the stored licensing info is already usable or when the user
         // closes LicensingInfoForm with OK. It is false only when the form returns anything else,
         // after the unlicensed-product message.
         bool keyvalid = false;
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         // The handle name is the payload path with ':' and '\' turned into '.', so
         // C:\Data\lic.bin gives "licensing-C..Data.lic.bin". Every public method here builds the
         // same name for the same path.
         using (WaitHandleClass lockObject = new WaitHandleClass("licensing-" + publisherApplication.LicensePayloadPath.Replace(':', '.').Replace('\\', '.')))
         {
            // see if we have valid license info already, return if we do...
            ClientResult result = (new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath)).CanUseLicensingInfo();
            if (result.Success)
            {
               keyvalid = true;
            }
            else // !result.Success...
            {
               // no license payload, show the get license info dialog...
               using (LicensingInfoForm form = new LicensingInfoForm())
               {
                  // OK from the form counts as licensed without asking CanUseLicensingInfo again.
                  if (form.ShowDialog(dialogParentForm) == DialogResult.OK)
                  {
                     keyvalid = true;
                  }
                  else
                  {
                     // Cancel or any other result shows the unlicensed text with only an OK button
                     // and leaves keyvalid false.
                     MessageBoxUtil.Show(SyveTiaLicenseInfo.UnlicensedProduct, MessageBoxButtons.OK);
                  }
               }
            }
         }
         return keyvalid;
      }

      /// <summary>
      /// Refreshes only when the licensing info is usable and ShouldRefreshKeys succeeds. Unusable
      /// info shows the Client's message instead. When no refresh is needed, nothing is shown at
      /// all.
      /// </summary>
      public static void RefreshKeysIfNecessary(Form dialogParentForm)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         using (WaitHandleClass lockObject = new WaitHandleClass("licensing-" + publisherApplication.LicensePayloadPath.Replace(':', '.').Replace('\\', '.')))
         {
            Client client = new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath);
            ClientResult result = client.CanUseLicensingInfo();
            if (result.Success)
            {
               if (client.ShouldRefreshKeys().Success)
               {
                  using (ProgressDialog refreshProgressDlg = new ProgressDialog())
                  {
                     // The same static method is added before ShowDialog and removed after it;
                     // delegate equality on the target method lets the new Callback instance in
                     // the -= remove the one added here.
                     refreshProgressDlg.Callback += new Callback(OnRefreshKeys);
                     refreshProgressDlg.ShowDialog(dialogParentForm);
                     refreshProgressDlg.Callback -= new Callback(OnRefreshKeys);
                     // Cancellation is silent, and any other error from OnRefreshKeys is shown as
                     // a warning. A successful refresh shows nothing, unlike GetKeys.
                     if (refreshProgressDlg.Error != null && !(refreshProgressDlg.Error is OperationCanceledException))
                     {
                        Exception exception = refreshProgressDlg.Error as Exception;
                        if (exception != null)
                        {
                           MessageBoxUtil.Show(exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                     }
                  }
               }
            }
            else
            {
               MessageBoxUtil.Show(result.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
         }
      }

      /// <summary>
      /// A successful retry result means keys arrived but the application still reports unlicensed,
      /// so the message names this version through VersionDirectoryName. A failed retry falls back
      /// to the generic unlicensed-product text.
      /// </summary>
      private static string UnlicensedMessage(ClientResult retryResult, ISyveTiaLicensedApplication licensedApplication, IPublisherApplication publisherApplication)
      {
         string message;
         if (retryResult.Success)
         {
            message = SyveTiaLicenseStatus.NotLicensedForVersionMessage(licensedApplication.ApplicationName, publisherApplication.VersionDirectoryName);
         }
         else
         {
            message = ClientResult.UnlicensedProduct;
         }
         return message;
      }

      /// <summary>
      /// Runs as the ProgressDialog callback. It downloads keys into a fresh temp file and loads
      /// them. If the application is still unlicensed, it unregisters and tries exactly once more.
      /// Any failure leaves through an exception, so RefreshKeysIfNecessary sees it in the dialog's
      /// Error.
      /// </summary>
      private static void OnRefreshKeys(IProgress progress)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         Client client = new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath);
         // A new unique temp path is taken on every call and is removed in the finally block
         // below.
         string licenseCollectionPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
         try
         {
            ClientResult result = client.RefreshKeys(progress, licenseCollectionPath);
            if (result.Success)
            {
               // UpdateLicensed is called after each change to the collection and before Licensed
               // is read, so the check sees the keys just loaded.
               licensedApplication.UpdateLicenseCollection(licenseCollectionPath);
               licensedApplication.UpdateLicensed();
               if (!licensedApplication.Licensed)
               {
                  // only once more...
                  client.Unregister(progress, true);
                  // After Unregister, Licensed is refreshed and RefreshKeys writes into the same
                  // temp path again; this second attempt is the last one.
                  licensedApplication.UpdateLicensed();
                  result = client.RefreshKeys(progress, licenseCollectionPath);
                  if (result.Success)
                  {
                     licensedApplication.UpdateLicenseCollection(licenseCollectionPath);
                     licensedApplication.UpdateLicensed();
                  }

                  // Still unlicensed after the retry: the message is logged and the result is
                  // replaced by a failed one, so the failure branch below runs even when the
                  // download itself succeeded.
                  if (!licensedApplication.Licensed)
                  {
                     // still not licensed, thus, puke...
                     string message = UnlicensedMessage(result, licensedApplication, publisherApplication);
                     Log.User.Error(message);
                     result = new ClientResult(false, message, true);
                  }
               }
            }

            // Failure is reported only by throwing. An abort raised through progress becomes
            // OperationCanceledException, which the caller shows silently. Otherwise the keys are
            // cleared when RemoveKeys is set, Licensed is refreshed, and the message is thrown as
            // a plain Exception.
            if (!result.Success)
            {
               if (progress.Abort)
               {
                  throw new OperationCanceledException();
               }
               else
               {
                  if (result.RemoveKeys)
                  {
                     licensedApplication.GetLicenseCollection().RemoveAll();
                  }
                  licensedApplication.UpdateLicensed();
                  throw new Exception(result.Message);
               }
            }
         }
         finally
         {
            // Runs on success and after each throw above, so the downloaded key file is deleted in
            // both cases.
            if (LongPathIO.FileExists(licenseCollectionPath))
            {
               LongPathIO.DeleteFile(licenseCollectionPath);
            }
         }
      }

    
      /// <summary>
      /// Has the same shape as RefreshKeysIfNecessary but skips the ShouldRefreshKeys check and
      /// confirms success to the user.
      /// </summary>
      public static void GetKeys(Form dialogParentForm)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         using (WaitHandleClass lockObject = new WaitHandleClass("licensing-" + publisherApplication.LicensePayloadPath.Replace(':', '.').Replace('\\', '.')))
         {
            Client client = new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath);
            ClientResult result = client.CanUseLicensingInfo();
            if (result.Success)
            {
               using (ProgressDialog getKeysProgressDlg = new ProgressDialog())
               {
                  getKeysProgressDlg.Callback += new Callback(OnGetKeys);
                  getKeysProgressDlg.ShowDialog(dialogParentForm);
                  getKeysProgressDlg.Callback -= new Callback(OnGetKeys);
                  // A null Error is the only success case and shows PayloadUpdated. Cancellation
                  // shows nothing, and other errors show as warnings.
                  if (getKeysProgressDlg.Error == null)
                  {
                     MessageBoxUtil.Show(SyveTiaLicenseInfo.PayloadUpdated, MessageBoxButtons.OK, MessageBoxIcon.Information);
                  }
                  else if (!(getKeysProgressDlg.Error is OperationCanceledException))
                  {
                     Exception exception = getKeysProgressDlg.Error as Exception;
                     if (exception != null)
                     {
                        MessageBoxUtil.Show(exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     }
                  }
               }
            }
            else
            {
               MessageBoxUtil.Show(result.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
         }
      }
      /// <summary>
      /// Follows the same download, load, single-retry and cleanup sequence as OnRefreshKeys, but
      /// calls Client.GetKeys for both attempts. A change to one sequence usually belongs in the
      /// other as well.
      /// </summary>
      private static void OnGetKeys(IProgress progress)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         Client client = new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath);
         string licenseCollectionPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
         try
         {
            ClientResult result = client.GetKeys(progress, licenseCollectionPath);
            if (result.Success)
            {
               licensedApplication.UpdateLicenseCollection(licenseCollectionPath);
               licensedApplication.UpdateLicensed();
               if (!licensedApplication.Licensed)
               {
                  // only once more...
                  client.Unregister(progress, true);
                  licensedApplication.UpdateLicensed();
                  result = client.GetKeys(progress, licenseCollectionPath);
                  if (result.Success)
                  {
                     licensedApplication.UpdateLicenseCollection(licenseCollectionPath);
                     licensedApplication.UpdateLicensed();
                  }

                  // As in OnRefreshKeys, a download that still leaves the application unlicensed
                  // is turned into a failed result carrying the logged message.
                  if (!licensedApplication.Licensed)
                  {
                     // still not licensed, thus, puke...
                     string message = UnlicensedMessage(result, licensedApplication, publisherApplication);
                     Log.User.Error(message);
                     result = new ClientResult(false, message, true);
                  }
               }
            }

            if (!result.Success)
            {
               if (progress.Abort)
               {
                  throw new OperationCanceledException();
               }
               else
               {
                  if (result.RemoveKeys)
                  {
                     licensedApplication.GetLicenseCollection().RemoveAll();
                  }
                  licensedApplication.UpdateLicensed();
                  throw new Exception(result.Message);
               }
            }
         }
         finally
         {
            if (LongPathIO.FileExists(licenseCollectionPath))
            {
               LongPathIO.DeleteFile(licenseCollectionPath);
            }
         }
      }

      /// <summary>
      /// Checks CanUnregister first and shows only the Client's message if it fails. Otherwise
      /// OnUnregister runs under a ProgressDialog, and success arrives as an
      /// UnregisterSuccessException in Error rather than as a null Error.
      /// </summary>
      public static void Unregister(Form dialogParentForm)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         using (WaitHandleClass lockObject = new WaitHandleClass("licensing-" + publisherApplication.LicensePayloadPath.Replace(':', '.').Replace('\\', '.')))
         {
            // see if we can unregister first...
            ClientResult result = (new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath)).CanUnregister();
            if (result.Success)
            {
               using (ProgressDialog unregisterProgressDlg = new ProgressDialog())
               {
                  unregisterProgressDlg.Callback += new Callback(OnUnregister);
                  unregisterProgressDlg.ShowDialog(dialogParentForm);
                  unregisterProgressDlg.Callback -= new Callback(OnUnregister);
                  // On success the keys are cleared and Licensed refreshed once more, although
                  // OnUnregister already did both. The file at LicensePayloadPath is then deleted,
                  // and the success message is shown as information.
                  if (unregisterProgressDlg.Error != null && unregisterProgressDlg.Error is UnregisterSuccessException)
                  {
                     licensedApplication.GetLicenseCollection().RemoveAll();
                     licensedApplication.UpdateLicensed();
                     SyveTia.Common.FileUtil.DeleteFile(publisherApplication.LicensePayloadPath, true, false);
                     Exception exception = unregisterProgressDlg.Error as Exception;
                     if (exception != null)
                     {
                        MessageBoxUtil.Show(exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                     }
                  }
                  else if (unregisterProgressDlg.Error != null && !(unregisterProgressDlg.Error is OperationCanceledException))
                  {
                     Exception exception = unregisterProgressDlg.Error as Exception;
                     if (exception != null)
                     {
                        MessageBoxUtil.Show(exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                     }
                  }
               }
            }
            else
            {
               MessageBoxUtil.Show(result.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
         }
      }
      /// <summary>
      /// Throws on both branches, UnregisterSuccessException with the Client's message on success
      /// and a plain Exception on failure, so the outcome reaches Unregister only through the
      /// dialog's Error.
      /// </summary>
      private static void OnUnregister(IProgress progress)
      {
         ISyveTiaLicensedApplication licensedApplication = SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>();
         IPublisherApplication publisherApplication = SyveTiaContainerApplication.GetService<IPublisherApplication>();
         // The "licensingstep2-" prefix makes this name differ from the "licensing-" one that
         // Unregister holds while this callback runs.
         using (WaitHandleClass lockObject = new WaitHandleClass("licensingstep2-" + publisherApplication.LicensePayloadPath.Replace(':', '.').Replace('\\', '.')))
         {
            ClientResult result = (new Client(licensedApplication.LicenseServerUri, licensedApplication.ID.ToString(), new SyveTiaLicenseInfo.CreateLicenseInfoDelegate(publisherApplication.CreateLicenseInfo), publisherApplication.LicenseCapabilitiesPath, publisherApplication.LicenseInfoPath, publisherApplication.LicensePayloadPath)).Unregister(progress, false);
            if (result.Success)
            {
               // Keys are cleared only when unregistration succeeds; on failure only Licensed is
               // refreshed and the collection stays as it was.
               licensedApplication.GetLicenseCollection().RemoveAll();
               licensedApplication.UpdateLicensed();
               throw new UnregisterSuccessException(result.Message);
            }
            else
            {
               licensedApplication.UpdateLicensed();
               throw new Exception(result.Message);
            }
         }
      }
   }
}

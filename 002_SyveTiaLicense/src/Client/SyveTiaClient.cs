/*
 * Runs license checks and server exchanges for one product, working from local files: an info file
 * holding user and location data, a payload file filled by the server, and a capabilities file
 * passed on upload. Every public instance method wraps its work in a FileLockClass on a lock path
 * derived from the payload path. The Internal methods take no lock themselves, which lets
 * InternalGetKeys call InternalUnregister in the middle of a pass. Key retrieval goes through an
 * alive check, registration, a capabilities upload and a payload download; when the server rejects
 * the capabilities, the stored location is cleared and retrieval runs one more time. Outcomes come
 * back as ClientResult values, and a static log file shared by all instances records each numbered
 * step.
 */
using System;
using System.Reflection;
using System.Threading;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;

namespace SyveTia.License.Client
{
    // ============================================================================
    /// <summary>
    /// SyveTia License activation/retrieval/refresh/deactivation code
    /// to validate that a product license is active and retrieve any floating keys.
    /// </summary>
    public class Client
    {
        // ------------------------------------------------------------------------
        public Client(Uri serverUri, string productID,
            SyveTiaLicenseInfo.CreateLicenseInfoDelegate createLicenseInfo,
            string capabilitiesFilePath, string infoFilePath, string payloadFilePath)
        {
            // No license file is read here. Only paths and settings are stored, and the lock and
            // log paths are both derived from the payload path.
            mServerUri = serverUri;
            mProductID = productID;
            mCreateLicenseInfo = createLicenseInfo;
            mCapabilitiesFilePath = capabilitiesFilePath;
            mInfoFilePath = infoFilePath;
            mPayloadFilePath = payloadFilePath;

            // Lock path and payload path stay paired: every instance built for the same payload
            // file uses the same lock path.
            mLockFilePath = Client.GetLockFilePath(payloadFilePath);

            // smLogFilePath is static, so constructing a Client redirects logging to this
            // payload's log file for every instance and for the static LogMessage overload.
            Client.SetLogFilePath(mPayloadFilePath + ".log");
            Client.LogMessage(string.Format("Client: Constructed, version {0}, productID {1}",
                Assembly.GetExecutingAssembly().GetName().Version, mProductID));
        }

        // Static ---------------------------------------------------------------
        static private readonly string smUserAgent = "SyveTia.License.Client/1.0";
        /// <summary>
        /// Timeout handed to each FileLockClass taken around the public operations.
        /// </summary>
        static private readonly TimeSpan smClientLockTimeout = TimeSpan.FromMinutes(10);
        /// <summary>
        /// 1048576 is 1024 * 1024 bytes. An existing log larger than this is deleted only when the
        /// first log path of the process is set.
        /// </summary>
        static private readonly long smLogFileSizeLimit = 1048576;  // 1 MB
        /// <summary>
        /// Shared across all instances. It is null until a Client is constructed or the static
        /// LogMessage overload runs, and LogMessage writes nothing while it is empty.
        /// </summary>
        static private string smLogFilePath = null;

        // ------------------------------------------------------------------------
        static private void SetLogFilePath(string paramFilePath)
        {
            // The size check runs only while no path has been set yet; once smLogFilePath is
            // non-empty, later calls just switch the path. For example, a 2,000,000-byte log is
            // deleted on the first call, but on any later call the same file is kept and appended
            // to.
            bool shouldAppend = string.IsNullOrEmpty(smLogFilePath);
            smLogFilePath = paramFilePath;

            if (shouldAppend && LongPathIO.FileExists(paramFilePath))
            {
                try
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(paramFilePath);
                    if (info.Length > smLogFileSizeLimit)
                    {
                        FileUtil.DeleteFile(paramFilePath, true, false);
                    }
                }
                catch {}
            }
        }

        // ------------------------------------------------------------------------
        static internal void LogMessage(string paramMessage)
        {
            // Logging failures never reach the caller; a message that cannot be written is
            // dropped.
            if (!string.IsNullOrEmpty(smLogFilePath))
            {
                // An IOException, such as another writer holding the file (only read sharing is
                // granted below), leads to up to five attempts 50 ms apart, about 250 ms at worst.
                // Any other exception abandons the message at once.
                const int retries = 5;
                int retryCount = 0;
                while (retryCount < retries)
                {
                    ++retryCount;
                    try
                    {
                        // The file is opened, appended to and closed for every line, so nothing
                        // keeps it open between messages.
                        using (var fileStream = new System.IO.FileStream(smLogFilePath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read, 1024))
                        {
                            using (var streamWriter = new System.IO.StreamWriter(fileStream, System.Text.Encoding.UTF8))
                            {
                                DateTime now = DateTime.Now;
                                // Each line is the local short date and long time followed by the
                                // message.
                                streamWriter.WriteLine(string.Format("{0} {1}: {2}", now.ToShortDateString(), now.ToLongTimeString(), paramMessage));
                            }
                        }
                    }
                    catch (System.IO.IOException)
                    {
                        System.Threading.Thread.Sleep(50); // sleep then try again
                        continue;
                    }
                    catch { }

                    // Reached after a successful write or after a non-IO exception; either one
                    // ends the retries.
                    break;
                }
            }
        }

        // ------------------------------------------------------------------------
        static public string GetLockFilePath(string paramPayloadFilePath)
        {
            // Only a suffix is added and the directory is unchanged: "keys.bin" becomes
            // "keys.bin.lock", next to the payload.
            return paramPayloadFilePath + ".lock";
        }

        // ------------------------------------------------------------------------
        static public void LogMessage(string paramPayloadFilePath, string paramMessage)
        {
            // Lets code log against a payload before any Client exists. An already-set path is
            // kept even when paramPayloadFilePath points elsewhere.
            if (string.IsNullOrEmpty(smLogFilePath))
            {
                Client.SetLogFilePath(paramPayloadFilePath + ".log");
            }
            Client.LogMessage(paramMessage);
        }

        // ------------------------------------------------------------------------
        static internal void LogActiveResponse(string paramPrefix, Agent paramAgent)
        {
            // Logs the response reference and, when a response is present, its status, every
            // header and the Agent's ActiveResponseString, each line prefixed with paramPrefix.
            LogMessage(string.Format("{0}ActiveResponse == {1}", paramPrefix, paramAgent.ActiveResponse));
            if (paramAgent.ActiveResponse != null)
            {
                LogMessage(string.Format("{0}  StatusCode == {1}", paramPrefix, paramAgent.ActiveResponse.StatusCode));
                LogMessage(string.Format("{0}  StatusDescription {1}", paramPrefix, paramAgent.ActiveResponse.StatusDescription));

                foreach (var header in paramAgent.ActiveResponse.Headers.Keys)
                {
                    // Header keys come back untyped from the collection and are cast to string to
                    // index the value.
                    LogMessage(string.Format("{0}  Header {1}: {2}", paramPrefix, header, paramAgent.ActiveResponse.Headers[(string)header]));
                }

                LogMessage(string.Format("{0}  {1}", paramPrefix, paramAgent.ActiveResponseString));
            }
        }

        // Public ---------------------------------------------------------------
        public ClientResult CanUseLicensingInfo()
        {
            // Checks only the user info in the local info file; no network call is made.
            LogMessage("CanUseLicensingInfo: Start");
            ClientResult ret;

            // Taken around the read, like every public operation, with the shared lock path and
            // the 10-minute timeout.
            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                // If the SyveTiaInfo file exists,
                if (LongPathIO.FileExists(mInfoFilePath))
                {
                    // Load the license info.
                    SyveTiaLicenseInfo licensingInfo = mCreateLicenseInfo();
                    // A fresh object comes from the factory delegate each time, so no info state
                    // is carried over between calls.
                    licensingInfo.Load(mInfoFilePath);

                    // Success if the settings contain valid user info.
                    // Failure otherwise.
                    if (licensingInfo.ValidUserInfo)
                    {
                        ret = new ClientResult(true, Resources.Strings.LicenseInfoValid);
                    }
                    else
                    {
                        ret = new ClientResult(false, Resources.Strings.LicenseInfoInvalid);
                    }
                }
                else
                {
                    // A missing info file is a plain failure, not an exception.
                    ret = new ClientResult(false, Resources.Strings.LicenseInfoMissing);
                }
            }

            LogMessage(string.Format("CanUseLicensingInfo: End, result == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        public ClientResult ShouldRefreshKeys()
        {
            // Success here means a refresh should be attempted, not that anything succeeded. False
            // covers both the not-needed case and the cannot-refresh cases: missing or invalid
            // info, or an offline configuration.
            LogMessage("ShouldRefreshKeys: Start");
            ClientResult ret;

            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                // If the SyveTiaInfo file exists,
                if (LongPathIO.FileExists(mInfoFilePath))
                {
                    // Load the license info.
                    SyveTiaLicenseInfo licensingInfo = mCreateLicenseInfo();
                    licensingInfo.Load(mInfoFilePath);
                    LogMessage("ShouldRefreshKeys: 1");

                    if (licensingInfo.ValidUserInfo)
                    {
                        LogMessage("ShouldRefreshKeys: 2");
                        if (licensingInfo.Online)
                        {
                            LogMessage("ShouldRefreshKeys: 3");
                            // An online configuration with no payload file always asks for a
                            // refresh.
                            if (LongPathIO.FileExists(mPayloadFilePath))
                            {
                                LogMessage("ShouldRefreshKeys: 4");
                                SyveTiaLicensePayload payload = new SyveTiaLicensePayload(mPayloadFilePath);
                                // No refresh is needed only when the payload is active and today
                                // is strictly before both dates. For example, when ExtensionDate
                                // equals today, CompareTo returns 0, the test fails and a refresh
                                // is requested; an inactive payload requests one whatever its
                                // dates.
                                if (payload.Active
                                    && (DateTime.Today.CompareTo(payload.ExtensionDate) < 0)
                                    && (DateTime.Today.CompareTo(payload.ExpirationDate) < 0))
                                {
                                    // No refresh required since it is not time to try for an extension,
                                    // and not time yet for expiration.
                                    ret = new ClientResult(false, Resources.Strings.LicenseRefreshNotRequired);
                                }
                                else
                                {
                                    // Refresh should be attempted since it may be time for an extension.
                                    ret = new ClientResult(true, Resources.Strings.LicenseRefreshRequired);
                                }
                                LogMessage("ShouldRefreshKeys: 5");
                            }
                            else
                            {
                                LogMessage("ShouldRefreshKeys: 6");
                                // A missing payload is reported with Success true, since retrieval
                                // is the way to create it.
                                ret = new ClientResult(true, Resources.Strings.LicensePayloadMissing);
                            }
                        }
                        else
                        {
                            LogMessage("ShouldRefreshKeys: 7");
                            // An offline configuration never refreshes through the server.
                            ret = new ClientResult(false, Resources.Strings.LicenseInfoSpecifiesNonNetwork);
                        }
                    }
                    else
                    {
                        LogMessage("ShouldRefreshKeys: 8");
                        ret = new ClientResult(false, Resources.Strings.LicenseInfoInvalid);
                    }
                }
                else
                {
                    LogMessage("ShouldRefreshKeys: 9");
                    ret = new ClientResult(false, Resources.Strings.LicenseInfoMissing);
                }
            }

            LogMessage(string.Format("ShouldRefreshKeys: End, result == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        public ClientResult CanUnregister()
        {
            // Success needs only a registered location. Unlike InternalUnregister, which also
            // requires valid user info and the online flag, this check looks at nothing else.
            LogMessage("CanUnregister: Start");
            ClientResult ret;

            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                // If the SyveTiaInfo file exists,
                if (LongPathIO.FileExists(mInfoFilePath))
                {
                    // Load the license info.
                    SyveTiaLicenseInfo licensingInfo = mCreateLicenseInfo();
                    licensingInfo.Load(mInfoFilePath);

                    // Success if the settings contain a registered location.  Failure otherwise.
                    if (licensingInfo.ValidLocation)
                    {
                        ret = new ClientResult(true, Resources.Strings.UnregisterSuccess);
                    }
                    else
                    {
                        ret = new ClientResult(false, Resources.Strings.LicenseRegistrationInvalid);
                    }
                }
                else
                {
                    ret = new ClientResult(false, Resources.Strings.LicenseInfoMissing);
                }
            }

            LogMessage(string.Format("CanUnregister: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // Internal -------------------------------------------------------------
        private ClientResult InternalGetKeys(Common.Logging.IProgress progress, string keysFilePath)
        {
            // Runs the online retrieval pipeline without taking the lock, so its callers, GetKeys
            // and RefreshKeys, hold it. The stages are alive check, registration, capabilities
            // upload and payload download, and each one is skipped once ret holds a failure.
            LogMessage("InternalGetKeys: Start");

            ClientResult ret;

            // Any exception from the stages below ends as FailureInGetKeys after its whole chain
            // has been logged.
            try
            {
                using (Common.Logging.IProgressStep parentStep = progress.CreateStep(1))
                {
                    // The outer progress step wraps the whole retrieval, including the retry pass.
                    parentStep.Status = Resources.Strings.RequestLicenseKeys;

                    // Ensure the SyveTiaInfo file exists
                    LogMessage("InternalGetKeys: 1");
                    if (LongPathIO.FileExists(mInfoFilePath))
                    {
                        LogMessage("InternalGetKeys: 2");
                        using (Common.Logging.IProgressStep step = progress.CreateStep(2))
                        {
                            LogMessage("InternalGetKeys: 3");
                            bool retry;
                            int attempts = 0;
                            // At most two passes are made: the loop repeats only when retry is set
                            // on the first attempt. For example, if capabilities are rejected on
                            // attempt 1, retry is set and attempt 2 runs; if they are rejected
                            // again, attempts is 2 and the loop ends with
                            // LicenseRegistrationInvalid.
                            do
                            {
                                attempts += 1;
                                retry = false;
                                // ret is reset so that every stage's null check starts fresh on
                                // each pass.
                                ret = null;

                                // The info file is reloaded each pass because the previous pass
                                // may have cleared its location and rewritten it.
                                SyveTiaLicenseInfo licensingInfo = mCreateLicenseInfo();
                                licensingInfo.Load(mInfoFilePath);

                                LogMessage(string.Format("InternalGetKeys: 4, retry == {0}, attempt == {1}", retry, attempts));
                                // Only a valid, online configuration enters the network stages.
                                // Anything else drops to the fallback after this block.
                                if (licensingInfo.ValidUserInfo && licensingInfo.Online)
                                {
                                    // The online step holds the four stage steps below: alive,
                                    // register, capabilities and payload.
                                    using (Common.Logging.IProgressStep onlineStep = progress.CreateStep(4))
                                    {
                                        LogMessage("InternalGetKeys: 5");

                                        bool serverLives = false;
                                        using (Common.Logging.IProgressStep aliveStep = progress.CreateStep(1))
                                        {
                                            LogMessage("InternalGetKeys: 5.1");
                                            aliveStep.Status = Resources.Strings.CheckingServer;
                                            // The result is not acted on here; the registration
                                            // stage turns a dead server into
                                            // LicenseServerUnavailable.
                                            serverLives = Protocol.Alive(Client.smUserAgent, mServerUri);
                                        }

                                        LogMessage(string.Format("InternalGetKeys: 5.2, serverLives == {0}", serverLives));

                                        LogMessage("InternalGetKeys: 6");

                                        bool registered = false;
                                        using (Common.Logging.IProgressStep registerStep = progress.CreateStep(1))
                                        {
                                            if (ret == null)
                                            {
                                                LogMessage("InternalGetKeys: 6.1");
                                                registerStep.Status = Resources.Strings.RegisteringWithServer;

                                                // Register with the server?
                                                if (serverLives)
                                                {
                                                    LogMessage("InternalGetKeys: 6.2");

                                                    // Unless we fail on the user info, assume we can use the registered location we have.
                                                    if (licensingInfo.ValidUserInfo)
                                                    {
                                                        LogMessage("InternalGetKeys: 6.3");

                                                        // Unless we fail to retreive payload, licensing said it is valid, so we can assume it stays that way.
                                                        if (licensingInfo.ValidLocation)
                                                        {
                                                            LogMessage("InternalGetKeys: 6.4");
                                                            registered = true;
                                                        }
                                                        else
                                                        {
                                                            // Try registration.
                                                            registered = Protocol.Register(Client.smUserAgent, licensingInfo, mProductID, mServerUri);
                                                            LogMessage(string.Format("InternalGetKeys: 6.5, registered == {0}", registered));
                                                            if (registered)
                                                            {
                                                                // Update and save the location from registration.
                                                                licensingInfo.Serialize(mInfoFilePath);
                                                                licensingInfo.Load(mInfoFilePath);
                                                                LogMessage(string.Format("InternalGetKeys: 6.6, licensingInfo.Location == {0}, {1}", licensingInfo.ValidLocation, licensingInfo.Location));
                                                            }
                                                            else
                                                            {
                                                                LogMessage("InternalGetKeys: 6.7");
                                                                // Each failure is written to the user log and also
                                                                // becomes ret, which makes the later stages skip.
                                                                Log.User.Error(Resources.Strings.LicenseRegistrationInvalid);
                                                                ret = new ClientResult(false, Resources.Strings.LicenseRegistrationInvalid);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        LogMessage("InternalGetKeys: 6.8");
                                                        Log.User.Error(Resources.Strings.LicenseInfoInvalid);
                                                        ret = new ClientResult(false, Resources.Strings.LicenseInfoInvalid);
                                                    }
                                                }
                                                else
                                                {
                                                    LogMessage("InternalGetKeys: 6.9");
                                                    Log.User.Error(Resources.Strings.LicenseServerUnavailable);
                                                    // Server unreachable: the remaining stages are
                                                    // skipped and no retry happens.
                                                    ret = new ClientResult(false, Resources.Strings.LicenseServerUnavailable);
                                                }
                                            }
                                        }

                                        LogMessage("InternalGetKeys: 6.10");

                                        LogMessage("InternalGetKeys: 7");

                                        bool capabilities = false;
                                        using (Common.Logging.IProgressStep capabilitiesStep = progress.CreateStep(1))
                                        {
                                            if (ret == null)
                                            {
                                                LogMessage("InternalGetKeys: 7.1");
                                                capabilitiesStep.Status = Resources.Strings.IdentifyingCapabilities;

                                                // Send capabilities if registered.
                                                if (registered)
                                                {
                                                    LogMessage("InternalGetKeys: 7.2");
                                                    // The upload result decides whether the payload
                                                    // stage requests a payload or treats the
                                                    // registration as stale.
                                                    capabilities = Protocol.PutCapabilities(Client.smUserAgent, licensingInfo, mServerUri, mProductID, mCapabilitiesFilePath);
                                                }
                                                else
                                                {
                                                    LogMessage("InternalGetKeys: 7.3, retry == true");

                                                    // Registration has failed, if the location is valid, assume registration info is invalid.
                                                    if (licensingInfo.ValidLocation)
                                                    {
                                                        LogMessage("InternalGetKeys: 7.3.1, retry == true");
                                                        InternalUnregister(progress, true);
                                                        ret = new ClientResult(false, Resources.Strings.LicenseRegistrationInvalid);
                                                        retry = true;
                                                    }
                                                }
                                            }
                                        }

                                        LogMessage("InternalGetKeys: 7.4");

                                        LogMessage("InternalGetKeys: 8");

                                        using (Common.Logging.IProgressStep payloadStep = progress.CreateStep(1))
                                        {
                                            LogMessage("InternalGetKeys: 8.1");

                                            if (ret == null)
                                            {
                                                // Status text is set only when this stage actually
                                                // runs.
                                                payloadStep.Status = Resources.Strings.RequestingPayload;
                                                LogMessage("InternalGetKeys: 8.2");

                                                // Request the payload if capabilities were accepted.
                                                if (capabilities)
                                                {
                                                    int timeoutSecs;
                                                    // The call receives both the payload and keys paths.
                                                    // timeoutSecs is used below only when the status is
                                                    // TimedOut.
                                                    PayloadRetrievalStatus status =
                                                        Protocol.GetPayload(
                                                            progress, Client.smUserAgent, licensingInfo,
                                                            mServerUri, mPayloadFilePath, keysFilePath,
                                                            out timeoutSecs);
                                                    bool payloadRetrieved = (status == PayloadRetrievalStatus.Success);
                                                    LogMessage("InternalGetKeys: 8.3");

                                                    // If the payload was retrieved,
                                                    if (payloadRetrieved)
                                                    {
                                                        LogMessage("InternalGetKeys: 8.4");
                                                        try
                                                        {
                                                            // Done retrieving the payload and it was successfully read, we now check that the payload was marked as active.
                                                            // Failure if there is anything wrong with the payload file.
                                                            SyveTiaLicensePayload payload = new SyveTiaLicensePayload(mPayloadFilePath);
                                                            string agentMessage = payload.Message; // tag here for possible breakpoints
                                                            _ = agentMessage;

                                                            if (payload.Active)
                                                            {
                                                                ret = new ClientResult(true, Resources.Strings.LicenseKeysRetrieved);
                                                            }
                                                            else
                                                            {
                                                                // An inactive payload yields the UnlicensedProduct
                                                                // message, for which ClientResult.RemoveKeys reports
                                                                // true.
                                                                Log.User.Error(Resources.Strings.UnlicensedProduct);
                                                                ret = new ClientResult(false, Resources.Strings.UnlicensedProduct);
                                                            }
                                                            LogMessage("InternalGetKeys: 8.5");
                                                        }
                                                        catch
                                                        {
                                                            LogMessage("InternalGetKeys: 8.6");
                                                            Log.User.Error(Resources.Strings.LicensePayloadRetreivalFailed);
                                                            // A payload that was downloaded but cannot be read
                                                            // is treated the same as a failed retrieval.
                                                            ret = new ClientResult(false, Resources.Strings.LicensePayloadRetreivalFailed);
                                                        }
                                                    }
                                                    else if (status == PayloadRetrievalStatus.TimedOut)
                                                    {
                                                        LogMessage(string.Format("InternalGetKeys: 8.7, payload wait timed out after {0}s", timeoutSecs));
                                                        // timeoutSecs is formatted into
                                                        // LicensePayloadTimeout. Because the resulting text
                                                        // differs from the plain resource, it never matches
                                                        // the RemoveKeys lookup.
                                                        string errorMsg = string.Format(Resources.Strings.LicensePayloadTimeout, timeoutSecs);
                                                        Log.User.Error(errorMsg);
                                                        ret = new ClientResult(false, errorMsg);
                                                    }
                                                    else if (status == PayloadRetrievalStatus.Aborted)
                                                    {
                                                        // A canceled wait is written only to the client log
                                                        // file, not to the user log, and reuses the
                                                        // retrieval-failed message.
                                                        LogMessage("InternalGetKeys: 8.7, payload wait canceled");
                                                        ret = new ClientResult(false, Resources.Strings.LicensePayloadRetreivalFailed);
                                                    }
                                                    else
                                                    {
                                                        LogMessage("InternalGetKeys: 8.7");
                                                        Log.User.Error(Resources.Strings.LicensePayloadNotFound);
                                                        // Any other status, such as a missing payload, maps
                                                        // to LicensePayloadNotFound.
                                                        ret = new ClientResult(false, Resources.Strings.LicensePayloadNotFound);
                                                    }
                                                }
                                                else
                                                {
                                                    // Assume license server registration is obselete.
                                                    LogMessage("InternalGetKeys: 8.8");
                                                    // Rejected capabilities are taken as a stale server
                                                    // registration. InternalUnregister with
                                                    // alwaysClearLocation true clears the location
                                                    // without taking the lock again, and the next pass
                                                    // starts from the rewritten info file.
                                                    InternalUnregister(progress, true);
                                                    ret = new ClientResult(false, Resources.Strings.LicenseRegistrationInvalid);
                                                    retry = true;
                                                }
                                            }
                                        }

                                        LogMessage("InternalGetKeys: 9");
                                        // Jumps straight to the loop condition, skipping the
                                        // fallback below. Every online pass, successful or not,
                                        // leaves the body this way.
                                        continue;
                                    }
                                }

                                LogMessage("InternalGetKeys: 10");

                                // Failure if the information contained in licensingInfo
                                // doesn't represent a valid registration.
                                if (!licensingInfo.ValidUserInfo)
                                {
                                    // Reached only for invalid or offline info. retry stays false,
                                    // so the loop ends after this pass.
                                    Log.User.Error(Resources.Strings.LicenseInfoInvalid);
                                    ret = new ClientResult(false, Resources.Strings.LicenseInfoInvalid);
                                }
                                else
                                {
                                    // The user info is valid here, so the only remaining cause is
                                    // the offline flag.
                                    Log.User.Error(Resources.Strings.LicenseInfoSpecifiesNonNetwork);
                                    ret = new ClientResult(false, Resources.Strings.LicenseInfoSpecifiesNonNetwork);
                                }
                                LogMessage("InternalGetKeys: 11");

                            } while ((attempts < 2) & retry);

                            LogMessage("InternalGetKeys: 12");
                        }
                    }
                    else
                    {
                        // Without an info file no pass runs at all.
                        LogMessage("InternalGetKeys: 13");
                        Log.User.Error(Resources.Strings.LicenseInfoMissing);
                        ret = new ClientResult(false, Resources.Strings.LicenseInfoMissing);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("InternalGetKeys: 14");
                Log.User.Error(Resources.Strings.FailureInGetKeys);
                // Each exception in the chain goes to both the user log and the client log file.
                while (ex != null)
                {
                    Log.User.Error(ex.Message);
                    LogMessage(string.Format("  {0}", ex.Message));
                    ex = ex.InnerException;
                }
                // The message is the same whatever the inner exception was; the details are only
                // in the logs.
                ret = new ClientResult(false, Resources.Strings.FailureInGetKeys);
            }

            LogMessage(string.Format("InternalGetKeys: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        public ClientResult GetKeys(Common.Logging.IProgress progress, string keysFilePath)
        {
            // Public entry point that holds the lock for the whole retrieval, including any nested
            // unregister.
            LogMessage("GetKeys: Start");
            ClientResult ret;

            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                // The result of InternalGetKeys is passed through unchanged.
                ret = InternalGetKeys(progress, keysFilePath);
            }

            LogMessage(string.Format("GetKeys: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        public ClientResult RefreshKeys(Common.Logging.IProgress progress, string keysFilePath)
        {
            // Unlike ShouldRefreshKeys, this reads no info file before deciding: the payload alone
            // chooses between skipping and running the full InternalGetKeys.
            LogMessage("RefreshKeys: Start");
            ClientResult ret;

            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                try
                {
                    using (Common.Logging.IProgressStep parentStep = progress.CreateStep(1))
                    {
                        parentStep.Status = Resources.Strings.CheckingLicenseKeys;

                        LogMessage("RefreshKeys: 1");
                        if (LongPathIO.FileExists(mPayloadFilePath))
                        {
                            LogMessage("RefreshKeys: 2");
                            // If reading the payload throws, the catch below returns
                            // FailureInRefreshKeys and no retrieval is attempted.
                            SyveTiaLicensePayload payload = new SyveTiaLicensePayload(mPayloadFilePath);
                            if (payload.Active
                                && (DateTime.Today.CompareTo(payload.ExtensionDate) < 0)
                                && (DateTime.Today.CompareTo(payload.ExpirationDate) < 0))
                            {
                                // Everything is hunky-dory. We don't need to refresh at this time.
                                LogMessage("RefreshKeys: 4");
                                // Success false here means nothing was needed, not that something
                                // failed; callers must check Message to tell this apart from a
                                // failed refresh.
                                ret = new ClientResult(false, Resources.Strings.LicenseRefreshNotRequired);
                            }
                            else
                            {
                                // It may be time for an extension, so request the keys again.
                                LogMessage("RefreshKeys: 3");
                                // The payload is inactive or past one of its dates, so the full
                                // pipeline runs with its own exception handling.
                                ret = this.InternalGetKeys(progress, keysFilePath);
                            }
                        }
                        else
                        {
                            LogMessage("RefreshKeys: 5");
                            // No payload exists yet, so keys are retrieved as for a first
                            // activation.
                            ret = InternalGetKeys(progress, keysFilePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("RefreshKeys: 6");
                    Log.User.Error(Resources.Strings.FailureInRefreshKeys);
                    while (ex != null)
                    {
                        Log.User.Error(ex.Message);
                        LogMessage(string.Format("  {0}", ex.Message));
                        ex = ex.InnerException;
                    }
                    // Only exceptions raised outside InternalGetKeys reach here, because it
                    // catches its own.
                    ret = new ClientResult(false, Resources.Strings.FailureInRefreshKeys);
                }
            }
            LogMessage(string.Format("RefreshKeys: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        private ClientResult InternalUnregister(Common.Logging.IProgress progress, bool alwaysClearLocation)
        {
            // Runs without the lock. Unregister and InternalGetKeys call it while their callers
            // hold it.
            LogMessage("InternalUnregister: Start");
            ClientResult ret;

            try
            {
                using (Common.Logging.IProgressStep parentStep = progress.CreateStep(1))
                {
                    parentStep.Status = Resources.Strings.Unregistering;

                    LogMessage("InternalUnregister: 1");
                    if (LongPathIO.FileExists(mInfoFilePath))
                    {
                        SyveTiaLicenseInfo licensingInfo = mCreateLicenseInfo();
                        // The info file is read afresh, so any location that InternalGetKeys saved
                        // earlier is seen here.
                        licensingInfo.Load(mInfoFilePath);

                        LogMessage(string.Format("InternalUnregister: 2, licensingInfo == {0}, {1}, {2}",
                            licensingInfo.ValidUserInfo, licensingInfo.ValidLocation, licensingInfo.Online));

                        // The server is contacted only when user info, location and the online
                        // flag are all valid. Otherwise the first failing check, in that order,
                        // picks the message.
                        if (licensingInfo.ValidUserInfo && licensingInfo.ValidLocation && licensingInfo.Online)
                        {
                            bool serverLives;
                            using (Common.Logging.IProgressStep onlineStep = progress.CreateStep(2))
                            {
                                LogMessage("InternalUnregister: 3");
                                using (Common.Logging.IProgressStep aliveStep = progress.CreateStep(1))
                                {
                                    aliveStep.Status = Resources.Strings.CheckingServer;
                                    serverLives = Protocol.Alive(Client.smUserAgent, mServerUri);
                                    LogMessage("InternalUnregister: 4");
                                }

                                using (Common.Logging.IProgressStep registerStep = progress.CreateStep(1))
                                {
                                    LogMessage("InternalUnregister: 5");

                                    registerStep.Status = Resources.Strings.UnregisteringWithServer;

                                    // Unregister with the server?
                                    if (serverLives)
                                    {
                                        LogMessage("InternalUnregister: 6");

                                        // A false return leaves the location on disk unless
                                        // alwaysClearLocation is set.
                                        if (Protocol.Unregister(Client.smUserAgent, licensingInfo, mServerUri))
                                        {
                                            LogMessage("InternalUnregister: 7");
                                            // Only this branch gives a successful result; every
                                            // other path reports failure.
                                            ret = new ClientResult(true, Resources.Strings.UnregisterationSuccess);
                                        }
                                        else
                                        {
                                            LogMessage("InternalUnregister: 8");
                                            Log.User.Error(Resources.Strings.FailureInUnregister);
                                            ret = new ClientResult(false, Resources.Strings.FailureInUnregister);
                                        }
                                    }
                                    else
                                    {
                                        LogMessage("InternalUnregister: 9");
                                        Log.User.Error(Resources.Strings.LicenseServerUnavailable);
                                        // With the server down, nothing is sent. The local
                                        // location is still cleared below if alwaysClearLocation
                                        // is set.
                                        ret = new ClientResult(false, Resources.Strings.LicenseServerUnavailable);
                                    }
                                }
                            }

                        }
                        else
                        {
                            LogMessage("InternalUnregister: 9");

                            // Failure if the information contained in licensingInfo
                            // doesn't represent a valid registration.
                            if (!licensingInfo.ValidUserInfo)
                            {
                                // Invalid user info takes precedence over a missing location when
                                // both apply.
                                Log.User.Error(Resources.Strings.LicenseInfoInvalid);
                                ret = new ClientResult(false, Resources.Strings.LicenseInfoInvalid);
                            }
                            else if (!licensingInfo.ValidLocation)
                            {
                                Log.User.Error(Resources.Strings.LicenseRegistrationInvalid);
                                ret = new ClientResult(false, Resources.Strings.LicenseRegistrationInvalid);
                            }
                            else
                            {
                                Log.User.Error(Resources.Strings.LicenseInfoSpecifiesNonNetwork);
                                ret = new ClientResult(false, Resources.Strings.LicenseInfoSpecifiesNonNetwork);
                            }
                        }
                        LogMessage("InternalUnregister: 10");

                        // On success, or when asked to always clear it, remove the
                        // registered location from the client system.
                        if (ret.Success | alwaysClearLocation)
                        {
                            LogMessage("InternalUnregister: 11");
                            licensingInfo.Location = "";
                            // The whole info object is written back, with only the location
                            // changed.
                            licensingInfo.Serialize(mInfoFilePath);
                        }

                        LogMessage("InternalUnregister: 12");
                    }
                    else
                    {
                        // Without an info file nothing is cleared, whatever alwaysClearLocation
                        // says.
                        LogMessage("InternalUnregister: 13");
                        Log.User.Error(Resources.Strings.LicenseInfoMissing);
                        ret = new ClientResult(false, Resources.Strings.LicenseInfoMissing);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from Load or Serialize lands here, so a server unregister that
                // succeeded can still be reported as FailureInUnregister.
                LogMessage("InternalUnregister: 14");
                Log.User.Error(Resources.Strings.FailureInUnregister);
                while (ex != null)
                {
                    Log.User.Error(ex.Message);
                    LogMessage(string.Format("  {0}", ex.Message));
                    ex = ex.InnerException;
                }
                ret = new ClientResult(false, Resources.Strings.FailureInUnregister);
            }

            LogMessage(string.Format("InternalUnregister: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // ------------------------------------------------------------------------
        public ClientResult Unregister(Common.Logging.IProgress progress, bool alwaysClearLocation)
        {
            LogMessage("Unregister: Start");
            ClientResult ret;

            using (FileLockClass fileLock = new FileLockClass(mLockFilePath, smClientLockTimeout))
            {
                // Public entry point that holds the lock around the unregister and the clearing of
                // the location.
                ret = InternalUnregister(progress, alwaysClearLocation);
            }

            LogMessage(string.Format("Unregister: End, ClientResult == {0}, {1}", ret.Success, ret.Message));
            return ret;
        }

        // Private --------------------------------------------------------------
        private Uri mServerUri;
        /// <summary>
        /// Sent with registration and with the capabilities upload.
        /// </summary>
        private string mProductID;
        /// <summary>
        /// Factory called for a fresh SyveTiaLicenseInfo before each load of the info file.
        /// </summary>
        private SyveTiaLicenseInfo.CreateLicenseInfoDelegate mCreateLicenseInfo;
        private string mCapabilitiesFilePath;
        private string mInfoFilePath;
        private string mPayloadFilePath;
        /// <summary>
        /// Derived from the payload path in the constructor.
        /// </summary>
        private string mLockFilePath;
    }

    // ============================================================================
    public class ClientResult
    {
        /// <summary>
        /// Messages whose results always report RemoveKeys. The static constructor adds
        /// UnlicensedProduct and nothing else.
        /// </summary>
        static private System.Collections.Generic.Dictionary<string, bool> smRemoveKeysDictionary;

        static ClientResult()
        {
            smRemoveKeysDictionary = new System.Collections.Generic.Dictionary<string, bool>();
            // Keyed by resource text, so a match depends on the exact message string, not on which
            // code path built the result.
            smRemoveKeysDictionary[Resources.Strings.UnlicensedProduct] = true;
        }

        /// <summary>
        /// Exposes the same text that is used as the RemoveKeys key, so callers can compare it with
        /// Message.
        /// </summary>
        static public string UnlicensedProduct
        {
            get { return Resources.Strings.UnlicensedProduct; }
        }

        /// <summary>
        /// The two-argument form leaves the explicit flag false, but RemoveKeys can still be true
        /// through the message lookup.
        /// </summary>
        public ClientResult(bool success, string message) : this(success, message, false)
        {
        }

        public ClientResult(bool success, string message, bool removeKeys)
        {
            // Values are fixed at construction; the class offers only getters.
            mSuccess = success;
            mMessage = message;
            mRemoveKeys = removeKeys;
        }

        public bool Success
        {
            get { return mSuccess; }
        }

        public bool RemoveKeys
        {
            // True when set explicitly or when the message is in the dictionary. For example, new
            // ClientResult(false, UnlicensedProduct) reports true, while the formatted timeout
            // message does not. A null message makes ContainsKey throw ArgumentNullException.
            get { return mRemoveKeys || smRemoveKeysDictionary.ContainsKey(mMessage); }
        }

        public string Message
        {
            get { return mMessage; }
        }
        
        private bool mSuccess;
        private string mMessage;
        private bool mRemoveKeys;
    }
}

/*
 * Talks to an HTTP license server from the client side. Each public static method builds its own
 * Agent with the caller's user agent, resolves a path against the server URI, sends one request
 * (or a series of polls) and maps the response status to a bool or a PayloadRetrievalStatus.
 * Register stores the server's Location header on the licensing info, and PutCapabilities,
 * GetPayload and Unregister put that Location into their URIs. Those three do nothing unless
 * ValidUserInfo and ValidLocation are both true. GetPayload polls on a schedule built from
 * configuration, writes the body to payloadPath and then has ExtractLicenseKeys decode the keys
 * into licensePath. Every public method catches exceptions and logs the whole inner-exception
 * chain, so callers only ever get false or Failed.
 */
#pragma warning disable CS1591

namespace SyveTia.License.Client
{
    using System;
    using System.Net;
    using System.Threading;
    using SyveTia.Common.Logging;
    using SyveTia.Common.Util;
    using SyveTia.License;
    using SyveTia.License.Resources;

    /// <summary>
    /// Result of GetPayload. Success means the payload was stored and its keys extracted. TimedOut
    /// means the attempts ran out while the server kept answering 404. Aborted means progress.Abort
    /// was set. Failed covers everything else, exceptions included.
    /// </summary>
    public enum PayloadRetrievalStatus
    {
        Success,
        TimedOut,
        Aborted,
        Failed,
    }

    /// <summary>
    /// Has only static methods and read-only polling constants, so calls share no mutable state.
    /// </summary>
    public class Protocol
    {
        public static bool Alive(string userAgent, Uri licenseServerUri)
        {
            bool result = false;
            Client.LogMessage("Protocol.Alive: Start");
            try
            {
                Agent agent = new Agent(userAgent);
                // A relative URI replaces the base's last segment unless the base ends in a slash.
                // A base ending in /lic/ gives .../lic/alive/, while one ending in /lic gives
                // .../alive/. A Format call with no arguments just returns its literal.
                Uri aliveUri = new Uri(licenseServerUri, string.Format("alive/"));
                Client.LogMessage(string.Format("Protocol.Alive: 1, licenseServerUri == {0}", licenseServerUri));
                agent.Get(aliveUri);
                Client.LogMessage("Protocol.Alive: 2");
                Client.LogActiveResponse("  ", agent);
                // A missing response leaves result false instead of being treated as reachable.
                if (agent.ActiveResponse != null)
                {
                    if (agent.ActiveResponse.StatusCode == HttpStatusCode.OK)
                    {
                        Client.LogMessage("Protocol.Alive: 3");
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.Alive: 4");
                // Walks from the outermost exception inward and logs each message, so wrapped
                // causes are not lost.
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.Alive: End, result == {0}", result));
            return result;
        }

        /// <summary>
        /// Two-step handshake. A GET on "register" returns a token, and a form POST to
        /// register/{token} carries six fields. It returns true only on 202 Accepted with a
        /// non-empty Location header, which is stored on licensingInfo for the later calls.
        /// </summary>
        public static bool Register(string userAgent, SyveTiaLicenseInfo licensingInfo, string productID, Uri licenseServerUri)
        {
            bool result = false;
            Client.LogMessage(string.Format(
                "Protocol.Register: Start, userAgent {0}, productID {1}, licenseServerUri {2}",
                userAgent, productID, licenseServerUri));
            try
            {
                Client.LogMessage("Protocol.Register: 1");
                string machineID = SyveTiaLicenseInfo.MachineID;
                // Returns false before any network traffic when no machine ID is available, and
                // logs which anchor source was last tried.
                if (string.IsNullOrEmpty(machineID))
                {
                    Log.User.Error(Strings.MachineIdentityUnavailable);
                    Client.LogMessage(string.Format("Protocol.Register: aborted, MachineID unavailable (source: {0})", MachineIdentity.LastAnchorSource));
                    return result;
                }

                Client.LogMessage(string.Format("Protocol.Register: MachineID source == {0}", MachineIdentity.LastAnchorSource));

                // With invalid user info, nothing is sent and false is returned without a
                // user-facing error.
                if (licensingInfo.ValidUserInfo)
                {
                    Client.LogMessage("Protocol.Register: 2");
                    Agent agent = new Agent(userAgent);
                    Uri registerUri = new Uri(licenseServerUri, "register");
                    agent.Get(registerUri);
                    Client.LogMessage(string.Format("Protocol.Register: 3, StatusCode {0}", agent.ActiveResponse.StatusCode));
                    if (agent.ActiveResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // registerUri has no trailing slash, so "register/{token}" replaces its
                        // last segment with the same name. A base ending in /lic/ yields
                        // /lic/register, then /lic/register/{token}.
                        Uri officialUri = new Uri(registerUri, string.Format("register/{0}", agent.ActiveResponseString));
                        System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
                        parameters.Add("GroupID", licensingInfo.GroupID);
                        parameters.Add("MachineID", machineID);
                        // For a SyveTiaServerLicenseInfo, the machine ID is also sent as UserID.
                        // Other info objects send SyveTiaLicenseInfo.UserID.
                        if (licensingInfo is SyveTiaServerLicenseInfo)
                        {
                            parameters.Add("UserID", machineID);
                        }
                        else
                        {
                            parameters.Add("UserID", SyveTiaLicenseInfo.UserID);
                        }
                        parameters.Add("Email", licensingInfo.Email);
                        parameters.Add("MachineName", licensingInfo.MachineName);
                        parameters.Add("ProductID", productID);
                        string body = Agent.EscapeParams(parameters);
                        Client.LogMessage("Protocol.Register: 4, request details");
                        Client.LogMessage(string.Format("  registerUri == {0}", registerUri));
                        foreach (string key in parameters.Keys)
                        {
                            Client.LogMessage(string.Format("    {0}: {1}", key, parameters[key]));
                        }
                        Client.LogMessage(string.Format(
                            "Protocol.Register: 4, licensingInfo {0}, {1}, {2}, {3}, {4}, {5}",
                            licensingInfo.GroupID,
                            machineID,
                            SyveTiaLicenseInfo.UserID,
                            licensingInfo.Email,
                            licensingInfo.MachineName,
                            productID));
                        agent.Post(officialUri, body, "application/x-www-form-urlencoded");
                        Client.LogMessage("Protocol.Register: 5, details");
                        Client.LogActiveResponse("  ", agent);
                        // Only 202 counts. A 200 or any other status is reported as an error and
                        // result stays false.
                        if (agent.ActiveResponse.StatusCode == HttpStatusCode.Accepted)
                        {
                            string location = agent.ActiveResponse.GetResponseHeader("Location");
                            // Location is assigned before the emptiness check, so a missing header
                            // still overwrites any earlier value and result becomes false.
                            licensingInfo.Location = location;
                            Client.LogMessage(string.Format("Protocol.Register: 6, location == {0}", location));
                            result = !string.IsNullOrEmpty(location);
                        }
                        else
                        {
                            Client.LogMessage("Protocol.Register: 7");
                            Log.User.Error(string.Format("Error: Server did not return expected status: {0}", agent.ActiveResponse.StatusCode.ToString()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.Register: 8");
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.Register: End, result == {0}", result));
            return result;
        }

        /// <summary>
        /// Uploads the capabilities file to capabilities/{Location} and returns true only on 200. A
        /// missing or unreadable file throws, is caught, and yields false.
        /// </summary>
        public static bool PutCapabilities(string userAgent, SyveTiaLicenseInfo licensingInfo, Uri licenseServerUri, string productID, string capabilitiesPath)
        {
            bool result = false;
            Client.LogMessage("Protocol.PutCapabilities: Start");
            try
            {
                if (licensingInfo.ValidUserInfo && licensingInfo.ValidLocation)
                {
                    Agent agent = new Agent(userAgent);
                    string payload;
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(capabilitiesPath))
                    {
                        payload = sr.ReadToEnd();
                    }
                    // The body is Base64 of the file's UTF-8 bytes, so text such as "ab" is sent
                    // as "YWI=" even though the content type is octet-stream.
                    string payloadBase64  = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(payload));
                    Uri capabilitiesUri = new Uri(licenseServerUri, string.Format("capabilities/{0}", licensingInfo.Location));
                    Client.LogMessage(string.Format("Protocol.PutCapabilities: 1, capabilitiesUri == {0}", capabilitiesUri));
                    agent.Put(capabilitiesUri, payloadBase64, "application/octet-stream");
                    Client.LogMessage("Protocol.PutCapabilities: 2, details");
                    Client.LogActiveResponse("  ", agent);
                    if (agent.ActiveResponse.StatusCode == HttpStatusCode.OK)
                    {
                        result = true;
                    }
                }
                else
                {
                    Client.LogMessage(string.Format("Protocol.PutCapabilities: invalid licensing info, ValidUserInfo == {0}, ValidLocation == {1}", licensingInfo.ValidUserInfo, licensingInfo.ValidLocation));
                }
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.PutCapabilities: exception");
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.PutCapabilities: End, result == {0}", result));
            return result;
        }

        /// <summary>
        /// Writes the response text to payloadPath. Any failure surfaces as an exception for
        /// GetPayload's catch, since the method has no other path that returns false.
        /// </summary>
        private static bool ReceivePayload(string payloadAsString, string payloadPath)
        {
            bool result = false;
            // FileMode.Create truncates an existing payload file, and FileShare.None keeps others
            // from opening it during the write.
            using (System.IO.Stream payloadFile = new System.IO.FileStream(payloadPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
            {
                // Encoding.UTF8 makes StreamWriter write a byte-order mark before the text.
                using (System.IO.TextWriter sw = new System.IO.StreamWriter(payloadFile, System.Text.Encoding.UTF8))
                {
                    sw.Write(payloadAsString);
                    sw.Close();
                    payloadFile.Close();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the payload file through SyveTiaLicensePayload, Base64-decodes its Keys and writes
        /// the raw bytes to licensePath. It returns false on any exception.
        /// </summary>
        public static bool ExtractLicenseKeys(string payloadPath, string licensePath)
        {
            bool result = false;
            Client.LogMessage("Protocol.ExtractLicenseKeys: Start");
            try
            {
                SyveTiaLicensePayload payload = new SyveTiaLicensePayload(payloadPath);
                // Decoding happens before the license file is opened, so invalid Base64 throws
                // here and leaves an existing license file untouched.
                byte[] decoded = Convert.FromBase64String(payload.Keys);
                using (System.IO.Stream licenseFile = new System.IO.FileStream(licensePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    licenseFile.Write(decoded, 0, decoded.Length);
                    licenseFile.Close();
                }
                Client.LogMessage(string.Format("Protocol.ExtractLicenseKeys: wrote {0} bytes to license file", decoded.Length));
                result = true;
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.ExtractLicenseKeys: exception");
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.ExtractLicenseKeys: End, result == {0}", result));
            return result;
        }

        /// <summary>
        /// Configuration key read by ComputePollSchedule for the total payload wait in seconds.
        /// </summary>
        private static readonly string smPayloadTimeoutSetting = "LicensePayloadTimeoutSeconds";
        /// <summary>
        /// Default passed to the configuration lookup: 300 seconds.
        /// </summary>
        private static readonly int smDefaultPayloadTimeoutSeconds = 300;
        private static readonly int smFastPollIntervalSeconds = 2;
        /// <summary>
        /// Caps the fast phase at 30 attempts, which is a 60-second window at the 2-second
        /// interval.
        /// </summary>
        private static readonly int smFastPollAttemptLimit = 30;
        private static readonly int smSlowPollIntervalSeconds = 10;

        // Computes how many attempts to make within the fast poll window versus the slow
        // poll window. The first smFastPollAttemptLimit attempts fire every
        // smFastPollIntervalSeconds; any remaining attempts of the timeout are then sought
        // at the slower smSlowPollIntervalSeconds cadence. Clamping here means callers
        // (and this config key) always see a payload wait of at least one fast interval.
        private static void ComputePollSchedule(out int fastAttempts, out int slowAttempts)
        {
            int timeoutSeconds = AppConfig.Get(smPayloadTimeoutSetting, smDefaultPayloadTimeoutSeconds);
            if (timeoutSeconds < smFastPollIntervalSeconds)
            {
                timeoutSeconds = smFastPollIntervalSeconds;
            }
            // 30 × 2 = 60 seconds. Timeouts at or below this use only fast attempts.
            int fastWindowSeconds = smFastPollAttemptLimit * smFastPollIntervalSeconds;
            if (timeoutSeconds <= fastWindowSeconds)
            {
                // Ceiling division. A timeout of 5 gives (5 + 1) / 2 = 3 fast attempts. A
                // configured 1 is first raised to 2 and gives 1 attempt, so there is always at
                // least one.
                fastAttempts = (timeoutSeconds + smFastPollIntervalSeconds - 1) / smFastPollIntervalSeconds;
                slowAttempts = 0;
            }
            else
            {
                fastAttempts = smFastPollAttemptLimit;
                // Ceiling division over the time left after the fast window. The default 300 gives
                // (300 − 60 + 9) / 10 = 24 slow attempts, 54 attempts in all.
                slowAttempts = (timeoutSeconds - fastWindowSeconds + smSlowPollIntervalSeconds - 1) / smSlowPollIntervalSeconds;
            }
        }

        /// <summary>
        /// Sleeps in one-second slices and checks progress.Abort before each one, so a cancel takes
        /// effect within about a second. Returns the seconds actually slept, from 0 to seconds.
        /// </summary>
        private static int SleepUnlessAborted(IProgress progress, int seconds)
        {
            int slept = 0;
            for (; (slept < seconds) && !progress.Abort; slept++)
            {
                System.Threading.Thread.Sleep(1000);
            }
            return slept;
        }

        /// <summary>
        /// Polls payload/{Location} until it gets 200, a non-404 answer, no response, an abort, or
        /// no attempts left. On 200 it stores the body and extracts the license keys. secondsWaited
        /// reports only time spent sleeping between polls.
        /// </summary>
        public static PayloadRetrievalStatus GetPayload(IProgress progress, string userAgent, SyveTiaLicenseInfo licensingInfo, Uri licenseServerUri, string payloadPath, string licensePath, out int secondsWaited)
        {
            PayloadRetrievalStatus result = PayloadRetrievalStatus.Failed;
            Client.LogMessage("Protocol.GetPayload: Start");
            secondsWaited = 0;
            try
            {
                if (licensingInfo.ValidUserInfo && licensingInfo.ValidLocation)
                {
                    // Seek the license payload for the specified location.
                    Agent agent = new Agent(userAgent);
                    Uri payloadUri = new Uri(licenseServerUri, string.Format("payload/{0}", licensingInfo.Location));
                    Client.LogMessage(string.Format("Protocol.GetPayload: 1, payloadUri == {0}", payloadUri));
                    bool retry;
                    ComputePollSchedule(out int fastAttempts, out int slowAttempts);
                    int attempts = fastAttempts + slowAttempts;
                    Client.LogMessage(string.Format("Protocol.GetPayload: 1.1, poll schedule {0}x{1}s + {2}x{3}s", fastAttempts, smFastPollIntervalSeconds, slowAttempts, smSlowPollIntervalSeconds));

                    retry = true;
                    // attempt counts down from attempts to 1, so attempts − attempt + 1 is the
                    // 1-based attempt number used in logs and interval choice.
                    int attempt = attempts;
                    // The outer step is sized to the full attempt count. Each pass adds a one-unit
                    // child step, which advances it.
                    using (IProgressStep step = progress.CreateStep(attempts))
                    {
                        step.Status = Strings.ReceivingPayload;
                        // Stops on abort, when the last pass did not ask for a retry, or when
                        // attempts run out.
                        for (; (!progress.Abort) && retry && (attempt > 0); attempt--)
                        {
                            // Cleared each pass so that only a 404 response keeps the loop going.
                            retry = false;
                            using (progress.CreateStep(1)) // causes overall progress to update
                            {
                                Client.LogMessage(string.Format("Protocol.GetPayload: 2, attempt {0} of {1}", (attempts - attempt + 1), attempts));
                                agent.Get(payloadUri);

                                // Only these two outcomes are handled: either receive it or retry. Everything else
                                // will stop the loop.
                                if (agent.ActiveResponse != null)
                                {
                                    Client.LogMessage(string.Format("Protocol.GetPayload: 3, StatusCode {0}", agent.ActiveResponse.StatusCode));
                                    if (agent.ActiveResponse.StatusCode == HttpStatusCode.OK)
                                    {
                                        // Keys are extracted only from a payload that was actually
                                        // stored. An extraction failure leaves result as Failed.
                                        if (ReceivePayload(agent.ActiveResponseString, payloadPath))
                                        {
                                            if (ExtractLicenseKeys(payloadPath, licensePath))
                                            {
                                                result = PayloadRetrievalStatus.Success;
                                            }
                                            // else keep error status
                                        }
                                        else
                                        {
                                            Client.LogMessage("Protocol.GetPayload: payload not stored");
                                            Log.User.Error(Strings.LicensePayloadRetreivalFailed);
                                        }
                                        // A 200 ends polling whether or not storing and extracting
                                        // succeeded. retry is false here, so a failure stays
                                        // Failed.
                                        break;
                                    }
                                    else if (agent.ActiveResponse.StatusCode == HttpStatusCode.NotFound)
                                    {
                                        // Still seeking payload. Sleep before retrying to avoid querying the license server too often. Do not sleep on the
                                        // last attempt, since the sleep would be pointless.
                                        retry = true;
                                        if (attempt > 1)
                                        {
                                            // Attempt numbers below fastAttempts wait 2 seconds
                                            // and later ones wait 10. With the defaults, attempts
                                            // 1–29 wait 58 seconds, attempts 30–53 wait 240
                                            // seconds, and attempt 54 does not sleep, for at most
                                            // 298 seconds of sleep.
                                            int sleepSeconds = ((attempts - attempt + 1) < fastAttempts) ? smFastPollIntervalSeconds : smSlowPollIntervalSeconds;
                                            Client.LogMessage(string.Format("Protocol.GetPayload: 4, payload not ready (404), retrying in {0}s", sleepSeconds));
                                            // Adds the seconds actually slept, which is fewer than
                                            // planned if an abort arrives mid-sleep.
                                            secondsWaited += SleepUnlessAborted(progress, sleepSeconds);
                                        }
                                    }
                                    else
                                    {
                                        Client.LogActiveResponse("  ", agent);
                                        Log.User.Error(Strings.LicenseServerUnexpectedReponse);
                                        // Any status other than 200 or 404 ends polling with retry
                                        // false, so the result stays Failed.
                                        break;
                                    }
                                }
                                else
                                {
                                    Client.LogMessage("Protocol.GetPayload: no response from server");
                                    Log.User.Error(Strings.LicenseServerUnavailable);
                                    // No response also ends polling with retry false, so the
                                    // result stays Failed.
                                    break;
                                }
                            }
                        }
                    }

                    // Abort wins over timeout. An abort during the last sleep leaves retry true
                    // but still reports Aborted. If neither flag is set, Failed stands.
                    if (result != PayloadRetrievalStatus.Success)
                    {
                        // Distinguish a genuine timeout from the user cancelling the wait.
                        if (progress.Abort)
                        {
                            result = PayloadRetrievalStatus.Aborted;
                        }
                        else if (retry)
                        {
                            result = PayloadRetrievalStatus.TimedOut;
                        }
                    }
                    Client.LogMessage(string.Format("Protocol.GetPayload: 5, status == {0}, waited {1}s, aborted == {2}", result, secondsWaited, progress.Abort));
                }
                else
                {
                    Client.LogMessage(string.Format("Protocol.GetPayload: invalid licensing info, ValidUserInfo == {0}, ValidLocation == {1}", licensingInfo.ValidUserInfo, licensingInfo.ValidLocation));
                }
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.GetPayload: exception");
                // Makes sure an exception, such as from writing the payload file, always reports
                // Failed.
                result = PayloadRetrievalStatus.Failed;
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.GetPayload: End, result == {0}", result));
            return result;
        }

        /// <summary>
        /// Sends DELETE to unregister/{Location} and returns true only on 200. It leaves
        /// licensingInfo.Location as it was.
        /// </summary>
        public static bool Unregister(string userAgent, SyveTiaLicenseInfo licensingInfo, Uri licenseServerUri)
        {
            bool result = false;
            Client.LogMessage("Protocol.Unregister: Start");
            try
            {
                if (licensingInfo.ValidUserInfo && licensingInfo.ValidLocation)
                {
                    // Delete the unused location from the server to free up the pipe.
                    Agent agent = new Agent(userAgent);
                    Uri deleteUri = new Uri(licenseServerUri, string.Format("unregister/{0}", licensingInfo.Location));
                    Client.LogMessage(string.Format("Protocol.Unregister: 1, deleteUri == {0}", deleteUri));
                    agent.Delete(deleteUri);
                    Client.LogMessage("Protocol.Unregister: 2, details");
                    Client.LogActiveResponse("  ", agent);
                    // A missing response leaves result false.
                    if (agent.ActiveResponse != null)
                    {
                        if (agent.ActiveResponse.StatusCode == HttpStatusCode.OK)
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    Client.LogMessage(string.Format("Protocol.Unregister: invalid licensing info, ValidUserInfo == {0}, ValidLocation == {1}", licensingInfo.ValidUserInfo, licensingInfo.ValidLocation));
                }
            }
            catch (Exception e)
            {
                Client.LogMessage("Protocol.Unregister: exception");
                for (; e != null; e = e.InnerException)
                {
                    Log.User.Error(e.Message);
                    Client.LogMessage(string.Format("  {0}", e.Message));
                }
            }
            Client.LogMessage(string.Format("Protocol.Unregister: End, result == {0}", result));
            return result;
        }
    }
}

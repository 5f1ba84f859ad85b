/*
 * Sends one e-mail over SMTP, using settings that come from properties or from the chained
 * constructors. SendMail checks the server, the recipient and the sender in that order, and
 * returns the first problem as an EmailNotifyResult after writing a line to standard error. If all
 * checks pass, it builds the message, adds any Cc, Bcc and attachments, and sends it. When the
 * server requires STARTTLS, the send is tried once more with SSL enabled. Attachments are copied
 * into a temporary folder before they are attached.
 */
using System;
using System.Net;
using System.Net.Mail;
using SyveTia.Common.IO.Path;

namespace SyveTia.Common.Net
{
	public class EmailNotify
	{
		/// <summary>
		/// Every setting starts as an empty string, and SendMail treats null and empty the same way
		/// for the server, the recipient and the sender.
		/// </summary>
		private string mServer		= string.Empty;
		private string mUsername	= string.Empty;
		private string mPassword	= string.Empty;
		/// <summary>
		/// May hold several paths separated by commas; AddAttachment splits on the commas.
		/// </summary>
		private string mAttachment	= string.Empty;
		private string mTo			= string.Empty;
		/// <summary>
		/// Cc and Bcc are each passed whole to MailAddressCollection.Add, which accepts a
		/// comma-separated list of addresses.
		/// </summary>
		private string mBcc			= string.Empty;
		private string mCc			= string.Empty;
		private string mFrom		= string.Empty;
		private string mBody		= string.Empty;
		private string mSubject		= string.Empty;

		public string Server
		{
			get
			{
				return mServer;
			}
			set
			{
				mServer = value;
			}
		}

		public string Username
		{
			get
			{
				return mUsername;
			}
			set
			{
				mUsername = value;
			}
		}

		public string Password
		{
			get
			{
				return mPassword;
			}
			set
			{
				mPassword = value;
			}
		}

		public string ToAddress
		{
			get
			{
				return mTo;
			}
			set
			{
				mTo = value;
			}
		}

		public string BccAddress
		{
			get
			{
				return mBcc;
			}
			set
			{
				mBcc = value;
			}
		}

		public string CcAddress
		{
			get
			{
				return mCc;
			}
			set
			{
				mCc = value;
			}
		}

		public string FromAddress
		{
			get
			{
				return mFrom;
			}
			set
			{
				mFrom = value;
			}
		}

		public string AttachmentPath
		{
			get
			{
				return mAttachment;
			}
			set
			{
				mAttachment = value;
			}
		}

		public string Body
		{
			get
			{
				return mBody;
			}
			set
			{
				mBody = value;
			}
		}

		public string Subject
		{
			get
			{
				return mSubject;
			}
			set
			{
				mSubject = value;
			}
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public EmailNotify()
		{
		}

		/// <summary>
		/// Constructor with email attachment.
		/// </summary>
		public EmailNotify(string server, string to, string from, string username, string password, 
			string body, string subject, string path) 
			: this(server,to,from,username,password)
		{
			// The constructors chain from eight arguments to five to three, so the server,
			// recipient and sender are set before the values here.
			this.mBody = body;
			this.mSubject = subject;			
			this.mAttachment = path;
		}

		/// <summary>
		/// Constructor with authentication.
		/// </summary>
		public EmailNotify(string server, string to, string from, string username, string password)
			: this(server,to,from)
		{
			// SendMail applies credentials only when both the username and the password are
			// non-empty.
			mUsername = username;
			mPassword = password;
		}

		/// <summary>
		/// Constructor with just the basics.
		/// </summary>
		public EmailNotify(string server, string to, string from)
		{
			mServer = server;
			mTo = to;
			mFrom = from;
		}

		/// <summary>
		/// Public method for sending a mail.
		/// </summary>
		public EmailNotifyResult SendMail()
		{
			// Stays SEND_SUCCESS unless one of the checks below or a caught exception replaces it.
			EmailNotifyResult enResult = EmailNotifyResult.SEND_SUCCESS;

			// Only the first failed check is reported; for example, if both the server and the
			// recipient are empty, the result is NO_SERVER_NAME.
			if (mServer == null || mServer == string.Empty)
			{
				enResult = EmailNotifyResult.NO_SERVER_NAME;
				Console.Error.WriteLine("No smtp server define.");
			}
			else if (mTo == null || mTo == string.Empty)
			{
				enResult = EmailNotifyResult.NO_TO_ADDR;
				Console.Error.WriteLine("No recipient specified.");
			}
			else if (mFrom == null || mFrom == string.Empty)
			{
				enResult = EmailNotifyResult.NO_FROM_ADDR;
				Console.Error.WriteLine("No return address specified.");			
			}
			else if (!Util.ValidateEmail(mTo))
			{
				// ValidateEmail accepts text that contains an address-shaped part anywhere, so a
				// comma-separated list of recipients also passes.
				enResult = EmailNotifyResult.INVALID_TO;
				Console.Error.WriteLine("Invalid e-mail address specified.");				
			}
			else if (!Util.ValidateEmail(mFrom))
			{
				enResult = EmailNotifyResult.INVALID_FROM;
				Console.Error.WriteLine("Invalid return e-mail address specified.");				
			}
			else
			{
				/*
				 * Construct a message and a mail sender.
				 * Transmit the message. If a message fails to attach,
				 * append a message body to tell the recipient why.
				 */
				MailMessage email = new MailMessage(
					mFrom,								//from
					mTo,								//to
					mSubject,							//subject
					mBody);								//message body

				// Adding Cc, Bcc and attachments happens inside this try, so a format error there
				// becomes SEND_FAILURE instead of escaping the method.
				try
				{
					// A null or empty Cc or Bcc adds no recipient; one that is not a valid address
					// throws here and is reported as SEND_FAILURE below.
					if (!string.IsNullOrEmpty(mCc))
					{
						email.CC.Add(mCc);
					}
					
					if (!string.IsNullOrEmpty(mBcc))
					{
						email.Bcc.Add(mBcc);
					}

					// A failed attachment does not stop the send; the body gets a note instead,
					// and any files attached before the failure stay on the message.
					if ((mAttachment != null) && (mAttachment != string.Empty))
					{
						if (!AddAttachment(email))
						{
							email.Body = email.Body + Environment.NewLine + "Unable to attach file.";
						}
					}

					// The first attempt does not enable SSL.
					SmtpClient smtp = new SmtpClient(mServer);
					smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
									
					if (!string.IsNullOrEmpty(mUsername) && !string.IsNullOrEmpty(mPassword))
					{
						smtp.Credentials = new NetworkCredential(mUsername, mPassword);
					}
				
					smtp.Send(email);
				}
				catch (SmtpException exTLS)
				{					
					// Only the STARTTLS status leads to a retry; any other SMTP status is reported
					// by its status code.
					if (exTLS.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
					{
						// try secure connection (TLS, STARTTLS, ...)
						try
						{
							// The retry uses a fresh client and the same message object, and it
							// copies the credential rule of the first attempt.
							SmtpClient smtp = new SmtpClient(mServer);
							smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
											
							if (!string.IsNullOrEmpty(mUsername) && !string.IsNullOrEmpty(mPassword))
							{
								smtp.Credentials = new NetworkCredential(mUsername, mPassword);
							}

							smtp.EnableSsl = true;				
							smtp.Send(email);
						}
						catch (Exception ex)
						{
							// Walks the whole inner-exception chain and prints one line per level;
							// for example, a wrapper with one inner exception prints two lines and
							// sets SEND_FAILURE.
							for (Exception exception = ex; exception != null; exception = exception.InnerException)
							{
								enResult = EmailNotifyResult.SEND_FAILURE;
								Console.Error.WriteLine("Error sending email: " + exception.Message);
							}
						}
					}
					else
					{
						enResult = EmailNotifyResult.SEND_FAILURE;
						Console.Error.WriteLine("Error sending email: " + exTLS.StatusCode.ToString());
					}
				}
				catch (Exception ex)
				{
					// Catches exceptions that are not SMTP errors, such as a badly formed Cc
					// address, and reports each level of the chain in the same way.
					for (Exception exception = ex; exception != null; exception = exception.InnerException)
					{
						enResult = EmailNotifyResult.SEND_FAILURE;
						Console.Error.WriteLine("Error sending email: " + exception.Message);
					}
				}
				finally
				{
					// Disposing the message also disposes its attachments, which releases the
					// handles on the copied temporary files.
					email.Dispose();
				}
			}
		
			return enResult;
		}
		
		/// <summary>
		/// Adds an attachment to the specified email message.
		/// </summary>
		private bool AddAttachment(MailMessage mailMsg)
		{
			Attachment mailAttach;
			bool bResult = true;

			// be sure to copy the file as the sync may delete it before it is sent!
			string tempUniqueFolder = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
			// The copies are made first, then attached, so the message reads the copies rather
			// than the source files.
			LongPathIO.CreateDirectory(tempUniqueFolder);

			try
			{
				// The pieces are not trimmed, so "a.txt, b.txt" passes " b.txt", with its leading
				// space, to GetAbsoluteFrom.
				foreach (string attachment in mAttachment.Split(new char[] { ',' }))
				{
					string af = FileUtil.GetAbsoluteFrom(attachment, Environment.CurrentDirectory, System.IO.FileAttributes.Directory);
					string tempAttachmentPath = System.IO.Path.Combine(tempUniqueFolder, System.IO.Path.GetFileName(af));
					
					LongPathIO.CopyFile(af, tempAttachmentPath);
					
					mailAttach = new Attachment(tempAttachmentPath);

					mailMsg.Attachments.Add(mailAttach);
				}
			}
			catch (Exception)
			{
				// Any exception ends the loop at that file; earlier files stay attached and later
				// ones are not tried, and returning false makes SendMail add a note to the body.
				bResult = false;
			}

			return bResult;
		}

		public enum EmailNotifyResult
		{
			SEND_SUCCESS,
			SEND_FAILURE,
			NO_SERVER_NAME,
			NO_TO_ADDR,
			NO_FROM_ADDR,
			INVALID_TO,
			INVALID_FROM,
			INVALID_PATH
		};

	}
}

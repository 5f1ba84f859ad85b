/*
 * Checks that EmailNotify, given a malformed CC address, reports SEND_FAILURE from SendMail
 * instead of throwing or reporting success.
 */
using SyveTia.Common.Net;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class EmailNotifyTests
	{
		[Fact]
		public void SendMailReportsAnInvalidCcAsAFailure()
		{
			EmailNotify notify = new EmailNotify("127.0.0.1", "to@example.com", "from@example.com");
			notify.CcAddress = "not an address";
			Assert.Equal(EmailNotify.EmailNotifyResult.SEND_FAILURE, notify.SendMail());
		}
	}
}

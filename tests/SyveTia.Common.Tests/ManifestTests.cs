/*
 * Checks that Manifest.LoadAsXml skips an element it does not know, here Folder, and goes on to
 * read the Entry after it, giving two entries.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SyveTia.Common.IO.Path;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class ManifestTests
	{
		[Fact]
		public void UnknownElementsAreSkippedWhenLoading()
		{
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file,
					"<Manifest version='1.0'><Entry><Path>a.txt</Path><Size>3</Size></Entry>" +
					"<Folder><Path>sub</Path></Folder><Entry><Path>b.txt</Path></Entry></Manifest>");
				Manifest manifest = new Manifest();

				// Loading runs on a task with a 20-second limit, so a load that never finishes
				// fails the test instead of hanging it.
				Task load = Task.Run(() => manifest.LoadAsXml(file));
				Assert.True(load.Wait(TimeSpan.FromSeconds(20)), "loading the manifest did not finish");

				Assert.Equal(2, manifest.Count);
				Assert.True(manifest.Contains("a.txt"));
				Assert.True(manifest.Contains("b.txt"));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}

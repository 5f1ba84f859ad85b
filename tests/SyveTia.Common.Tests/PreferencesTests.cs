/*
 * Exercises the LocalAppDataPathStore preferences file through a write, flush and reload cycle.
 * Each test writes values into a store under a fresh random temp folder, calls Flush, then opens a
 * new store on the same file and checks what came back. The cases cover node paths, typed values
 * such as int and Rectangle, removal and clearing, and a flush into a folder that cannot be
 * created. Every test deletes its folder in finally, so a failed assertion leaves nothing behind.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class PreferencesTests
	{
		[Fact]
		public void ValuesAndNodesSurviveAFlushAndReload()
		{
			string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string file = Path.Combine(directory, "Preferences.xml");
			try
			{
				Preferences store = new LocalAppDataPathStore(file);
				store.SetProperty("Language", "de");
				Preferences project = store.GetUserNode("ProjectPrefs").GetSubnode("p1");
				project.SetProperty("ActiveTarget", 3);
				store.SetRectangle("MainWindow", new Rectangle(10, 20, 640, 480));
				store.Flush();

				Preferences reloaded = new LocalAppDataPathStore(file);
				Assert.Equal("de", reloaded.GetProperty("Language", "en"));
				// The trailing slash here, against none when writing, checks that both spellings
				// reach the same node; the asserted Path also ends in a slash.
				Preferences reloadedProject = reloaded.GetUserNode("ProjectPrefs/").GetSubnode("p1");
				Assert.Equal("ProjectPrefs/p1/", reloadedProject.Path);
				Assert.Equal(3, reloadedProject.GetProperty("ActiveTarget", 0));
				Assert.Equal(new Rectangle(10, 20, 640, 480), reloaded.GetProperty("MainWindow", Rectangle.Empty));
				// Only the top-level keys are listed, in this order; ActiveTarget lives under the
				// subnode and does not appear.
				Assert.Equal(new[] { "Language", "MainWindow" }, reloaded.Keys.ToArray());
				Assert.Equal(7, reloaded.GetProperty("Missing", 7));
			}
			finally
			{
				if (Directory.Exists(directory))
					Directory.Delete(directory, true);
			}
		}

		[Fact]
		public void RemovedAndClearedKeysStayGoneAfterAReload()
		{
			string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string file = Path.Combine(directory, "Preferences.xml");
			try
			{
				Preferences store = new LocalAppDataPathStore(file);
				store.SetProperty("Language", "de");
				store.SetProperty("Theme", "dark");
				store.GetUserNode("View").SetProperty("ViewMode", "list");
				store.GetUserNode("Recent").SetProperty("File1", "a.wep");
				store.Flush();

				Preferences reloaded = new LocalAppDataPathStore(file);
				reloaded.GetUserNode("Recent").Clear();
				reloaded.Flush();
				// A fresh store reads the file again, so this proves the Clear reached disk
				// through Flush and was not only held in memory.
				Assert.Empty(new LocalAppDataPathStore(file).GetUserNode("Recent").Keys);
				reloaded.Remove("Language");
				reloaded.Flush();

				Preferences again = new LocalAppDataPathStore(file);
				Assert.False(again.ContainsProperty("Language"));
				Assert.Equal("dark", again.GetProperty("Theme", ""));
				Assert.Equal("list", again.GetUserNode("View").GetProperty("ViewMode", ""));
			}
			finally
			{
				if (Directory.Exists(directory))
					Directory.Delete(directory, true);
			}
		}

		[Fact]
		public void FlushGivesUpWhenTheFolderCannotBeCreatedAndSavesOnALaterFlush()
		{
			string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// A plain file named blocker sits where the store's folder has to go, so creating that
			// folder fails.
			string blocker = Path.Combine(directory, "blocker");
			try
			{
				Directory.CreateDirectory(directory);
				File.WriteAllText(blocker, "");
				string file = Path.Combine(blocker, "Preferences.xml");
				Preferences store = new LocalAppDataPathStore(file);
				store.SetProperty("Language", "de");
				// Flush runs on another task so that a flush which keeps retrying fails the test
				// after 20 seconds instead of hanging it.
				Task flush = Task.Run(() => store.Flush());
				Assert.True(flush.Wait(TimeSpan.FromSeconds(20)), "the flush did not finish");

				// Once the blocker is gone, the value set before the failed flush must still be
				// written by the next Flush.
				File.Delete(blocker);
				store.Flush();
				Assert.Equal("de", new LocalAppDataPathStore(file).GetProperty("Language", ""));
			}
			finally
			{
				if (Directory.Exists(directory))
					Directory.Delete(directory, true);
			}
		}
	}
}

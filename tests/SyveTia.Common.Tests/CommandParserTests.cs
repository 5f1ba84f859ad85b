/*
 * Checks CommandParser with one DefaultCommandListener. The cases are long and short options,
 * arguments joined to a token or taken from the next one, delimited and repeatable options, the
 * "--" end marker, the error for a missing argument, and the reset between parses. Each test
 * builds its options, hands them to Parser and parses one argument array. It then reads the
 * options' Matched, Arg and GetArgs and the parser's UnhandledArguments.
 */
using System;
using SyveTia.Common.Command;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class CommandParserTests
	{
		private static CommandParser Parser(params CommandOption[] options)
		{
			CommandParser parser = new CommandParser("test.exe", "project file");
			parser.AddCommandListener(new DefaultCommandListener("test", options));
			// Exiting on a missing argument is turned off, so Parse reports the problem by
			// throwing, which MissingArgumentIsReported catches.
			parser.SetExitOnMissingArg(false, -1);
			return parser;
		}

		[Fact]
		public void OptionsWithAndWithoutArgumentsAndFreeArguments()
		{
			CommandOption clean = new CommandOption("clean", 'c', false, "false", "Clean up before building");
			CommandOption deployFolder = new CommandOption("deployfolder", 'd', true, "directory", "Deploy folder path");
			CommandOption stagingDir = new CommandOption("stagingdir", 's', true, "directory", "Staging directory");
			CommandOption quiet = new CommandOption("quiet", 'q', false, "false", "Quiet");
			DelimitedCommandOption targets = new DelimitedCommandOption("target", 't', "target1,target2", "Targets", true, null, ",");
			CommandParser parser = Parser(clean, deployFolder, stagingDir, quiet, targets);

			// --deployfolder takes the next token and --stagingdir the text after '='. "job.waj"
			// is no option and is left over. Everything after "--" is kept unparsed, so "-q" lands
			// in UnhandledArguments instead of matching quiet.
			parser.Parse(new[] { "-c", "--deployfolder", "/tmp/out", "--stagingdir=/tmp/stage", "--target", "HTML,PDF", "job.waj", "--", "-q" });

			Assert.True(clean.Matched);
			Assert.Equal("/tmp/out", deployFolder.Arg);
			Assert.Equal("/tmp/stage", stagingDir.Arg);
			// The delimited option splits "HTML,PDF" on its "," delimiter into two values.
			Assert.Equal(new object[] { "HTML", "PDF" }, targets.GetArgs());
			Assert.False(quiet.Matched);
			Assert.Equal(new[] { "job.waj", "-q" }, parser.UnhandledArguments);
		}

		[Fact]
		public void ShortOptionsTakeTheirArgumentFromTheRestOfTheToken()
		{
			CommandOption clean = new CommandOption("clean", 'c', false, "false", "Clean");
			CommandOption deployFolder = new CommandOption("deployfolder", 'd', true, "directory", "Deploy folder path");
			CommandParser parser = Parser(clean, deployFolder);

			// In "-cd/tmp/out" the flag c takes no argument, so parsing moves on to d, which takes
			// the rest of the token as its argument. The unknown "-x" is passed through.
			parser.Parse(new[] { "-cd/tmp/out", "-x" });

			Assert.True(clean.Matched);
			Assert.Equal("/tmp/out", deployFolder.Arg);
			Assert.Equal(new[] { "-x" }, parser.UnhandledArguments);
		}

		[Fact]
		public void MissingArgumentIsReported()
		{
			CommandOption deployFolder = new CommandOption("deployfolder", 'd', true, "directory", "Deploy folder path");
			CommandParser parser = Parser(deployFolder);

			// --deployfolder is the last token, so it has no argument to take. The error names the
			// option, and the option stays unmatched.
			ArgumentException error = Assert.Throws<ArgumentException>(() => parser.Parse(new[] { "job.waj", "--deployfolder" }));
			Assert.Contains("--deployfolder", error.Message);
			Assert.False(deployFolder.Matched);
		}

		[Fact]
		public void EachParseStartsFromUnmatchedOptions()
		{
			// The command-line programs keep their options in static fields, so a parse must not
			// see the matches of an earlier one.
			CommandOption clean = new CommandOption("clean", 'c', false, "false", "Clean");
			RepeatableCommandOption define = new RepeatableCommandOption("define", 'D', "name", "Define");
			CommandParser parser = Parser(clean, define);

			// -D with a separate value and -Db with a joined one both add to the repeatable
			// option's list.
			parser.Parse(new[] { "-c", "-D", "a", "-Db" });
			Assert.Equal(new object[] { "a", "b" }, define.GetArgs());

			parser.Parse(new[] { "job.waj" });
			Assert.False(clean.Matched);
			Assert.Empty(define.GetArgs());
			Assert.Equal(new[] { "job.waj" }, parser.UnhandledArguments);
		}
	}
}

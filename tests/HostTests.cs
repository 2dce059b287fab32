/*
 * Runs the host program on Home with a piped script of commands and checks that the session prints
 * the scene and its load button without any error line.
 */
using System.IO;
using GameHost;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void APipedSessionOnHomeRunsToItsEndAndShowsTheScreen()
	{
		StringWriter session = new StringWriter();
		Program.Run("Home", new StringReader("show\nwait 1\nsend HomeManager loadGame\nwait 1\nshow\n"), session);
		string printed = session.ToString();
		Assert.Contains("[scene] Home", printed);
		Assert.Contains("btnLoad", printed);
		Assert.DoesNotContain("[error]", printed);
	}
}

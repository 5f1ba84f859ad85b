using System.Linq;
using Xunit;

namespace SyveTia.Tools.Tests
{
  public class ToolFactoryTests
  {
    // At start-up every program loads the adapters; each one is instantiated once to read its
    // name and file types.
    [Fact]
    public void FindsBothAdaptersWithTheirExtensions()
    {
      ToolFactory factory = ToolFactory.Instance;
      factory.LoadAdapters(TestApplication.Instance);

      Assert.True(factory.ContainsTool("Microsoft Word"));
      Assert.True(factory.ContainsTool("Adobe FrameMaker"));
      Assert.Contains("Microsoft Word", factory.GetToolListForExtension(".DOCX").Cast<string>());
      Assert.Contains("Adobe FrameMaker", factory.GetToolListForExtension(".mif").Cast<string>());
      // Both adapters handle .txt.
      Assert.Equal(2, factory.GetToolListForExtension(".txt").Cast<string>().Count());

      ToolAdapterInfo word = factory.GetAdapterInfo("Microsoft Word");
      Assert.Equal(1, word.PluginID);
      Assert.True(word.XRefOptions.AllowsKeyEdit);
      Assert.Equal(5, word.ExtensionAttributes.Count);

      // The dialog filter starts with all files; a filter whose extension another adapter already
      // registered is left out.
      string[] filter = factory.FilterString.Split('|');
      Assert.Equal("*.*", filter[1]);
      Assert.Equal(0, filter.Length % 2);
      Assert.Contains("*.docx", filter);
      Assert.Contains("*.fm;*.mif", filter);
      Assert.Equal(1, filter.Count(f => f == "*.txt"));
    }
  }
}

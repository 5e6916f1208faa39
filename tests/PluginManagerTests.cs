/*
 * Tests PluginManager's search for ISamplePlugin, and Plugin's creation of objects, against real
 * files on disk. xUnit builds a new instance of the test class for each test, so every test gets
 * its own temporary directory. That directory holds a copy of the test assembly and a .dll file
 * that is not an assembly, and Dispose removes it afterwards. A search looks in one of three
 * places: the locations list, the library's own directory when that list is empty, or one named
 * file.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Xunit;

namespace BelneLia.Hydraulics.PluginsSupport.Tests
{
  /// <summary>
  /// The interface the tests search for, with one implementer to find and one to leave out.
  /// </summary>
  public interface ISamplePlugin
  {
  }

  /// <summary>
  /// The only concrete implementer, so each search that succeeds below expects exactly this class
  /// name and no other.
  /// </summary>
  public class SamplePlugin : ISamplePlugin
  {
  }

  /// <summary>
  /// Implements the interface but is abstract, and the searches below report only SamplePlugin, so
  /// it is left out of their results.
  /// </summary>
  public abstract class AbstractSamplePlugin : ISamplePlugin
  {
  }

  /// <summary>
  /// Jobs 1 to 5: searching the locations, the default location and one file, and creating objects.
  /// </summary>
  public class PluginManagerTests : IDisposable
  {
    #region Variables
    /// <summary>
    /// Path of the loaded test assembly, used as the source of the copy and as the single file
    /// searched directly.
    /// </summary>
    private static readonly string _testAssembly = typeof(SamplePlugin).Assembly.Location;
    /// <summary>
    /// A temporary directory holding a copy of this test assembly beside a .dll that is not an assembly.
    /// </summary>
    private readonly string _pluginDirectory;
    #endregion

    public PluginManagerTests()
    {
      _pluginDirectory = Directory.CreateTempSubdirectory("plugins").FullName;
      File.Copy(_testAssembly, Path.Combine(_pluginDirectory, "Copy.dll"));
      // The name ends in .dll but the content is text, so a directory search has to pass over it
      // without failing or adding a result.
      File.WriteAllText(Path.Combine(_pluginDirectory, "Junk.dll"), "not an assembly");
    }

    public void Dispose()
    {
      // The delete is recursive, so it also removes the empty subdirectory that one test creates
      // inside this directory.
      Directory.Delete(_pluginDirectory, true);
    }

    /// <summary>
    /// Collects class names in list order, so one Assert.Equal against an array checks both the
    /// count and the content.
    /// </summary>
    private static string[] ClassNames(IPlugins plugins)
    {
      string[] names = new string[plugins.PlugInCount];
      for (int i = 0; i < names.Length; i++)
      {
        names[i] = plugins.Item(i).ClassName;
      }
      return names;
    }

    [Fact]
    public void QueryInterface_FindsConcreteImplementersInTheLocations()
    {
      IPluginManager pluginManager = new PluginManager();
      pluginManager.AddLocation(_pluginDirectory);

      IPlugins plugins = pluginManager.QueryInterface("ISamplePlugin");

      Assert.Equal(new[] { typeof(SamplePlugin).FullName }, ClassNames(plugins));
      // QueriedInterface holds the name exactly as passed to QueryInterface, not the interface's
      // namespace-qualified name.
      Assert.Equal("ISamplePlugin", plugins.Item(0).QueriedInterface);
    }

    [Fact]
    public void QueryInterface_SkipsMissingDirectoriesAndFilesThatAreNotAssemblies()
    {
      IPluginManager pluginManager = new PluginManager();
      pluginManager.AddLocation(Path.Combine(_pluginDirectory, "missing"));

      Assert.Equal(0, pluginManager.QueryInterface("ISamplePlugin").PlugInCount);
      // The single-file form returns an empty list, rather than throwing, for a file that is not
      // an assembly.
      Assert.Equal(0, pluginManager.QueryInterface(Path.Combine(_pluginDirectory, "Junk.dll"), "ISamplePlugin").PlugInCount);
    }

    [Fact]
    public void QueryInterface_WithNoLocation_SearchesTheLibraryDirectoryUntilCleared()
    {
      IPluginManager pluginManager = new PluginManager();
      string libraryDirectory = Path.GetDirectoryName(typeof(PluginManager).Assembly.Location);

      // No location was added, so the search falls back to the library's directory; the assertion
      // below needs the test assembly to sit there too.
      IPlugins plugins = pluginManager.QueryInterface("ISamplePlugin");

      Assert.Equal(new[] { typeof(SamplePlugin).FullName }, ClassNames(plugins));
      // The fallback directory stays in the list after the search, and ClearLocations below is
      // what empties it.
      Assert.Single(pluginManager.Locations, libraryDirectory);
      pluginManager.ClearLocations();
      Assert.Empty(pluginManager.Locations);
    }

    [Fact]
    public void QueryInterface_OfOneFile_IgnoresLocations()
    {
      IPluginManager pluginManager = new PluginManager();
      pluginManager.AddLocation(Path.Combine(_pluginDirectory, "missing"));

      // The only location added does not exist, yet this finds the class, so a single-file search
      // does not use the locations list.
      IPlugins plugins = pluginManager.QueryInterface(_testAssembly, "ISamplePlugin");

      Assert.Equal(new[] { typeof(SamplePlugin).FullName }, ClassNames(plugins));
      Assert.Equal(_testAssembly, plugins.Item(0).AssemblyName);
    }

    [Fact]
    public void Locations_EachChangeDecidesTheNextSearch()
    {
      IPluginManager pluginManager = new PluginManager();
      string emptyDirectory = Directory.CreateDirectory(Path.Combine(_pluginDirectory, "empty")).FullName;

      pluginManager.AddLocation(_pluginDirectory);
      Assert.Equal(1, pluginManager.QueryInterface("ISamplePlugin").PlugInCount);

      pluginManager.ClearLocations();
      pluginManager.AddLocation(emptyDirectory);
      Assert.Equal(0, pluginManager.QueryInterface("ISamplePlugin").PlugInCount);

      // Assigning a new collection changes where the next search looks, just as ClearLocations
      // with AddLocation did above.
      pluginManager.Locations = new StringCollection { _pluginDirectory };
      Assert.Equal(1, pluginManager.QueryInterface("ISamplePlugin").PlugInCount);
    }

    [Fact]
    public void Object_CreatesANewInstanceOnEachRead()
    {
      IPlugin plugin = new PluginManager().QueryInterface(_testAssembly, "ISamplePlugin").Item(0);

      Object first = plugin.Object;

      Assert.IsType<SamplePlugin>(first);
      // A second read gives a different instance, so Object is not cached.
      Assert.NotSame(first, plugin.Object);
    }

    [Fact]
    public void Object_MatchesTheClassNameIgnoringCase_AndIsNullForAnUnknownClass()
    {
      string className = typeof(SamplePlugin).FullName;

      // A Plugin is built here without any search, and the upper-cased class name still resolves,
      // so matching ignores case.
      Assert.IsType<SamplePlugin>(new Plugin(_testAssembly, className.ToUpperInvariant(), "ISamplePlugin").Object);
      Assert.Null(new Plugin(_testAssembly, className + "Missing", "ISamplePlugin").Object);
    }
  }
}

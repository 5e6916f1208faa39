/*
 * Tests the Plugins list on its own, with Plugin objects built by hand and one IPlugin that is not
 * a Plugin. It covers adding, reading by index, enumerating, removing and merging with the +
 * operator. It also checks what happens at indexes outside the list.
 */
using System;
using Xunit;

namespace BelneLia.Hydraulics.PluginsSupport.Tests
{
  /// <summary>
  /// Job 6: building, reading and merging plug-in lists.
  /// </summary>
  public class PluginsTests
  {
    /// <summary>
    /// An IPlugin that is not a Plugin, as a caller may add one.
    /// </summary>
    private class OtherPlugin : IPlugin
    {
      /// <summary>
      /// Each member is a fixed value, so the only thing checked is that Item returns this same
      /// instance.
      /// </summary>
      public string AssemblyName => null;
      public string ClassName => "Other";
      public string VendorName => null;
      public string QueriedInterface => null;
      public Object Object => null;
      public bool IsRemotable => false;
    }

    private static Plugins NewList(params IPlugin[] plugins)
    {
      // An empty search result is the way a caller gets an empty list.
      Plugins list = new Plugins(new String[0], "ISamplePlugin");
      foreach (IPlugin plugin in plugins)
      {
        list.Add(plugin);
      }
      return list;
    }

    [Fact]
    public void Plugins_AddReadRemoveEnumerateAndMerge()
    {
      Plugin first = new Plugin("a.dll", "A", "ISamplePlugin", "Vendor");
      Plugin second = new Plugin("b.dll", "B", "ISamplePlugin");
      Plugins list = NewList(first, second);

      Assert.Equal(2, list.PlugInCount);
      Assert.Same(second, list.Item(1));
      Assert.Equal("Vendor", list.Item(0).VendorName);

      string names = "";
      foreach (Plugin plugin in list)
      {
        names += plugin.ClassName;
      }
      Assert.Equal("AB", names);

      // Removing index 0 shifts the later items down by one.
      list.Remove(0);
      Assert.Same(second, list.Item(0));

      Plugins merged = list + NewList(first);
      // The + operator appends the right list's items into the left list and returns that left
      // list itself, not a new one.
      Assert.Same(list, merged);
      Assert.Equal(2, merged.PlugInCount);
      Assert.Same(first, merged.Item(1));
    }

    [Fact]
    public void Plugins_AddedToItself_EndsWithTwiceItsCount()
    {
      Plugins list = NewList(new Plugin("a.dll", "A", "ISamplePlugin"), new Plugin("b.dll", "B", "ISamplePlugin"));

      Plugins merged = list + list;

      Assert.Equal(4, merged.PlugInCount);
      // The appended entries are the same objects as the first two, not copies.
      Assert.Same(merged.Item(0), merged.Item(2));
    }

    [Fact]
    public void Plugins_Item_ReturnsAnIPluginThatIsNotAPlugin()
    {
      IPlugin other = new OtherPlugin();

      Assert.Same(other, NewList(other).Item(0));
    }

    [Fact]
    public void Plugins_OutOfRange_ItemGivesNullAndRemoveThrows()
    {
      Plugins list = NewList(new Plugin("a.dll", "A", "ISamplePlugin"));

      // Item gives null on either side of the range.
      Assert.Null(list.Item(1));
      Assert.Null(list.Item(-1));
      // Remove throws instead, and the count check below shows the failed calls leave the list
      // unchanged.
      Assert.Throws<IndexOutOfRangeException>(() => list.Remove(1));
      Assert.Throws<IndexOutOfRangeException>(() => list.Remove(-1));
      Assert.Equal(1, list.PlugInCount);
    }
  }
}

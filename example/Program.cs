using System;
using System.IO;

namespace BelneLia.Hydraulics.PluginsSupport.Example
{
  /// <summary>
  /// A caller of the library: lists the plug-ins that implement an interface.
  /// Usage: Example INTERFACE [PATH ...]
  /// </summary>
  class Program
  {
    static int Main(string[] args)
    {
      if (args.Length == 0)
      {
        Console.Error.WriteLine("usage: dotnet run --project example -- INTERFACE [PATH ...]");
        Console.Error.WriteLine("  One PATH that is a file: search that assembly file only.");
        Console.Error.WriteLine("  Otherwise: search the directories given, or with none the library's own directory.");
        return 2;
      }

      IPluginManager pluginManager = new PluginManager();
      IPlugins       plugins = null;

      if (args.Length == 2 && File.Exists(args[1]))
      {
        plugins = pluginManager.QueryInterface(args[1], args[0]);
      }
      else
      {
        for (int i = 1; i < args.Length; i++)
        {
          pluginManager.AddLocation(args[i]);
        }
        plugins = pluginManager.QueryInterface(args[0]);
      }

      for (int i = 0; i < plugins.PlugInCount; i++)
      {
        IPlugin plugin = (IPlugin)plugins.Item(i);
        DumpPlugin(plugin);
      }
      Console.WriteLine("{0} plug-in(s) found", plugins.PlugInCount);
      return 0;
    }

    /// <summary>
    /// Prints one line for a plug-in: where it is, what it is, and what reading its Object creates.
    /// </summary>
    /// <param name="plugin">The plug-in to print.</param>
    static void DumpPlugin(IPlugin plugin)
    {
      string created;
      try
      {
        Object theObject = plugin.Object;
        created = (theObject == null) ? "null" : theObject.GetType().FullName;
      }
      catch (Exception ex)
      {
        created = ex.Message;
      }
      Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", plugin.AssemblyName, plugin.ClassName,
        plugin.QueriedInterface, plugin.VendorName ?? "(no vendor)", created);
    }
  }
}

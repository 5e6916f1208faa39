using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System;

namespace BelneLia.Hydraulics.PluginsSupport
{
	/// <summary>
  /// Provides the interfaces required to find out for a plugin file
  /// the list of interfaces supported. For example, if the plugin file name
  /// is acme.dll then a call to QueryInterface using acme.dll
  /// as AssemblyName and a valid interface name as InterfaceName will
  /// return the list of plugins in the file that implement the requested interface.
  /// </summary>
  /// <seealso cref="PluginManager"/>
  /// <example>
  /// The following code example shows how to query for plugins that implement
  /// a given interface.
  /// <code>
  /// 
  /// IPluginManager pluginManager = new PluginManager();
  /// IPlugins         plugins = null;
  /// 
  /// 
  /// plugins = (IPlugins)pluginManager.QueryInterface("IUnitOperation");
  /// 
  /// for (int i = 0; i &lt; plugins.PlugInCount; i++)
  /// {
  ///     IPlugin plugin = (IPlugin)plugins.Item(i);
  ///     DumpPlugin(plugin);
  /// }
  /// </code>
  /// </example>
  [GuidAttribute("87666C6F-BDF4-425C-9B08-89E6F52BA391")]
  public interface IPluginManager
	{
    /// <summary>
    /// Search for an interface in any plug-ins in directories specified in the Locations collection.
    /// </summary>
    /// <param name="InterfaceName">The name of the interfaces.</param>
    /// <returns>A <b>Plugins</b> collection of objects containing the requested interface.</returns>
    IPlugins QueryInterface(String InterfaceName);

    /// <summary>
    /// Check for a specific plug-in file (.dll) for the requested interface.
    /// </summary>
    /// <param name="AssemblyName">Path of the plug-in file (DLL).</param>
    /// <param name="InterfaceName">The name of the requested interface.</param>
    /// <returns>A <b>Plugins</b> collection containing the AssemblyName, ClassName and QueriedInterface of each plugin found.</returns>
    IPlugins QueryInterface(String AssemblyName, String InterfaceName);

    /// <summary>
    /// The list of locations where the plugin files will be searched.
    /// This is a property where additional paths may be set. A <see cref="StringCollection"/>
    /// is used to store the list of paths by the <b>PluginManager</b> object. The collection
    /// may be set from a <b>PluginManager</b> object. Each path added to the list is searched
    /// for plug-ins and interfaces.
    /// </summary>
    StringCollection Locations
    {
      // The setter can replace the whole collection, including with null; PluginManager passes the
      // same instance out through the getter.
      get; set;
    }

    /// <summary>
    /// Add a new location to the collection of locations.
    /// </summary>
    /// <param name="location">The name of the new location.</param>
    void AddLocation(String location);

    /// <summary>
    /// Remove all the locations added previously.
    /// </summary>
    void ClearLocations();

  }
}

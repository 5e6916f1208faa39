using System.Runtime.InteropServices;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;

namespace BelneLia.Hydraulics.PluginsSupport
{
  /// <summary>
  /// The PluginManager object provides the methods to find plugin files and search for specific interfaces within
  /// the plugin file. The PluginManager object may find plugin files that conform to the naming convention *.dll.  The
  /// PluginManager object will look for plugin files in directories that are specified in the Locations property.
  ///
  /// By default, the PluginManager object searches for plugin files in the directory where this assembly
  /// is located.
  /// 
  /// The <b>PluginManager</b> object provides a method to determine
  /// whether a specific interface is available on a plugin file.
  /// </summary>
  /// <example>
  /// The following code example returns all objects that implement IUnitOperation from any plugin that is located within directories
  /// specified within the Locations property inside the PluginManager object.  By default, the PluginManager object searches
  /// for plugin files in the directory where this assembly is located.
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
  /// <seealso cref="IPluginManager"/>
  [GuidAttribute("710C7AF0-D9BB-4549-B45E-214B066C9944")]
  public class PluginManager : IPluginManager
  {
    #region Variables
    /// <summary>
    /// Shared by reference with any caller of Locations, so edits made through the property affect
    /// later searches; the setter can also replace it with null.
    /// </summary>
    private StringCollection _locations;
    #endregion

    /// <summary>
    /// The Plugin manager's constructor. The Locations collection starts empty; if it is still empty
    /// when QueryInterface is called, the directory where this assembly is located is added to it.
    /// If another directory is needed to be added then just do
    /// <example>
    /// IPluginManager pm = new PluginManager();
    /// pm.Locations.Add("Another location");
    /// </example>
    /// <see cref="PluginManager.Locations"/>
    /// </summary>
    public PluginManager()
    {
      _locations = new StringCollection();
    }

    #region Interface Members
    /// <summary>
    /// Search for an interface in any plug-ins in directories specified in the Locations collection.
    /// If the Locations collection is empty, the directory where this assembly is located is added to it. <br></br>
    /// The following process occurs:
    /// <list type="order">
    /// <item>The method searches for any plug-in file that conforms to the *.dll naming convention. </item>
    /// <item>The plug-ins having a valid format are loaded and their types are tested for the interface. </item>
    /// <item>All the plug-ins found in the Locations directories that expose the interface are placed in the
    /// return collection. </item>
    /// </list>
    /// </summary>
    /// <param name="InterfaceName">The name of the interfaces.</param>
    /// <returns>A collection of plug-ins that expose the interface.</returns>
    /// <example>
    /// <code>
    /// IPluginManager manager = new PluginManager();
    /// IPlugins       list;
    /// 
    /// list = manager.QueryInterface("IUnitOperation");
    /// 
    /// for(int i = 0; i &lt; list.PlugInCount; i++)
    /// {
    ///     DumpPlugin(list.Item(i));
    /// }
    /// 
    /// </code>
    /// </example>
    public IPlugins QueryInterface(String InterfaceName)
    {
      StringCollection fileNames = new StringCollection();

      // Without any location, start with the directory containing this assembly
      if (_locations.Count == 0)
      {
        // Get the directory from the current location where the assembly is loaded from
        Assembly curAssembly = System.Reflection.Assembly.GetAssembly(this.GetType());
        // Added permanently: once added, this directory stays in Locations for every later call
        // until ClearLocations is called.
        _locations.Add(Path.GetDirectoryName(curAssembly.Location));
      }

      // local copy
      String[] directories = new System.String[_locations.Count];
      // Works on a snapshot so the directory list used in the loop is fixed once the search
      // begins.
      _locations.CopyTo(directories, 0);

      // Bounded by the live count rather than the snapshot length; both stay equal only while
      // nothing changes Locations during the scan.
      for(int i = 0; i < _locations.Count; i++)
      {
        // Missing or mistyped directories are skipped silently instead of raising an error.
        if (Directory.Exists(directories[i]))
        {
          // Search is top-level only, with no subdirectories. A path listed twice in Locations
          // yields the same files twice, so the result holds duplicate plugins.
          fileNames.AddRange(Directory.GetFiles(directories[i],@"*.dll"));
        }
      }

      // With no matching files this becomes an empty array, which produces an empty Plugins list.
      String[] assemblyNames = new System.String[fileNames.Count];
      fileNames.CopyTo(assemblyNames, 0);

      return new Plugins(assemblyNames, InterfaceName);
    }

    /// <summary>
    /// Query for the interface in the specified assembly.
    /// </summary>
    /// <param name="AssemblyName">Assembly name.</param>
    /// <param name="InterfaceName">Interface name.</param>
    /// <returns>A <b>Plugins</b> collection of the types in the assembly that implement the interface.</returns>
    public IPlugins QueryInterface(String AssemblyName, String InterfaceName)
    {
      // Uses no Locations at all and does not fall back to this assembly's directory.
      return new Plugins(AssemblyName, InterfaceName);
    }
    #endregion

    #region Properties

    /// <summary>
    /// The list of locations where the plugin files will be searched.
    /// This is a property where additional paths may be set. A <see cref="StringCollection"/>
    /// is used to store the list of paths by the <b>PluginManager</b> object. The collection
    /// may be set from a <b>PluginManager</b> object. Each path added to the list is searched
    /// for plug-ins and interfaces.
    /// </summary>
    public StringCollection Locations
    {
      get
      {
        return _locations;
      }
      set
      {
        _locations = value;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Add a new location to the collection of locations.
    /// </summary>
    /// <param name="location">The name of the new location.</param>
    public void AddLocation(String location)
    {
      // Duplicate entries are accepted and each one is scanned again.
      _locations.Add(location);
    }
    /// <summary>
    /// Remove all the locations added previously.
    /// </summary>
    public void ClearLocations()
    {
      // After clearing, the next QueryInterface(string) adds this assembly's directory again.
      _locations.Clear();
    }
    #endregion

  }
}

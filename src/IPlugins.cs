using System.Runtime.InteropServices;

namespace BelneLia.Hydraulics.PluginsSupport
{
	/// <summary>
  /// Definition of the Plugins list returned by a <see cref="IPluginManager.QueryInterface(string)"/>
  /// </summary>
  /// <seealso cref="Plugins"/>
  [GuidAttribute("D77D89A3-8A07-4FCC-9A8F-48625C3451E6")]
  public interface IPlugins
	{
    /// <summary>
    /// Add a plugin object to the list of plugins.
    /// </summary>
    /// <param name="thePlugin">Plugin to be added</param>
    void Add(IPlugin thePlugin);

    /// <summary>
    /// Remove a plugin from the list at a given index.
    /// </summary>
    /// <param name="index">Plugin's index</param>
    void Remove(int index);

    /// <summary>
    /// Return the plugin object at a given index in the list.
    /// </summary>
    /// <param name="index">Requested plugin's index</param>
    /// <returns>An object that supports the <see cref="IPlugin"/> interface.</returns>
    IPlugin Item(int index);

    /// <summary>
    /// Returns the number of plugins in the list of Plugins.
    /// </summary>
    int PlugInCount
    {
      // For Plugins this is the same as CollectionBase.Count.
      get;
    }

  }
}

using System.Runtime.InteropServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BelneLia.Hydraulics.PluginsSupport
{
  /// <summary>
  /// The list of all the Plugins in the specified assembly files that expose
  /// the queried interface. If a Plugin file is a .NET assembly that exports a
  /// non-abstract type which implements the specified Interface, then
  /// a <see cref="Plugin"/> object is created as a member of the list.
  /// </summary>
  [GuidAttribute("8D7507E1-C3C9-49B0-841D-9A2FC8533E0E")]
  public class Plugins : CollectionBase, IPlugins, System.Collections.IEnumerable
  {
    /// <summary>
    /// Create a new Plugins list with/without plugins that expose an interface
    /// </summary>
    /// <param name="AssemblyNames">Name of the Assemblies</param>
    /// <param name="QueriedInterface">Name of the Interface</param>
    public Plugins(String[] AssemblyNames,String QueriedInterface)
    {
      foreach(String assembly in AssemblyNames)
      {
        // Files are scanned in array order, so plugins appear grouped by file in that same order.
        ExtractPlugins(assembly, QueriedInterface);
      }
    }

    /// <summary>
    /// Create a new Plugins list with the plugins of one assembly exposing the specified interface.
    /// </summary>
    /// <param name="AssemblyName">The name of the assembly</param>
    /// <param name="QueriedInterface">The name of the interface</param>
    public Plugins(String AssemblyName,String QueriedInterface)
    {
     ExtractPlugins(AssemblyName, QueriedInterface);
    }

    #region IEnumerable Members

    /// <summary>
    /// The defined Enumerator for <b>Plugins</b> objects.
    /// </summary>
    /// <returns>An object reference for <b>PluginEnumerator</b>.</returns>
    public PluginEnumerator GetEnumerator()
    {
      return new PluginEnumerator(this);
    }
    #endregion

    #region IEnumarable members
    /// <summary>
    /// Defines a type-safe enumerator for the Plugins object.
    /// </summary>
    [GuidAttribute("CCECACEA-AEE1-411F-884B-1121EAC023D0")]
    public class PluginEnumerator : System.Collections.IEnumerator
    {
      #region Variables
      private int    _position;
      private Plugins _pluginCollection;
      #endregion 
      #region Constructor
      /// <summary>
      /// The constructor for the <b>PluginEnumerator</b> object.
      /// </summary>
      /// <param name="PluginCollection">The <b>Plugins</b> collection to enumerate.</param>
      public PluginEnumerator(Plugins PluginCollection)
      {
        _pluginCollection = PluginCollection;
        // Starts before the first element; Current is only valid after MoveNext has returned true.
        _position = -1;
      }
      #endregion
      #region Interface IEnumerator Members
      /// <summary>
      /// Advances to the next plugin in the collection.
      /// </summary>
      /// <returns>TRUE if there is a next plugin, FALSE at the end of the collection.</returns>
      public bool MoveNext()
      {
        // Reads the live count, so adding plugins during enumeration extends the walk instead of
        // failing.
        if(_position < _pluginCollection.Count - 1)
        {
          _position ++;    
          return true;
        }
        return false;
      }
      /// <summary>
      /// Sets the enumerator before the first plugin in the collection.
      /// </summary>
      public void Reset()
      {
        _position = -1;
      }
      /// <summary>
      /// The plugin at the current position.
      /// </summary>
      public Plugin Current
      {
        get
        {       
          // Before MoveNext or after the end this returns null, because Item returns null rather
          // than throwing for a bad index.
          return (Plugin)_pluginCollection.Item(_position);
        }
      }
      object System.Collections.IEnumerator.Current
      {
        get
        {       
          return _pluginCollection.Item(_position);
        }
      }
      #endregion
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return new PluginEnumerator(this);
    }
    #endregion
    #region Interface IPlugins Members

    /// <summary>
    /// Inserts a new Plugin object into the collection.
    /// </summary>
    /// <param name="ThePlugin">Reference to the plugin object to be inserted in the <b>Plugins</b> collection.</param>
    /// <seealso cref="Plugin"/>
    public void Add(IPlugin ThePlugin)
    {
      List.Add(ThePlugin);
    }

    /// <summary>
    /// Remove a Plugin object from the collection.
    /// </summary>
    /// <param name="Index">The index of the Plugin object that will be removed.</param>
    /// <seealso cref="Plugin"/>
    public void Remove(int Index)
    {
      // Check to see if there is a 'thePlugin' object with 'Index'
      // in the collection.
      if ((Index > (List.Count - 1)) || (Index < 0))
      {
        // Out-of-range indexes throw, whereas Item returns null for the same indexes.
        throw(new System.IndexOutOfRangeException());
      }
      List.RemoveAt(Index);
    }

    /// <summary>
    /// Add one set of plug-ins to another and return the result.
    /// </summary>
    /// <param name="LHS">Left hand side Plugins object.</param>
    /// <param name="RHS">Right hand side Plugins object.</param>
    /// <returns>The LHS object with RHS appended to it.</returns>
    public static Plugins operator+(Plugins LHS, Plugins RHS)
    {
      // Refers to LHS itself rather than a copy, so LHS is modified and returned; a null RHS
      // throws.
      Plugins returnPlugins = LHS;

      // Read once, so a list added to itself ends with twice its count.
      int count = RHS.Count;

      for(int i = 0; i < count; i++)
      {
        returnPlugins.Add(RHS.Item(i));
      }

      return returnPlugins;
    }

    /// <summary>
    /// Return the current Plugin based on the index requested.
    /// </summary>
    /// <param name="Index">Index of the current <b>Plugin</b>.</param>
    /// <returns>The <b>IPlugin</b> object reference added at Index, or null if Index is out of range.</returns>
    public IPlugin Item(int Index)
    {
      IPlugin thePlugin = null;

      if((Index > (List.Count - 1)) || (Index < 0))
      {
        return null;
      }
      else
      {
        thePlugin = (IPlugin)List[Index];
      }
      return thePlugin;
    }

    /// <summary>
    /// Number of plugin objects exposed by the PluginManager object.
    /// </summary>
    public int PlugInCount
    {
      get
      {
        return (this.List.Count);
      }
    }
    #endregion Interface IPlugins Members

    #region Helper methods and variables 
    /// <summary>
    /// Static, so files rejected once are skipped by every later search in the process, even if the
    /// file is replaced with a valid assembly.
    /// </summary>
    static List<String> _notAssembly = new List<string>();

    private void ExtractPlugins(String AssemblyName,String QueriedInterface)
    {
      // Lookup is an exact, case-sensitive string match, so the same file reached by a different
      // path form is tried again.
      if(_notAssembly.Contains(AssemblyName))
      {
        return;
      }

      try
      {
        Plugin thePlugin;

        Assembly theAssembly;
        try
        {
          theAssembly = Assembly.LoadFrom(AssemblyName);

        }
        catch(BadImageFormatException)
        {
          // Only a bad image format is remembered; other load failures are retried on each search.
          _notAssembly.Add(AssemblyName);
          return;
        }

        // Find out the interfaces that the file exports
        foreach(Type type in theAssembly.GetTypes())
        {
          // Find out if the implemented interface is in the type
          if((null != type.GetInterface(QueriedInterface)) && !type.IsAbstract)
          {
            // Uses the loaded assembly's own Location, which can differ from the requested path if
            // the loader resolved an already loaded copy.
            thePlugin = new Plugin(theAssembly.Location,
              type.FullName,QueriedInterface);
            List.Add(thePlugin);
          }
        }
      }catch(Exception)
      {
        // Any other failure, such as a type load error from GetTypes, is swallowed; whatever
        // plugins from this file had already been added remain in the list.
      }
    }
    #endregion

  }

}

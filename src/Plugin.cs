using System.Runtime.InteropServices;
using System;
using System.Reflection;

namespace BelneLia.Hydraulics.PluginsSupport
{
  /// <summary>
  /// The representation of a plug in inside <see cref="Plugins"/>
  /// </summary>
  [GuidAttribute("934DAE07-9256-487F-B8F9-9C89A389FE9C")]
  public class Plugin : IPlugin
  {
    #region Variables
    /// <summary>
    /// Holds whatever path was passed in; Object loads from it directly, so a relative path
    /// resolves against the current directory at the moment Object is read.
    /// </summary>
    private string _assemblyName;
    private string _className;
    private string _vendorName;
    /// <summary>
    /// Never assigned by any constructor here, so IsRemotable always reports false.
    /// </summary>
    private bool   _isRemotable;
    private string _queriedInterface; 
    #endregion
    #region Constructor
    /// <summary>
    /// The Plugin object may be created by adding the name
    /// of the assembly from which the plugin will be acquired
    /// the name of the class, the queried interface name and the vendor's name.
    /// </summary>
    /// <param name="AssemblyName">Assembly object name.</param>
    /// <param name="ClassName">The name of the desired class object name.</param>
    /// <param name="QueriedInterface">The name of the interface.</param>
    /// <param name="VendorName">The name of the vendor providing the object. </param>
    /// <seealso cref="IPlugin"/>
    public Plugin(string AssemblyName,
                  string ClassName,
                  string QueriedInterface,
                  string VendorName)
    {
      _assemblyName = AssemblyName;
      _className = ClassName;
      // VendorName is only set by this constructor; the other two leave it null.
      _vendorName = VendorName;
      _queriedInterface = QueriedInterface;
    }

    /// <summary>
    /// The Plugin object may be created by adding the name
    /// of the assembly from which the plugin will be acquired,
    /// the name of the class, and the queried interface name.
    /// </summary>
    /// <param name="AssemblyName">Assembly object name.</param>
    /// <param name="ClassName">The name of the desired class object name.</param>
    /// <param name="QueriedInterface">The name of the interface.</param>
    /// <seealso cref="IPlugin"/>
    public Plugin(string AssemblyName,
      string ClassName,
      string QueriedInterface)
    {
      // Plugins uses this overload, so every plugin it finds has a null VendorName.
      _assemblyName = AssemblyName;
      _className = ClassName;
      _queriedInterface = QueriedInterface;
    }
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Plugin()
    {
    }
    #endregion
    #region Interface IPlugin Members
    /// <summary>
    /// Assembly.
    /// ReadOnly: The name of the assembly.
    /// </summary>
    public string AssemblyName
    {
      get
      {
        return _assemblyName;
      }
    }

    /// <summary>
    /// Class Name of the assembly.
    /// ReadOnly: The class object name.
    /// </summary>
    public string ClassName
    {
      get
      {
        return (_className);
      }
    }

    /// <summary>
    /// Vendor.
    /// Returns the name of the vendor providing the object.
    /// ReadOnly: The name of the vendor providing the object.
    /// </summary>
    public string VendorName
    {
      get
      {
        return (_vendorName);
      }
    }

    /// <summary>
    /// An instance of the <b>Plugin</b> object.
    /// Gets an object reference of the Plugin object created.
    /// ReadOnly: The object reference of the plugin.
    /// </summary>
    public Object Object
    {
      get
      {
        // Each read loads the assembly by path and creates a new instance; two reads give two
        // different objects. The class name is matched ignoring case, and the call returns null if
        // no type of that name exists.
        return Assembly.LoadFrom(_assemblyName).CreateInstance(_className, true);
      }
    }

    /// <summary>
    /// The name of the interface after querying it to the plugin file.
    /// ReadOnly: The name of the interface.
    /// </summary>
    public string QueriedInterface
    {
      get
      {
        return _queriedInterface;
      }
    }

    /// <summary>
    /// Indicates whether the object returned by the QueryInterface method
    /// can be accessed directly or if the object has binary value types.
    /// ReadOnly: TRUE if the object has native types in the interface (specific methods or properties) defined and
    /// FALSE if it has binary value types.
    /// </summary>
    public bool IsRemotable
    {
      get
      {
        // Always false, because no code path writes the backing field.
        return _isRemotable;
      }
    }
    #endregion Interface IPlugin Members
  }
}

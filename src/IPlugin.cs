using System.Runtime.InteropServices;
using System;

namespace BelneLia.Hydraulics.PluginsSupport
{
  /// <summary>
  /// Definition of the plugin's Interface.
  /// </summary>
  /// <seealso cref="Plugin"/>
  [GuidAttribute("420A59EB-4A6B-4E64-BCBF-A10FADF44E65")]
  public interface IPlugin
  {
    /// <summary>
    /// Returns the name of the assembly where the returned class
    /// can be acquired.
    /// </summary>
    string AssemblyName
    {
      // Plugin stores a file path here and later loads from it.
      get;
    }

    /// <summary>
    /// Returns the name of the class to be acquired searching the return assembly.
    /// </summary>
    string ClassName
    {
      get;     
    }
    /// <summary>
    /// Returns the name of the vendor providing the object.
    /// </summary>
    string VendorName
    {
      get;  
    }

    /// <summary>
    /// The name of the interface after querying it to the plugin file.
    /// </summary>
    string QueriedInterface
    {
      get;
    }

    /// <summary>
    /// Return an object reference of the plugin.
    /// </summary>
    Object Object
    {
      // In Plugin, each read creates a new instance.
      get;
    }

    /// <summary>
    /// Returns TRUE if the object returned by the QueryInterface method
    /// can be accessed directly or if the object has binary value types.
    /// </summary>
    bool IsRemotable
    {
      // Plugin never sets this, so it always returns false.
      get;
    } 

  }
}

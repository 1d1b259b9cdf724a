/*
 * A data contract that carries a failure's full exception type name and its message across the
 * service boundary. A null exception is rejected.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Fault a volume service call returns when it fails: the failure's type and message.
  /// </summary>
  [DataContract(Name = "VolumeServiceFault",
                Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
  public class VolumeServiceFault : IExtensibleDataObject
  {
    ExtensionDataObject _extensionDataObject;

    public VolumeServiceFault(Exception exception)
    {
      if (exception == null)
      {
        throw new ArgumentNullException("exception");
      }
      ExceptionType = exception.GetType().FullName;
      Message = exception.Message;
    }

    [DataMember]
    public string ExceptionType { get; private set; }

    [DataMember]
    public string Message { get; private set; }

    /// <summary>
    /// Holds elements the serializer does not recognise, so they are kept when the fault is read
    /// and written again.
    /// </summary>
    public ExtensionDataObject ExtensionData
    {
      get
      {
        return _extensionDataObject;
      }
      set
      {
        _extensionDataObject = value;
      }
    }
  }
}

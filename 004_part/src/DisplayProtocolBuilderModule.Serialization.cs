using System.IO;
using System.Runtime.Serialization;
using Valvaren.Hrs.PresentationModel;

/// <summary>
/// Runs SaveDisplayProtocol's serialization on the UI thread: the parameters are the serializer, the stream and the
/// display protocol.
/// </summary>
internal delegate bool Serialize(object[] @params);

/// <summary>
/// Runs LoadDisplayProtocol's deserialization on the UI thread: the parameters are the serializer and the stream.
/// </summary>
internal delegate DisplayProtocol Deserialize(object[] @params);

internal static unsafe partial class DisplayProtocolBuilderModule
{
    /// <summary>
    /// Writes the display protocol into the stream. A failure throws to the caller, which logs it.
    /// </summary>
    internal static bool bub(object[] @params)
    {
        DataContractSerializer serializer = (DataContractSerializer) @params[0];
        serializer.WriteObject((Stream) @params[1], (DisplayProtocol) @params[2]);
        return true;
    }

    /// <summary>
    /// Reads a display protocol back from the stream.
    /// </summary>
    internal static DisplayProtocol bue(object[] @params)
    {
        DataContractSerializer serializer = (DataContractSerializer) @params[0];
        return (DisplayProtocol) serializer.ReadObject((Stream) @params[1]);
    }
}

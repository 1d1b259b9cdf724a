using System;

// The delegates the managed Module1 helpers (Module1.Managed.cs) hand to the dispatcher, one per helper they run on the UI thread.
internal unsafe partial class Module1
{
    internal delegate Guid ConvertToEmpty2DSequencesDelegate(Guid viewGuid);

    internal delegate void RemoveManagedViewDelegate(Guid viewGuid);

    internal delegate void AddStageToDisplayProtocolDelegate(object[] args);

    internal delegate void UnregisterViewContextsDelegate(object[] args);
}

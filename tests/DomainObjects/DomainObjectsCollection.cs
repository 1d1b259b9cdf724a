using Xunit;

namespace Tests.DomainObjects
{
    /// <summary>
    /// The DO server stand-in hands out COM-callable wrappers and the tests pump their thread's
    /// dispatcher: they run on their own, with no other test making wrappers or posting meanwhile.
    /// </summary>
    [CollectionDefinition("DomainObjects", DisableParallelization = true)]
    public class DomainObjectsCollection
    {
    }
}

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// The data contract namespace of the annotations.
    /// </summary>
    public static class Namespaces
    {
        public const string General = MetaData.HrsNamespace;
    }
}

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// The data contract namespace of the domain objects.
    /// </summary>
    public static class DomainNamespace
    {
        public const string Namespace = MetaData.HrsNamespace;
    }

    public static class Constants
    {
        public const string Namespace = MetaData.HrsNamespace;
    }
}

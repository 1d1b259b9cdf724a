namespace Valvaren.Hrs
{
    /// <summary>
    /// The data contract namespaces the project's serialized types share.
    /// </summary>
    public static class MetaData
    {
        public const string HrsNamespace = "http://schemas.example/Valvaren.Hrs/2009/08";
    }

    public static class AttributeValues
    {
        public const string DataContractNamespace = MetaData.HrsNamespace;
    }

    public static class HrsNamespaces
    {
        public const string Contracts = MetaData.HrsNamespace;
    }
}

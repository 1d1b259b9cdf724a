/*
 * Carries a client's session details as a WCF data contract so they can be sent to the uploader.
 */
using System.Runtime.Serialization;
namespace Valvaren.Hmi.Uploader.Contracts
{
    /// <summary>
    /// Every property carries DataMember, so all seven values are serialized.
    /// </summary>
    [DataContract]
    public class ClientSessionInfo
    {
        [DataMember]
        public string SessionToken { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string Ipv4Address { get; set; }

        [DataMember]
        public string UrlHostName { get; set; }

        [DataMember]
        public string UrlScheme { get; set; }

        [DataMember]
        public int UrlPort { get; set; }

        [DataMember]
        public string WID { get; set; }
    }


}

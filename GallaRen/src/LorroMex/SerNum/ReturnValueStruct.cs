using System.Xml.Serialization;

namespace LorroMex.SerNum
{
    /// <summary>
    /// Antwort des Seriennummern-Webservice: Ok, sonst der Fehlertext des Servers.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class ReturnValueStruct
    {
        public bool Ok;
        public string ErrorText;
    }
}

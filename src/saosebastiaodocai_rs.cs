// SOAP clients of the city's three query services (document/literal, wrapped), in the form
// wsdl.exe gives them. Production and homologation answer the same contract at the URL that
// plugin_tecnos_rtc sets, so each homologation client is its production client.
namespace saosebastiaodocai_rs_prod_consultaloterps
{
    /// <summary>
    /// Requests are SOAP document/literal over HTTP. The call blocks until the reply arrives and
    /// raises SoapException for a SOAP fault and WebException for a transport failure.
    /// </summary>
    [System.Web.Services.WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class ConsultaLoteRPS : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// This string is sent as the SOAPAction header and must match the service's operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/mConsultaLoteRPS")]
        public string mConsultaLoteRPS(string xml, string cabecalho)
        {
            // Invoke sends both strings as the method's parameters, so the XML travels as escaped
            // text. It returns the outputs as an array whose first entry is the return value.
            return (string)this.Invoke("mConsultaLoteRPS", new object[] { xml, cabecalho })[0];
        }
    }
}

namespace saosebastiaodocai_rs_homolog_consultaloterps
{
    /// <summary>
    /// Because it is a subclass, an instance can be passed wherever the production type is
    /// expected.
    /// </summary>
    public class ConsultaLoteRPS : saosebastiaodocai_rs_prod_consultaloterps.ConsultaLoteRPS
    {
    }
}

namespace saosebastiaodocai_rs_prod_consultaRps
{
    [System.Web.Services.WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class ConsultaNFSePorRPS : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// This follows the same pattern as mConsultaLoteRPS; only the operation name and
        /// SOAPAction differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/mConsultaNFSePorRPS")]
        public string mConsultaNFSePorRPS(string xml, string cabecalho)
        {
            return (string)this.Invoke("mConsultaNFSePorRPS", new object[] { xml, cabecalho })[0];
        }
    }
}

namespace saosebastiaodocai_rs_homolog_consultaRps
{
    public class ConsultaNFSePorRPS : saosebastiaodocai_rs_prod_consultaRps.ConsultaNFSePorRPS
    {
    }
}

namespace saosebastiaodocai_rs_prod_consultafaixa
{
    [System.Web.Services.WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class ConsultaNFSePorFaixa : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/mConsultaNFSePorFaixa")]
        public string mConsultaNFSePorFaixa(string xml, string cabecalho)
        {
            return (string)this.Invoke("mConsultaNFSePorFaixa", new object[] { xml, cabecalho })[0];
        }
    }
}

namespace saosebastiaodocai_rs_homolog_consultafaixa
{
    public class ConsultaNFSePorFaixa : saosebastiaodocai_rs_prod_consultafaixa.ConsultaNFSePorFaixa
    {
    }
}

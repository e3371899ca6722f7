// Stand-in for the city's Tecnos SOAP services ConsultaNFSePorRPS (9095), ConsultaNFSePorFaixa
// (9096) and ConsultaLoteRPS (9097) on localhost. It answers the clients in src/ from the notes
// already issued in notas.xml, and runs until it is killed.
namespace tecnos
{
    /// <summary>
    /// Iniciar must run first: it loads notas.xml once into the shared static document, then starts
    /// a listener on each of the three ports, and Main then blocks. Atender re-arms its listener,
    /// takes the first child of the SOAP Body as the operation and parses the request carried as
    /// text in its xml child. The reply is picked by the operation name alone, not by the port, and
    /// any other name is treated as a range query; the reply is escaped into a
    /// NameResponse/NameResult wrapper, and any exception gives an empty 500. A lot in notas.xml
    /// whose first child is MensagemRetorno reports Situacao 3, any other lot reports Situacao 4,
    /// and a lookup that finds nothing returns an E10 message.
    /// </summary>
    public static class Servidor
    {
        private const string NAMESPACE = "http://www.nfse-tecnos.com.br/nfse.xsd";
        private static System.Xml.XmlDocument notas = new System.Xml.XmlDocument();

        public static void Main(string[] args)
        {
            Iniciar();
            System.Console.WriteLine("Servidor Tecnos em http://localhost:9095/, :9096/ e :9097/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static void Iniciar()
        {
            notas.Load(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "notas.xml"));
            foreach (string porta in new string[] { "9095", "9096", "9097" })
            {
                System.Net.HttpListener ouvinte = new System.Net.HttpListener();
                ouvinte.Prefixes.Add("http://localhost:" + porta + "/");
                ouvinte.Start();
                ouvinte.BeginGetContext(Atender, ouvinte);
            }
        }

        private static void Atender(System.IAsyncResult resultado)
        {
            System.Net.HttpListener ouvinte = (System.Net.HttpListener)resultado.AsyncState;
            System.Net.HttpListenerContext contexto = ouvinte.EndGetContext(resultado);
            ouvinte.BeginGetContext(Atender, ouvinte);
            try
            {
                System.Xml.XmlDocument envelope = new System.Xml.XmlDocument();
                envelope.Load(contexto.Request.InputStream);
                System.Xml.XmlNode metodo = envelope.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
                System.Xml.XmlDocument pedido = new System.Xml.XmlDocument();
                pedido.LoadXml(metodo["xml", "http://tempuri.org/"].InnerText);
                string resposta;
                if (metodo.LocalName == "mConsultaLoteRPS")
                    resposta = ConsultaLote(pedido);
                else if (metodo.LocalName == "mConsultaNFSePorRPS")
                    resposta = ConsultaRps(pedido);
                else
                    resposta = ConsultaFaixa(pedido);
                Responder(contexto, 200, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<" + metodo.LocalName + "Response xmlns=\"http://tempuri.org/\"><" + metodo.LocalName + "Result>" + System.Security.SecurityElement.Escape(resposta)
                    + "</" + metodo.LocalName + "Result></" + metodo.LocalName + "Response></soap:Body></soap:Envelope>");
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine(e);
                Responder(contexto, 500, "");
            }
        }

        private static void Responder(System.Net.HttpListenerContext contexto, int status, string corpo)
        {
            byte[] dados = System.Text.Encoding.UTF8.GetBytes(corpo);
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.OutputStream.Write(dados, 0, dados.Length);
            contexto.Response.Close();
        }

        private static string Texto(System.Xml.XmlNode no, string nome)
        {
            System.Xml.XmlNode campo = no.SelectSingleNode(".//*[local-name()='" + nome + "']");
            return campo == null ? "" : campo.InnerText;
        }

        private static string ConsultaLote(System.Xml.XmlDocument pedido)
        {
            string protocolo = Texto(pedido, "Protocolo");
            string cnpj = Texto(pedido, "CpfCnpj");
            foreach (System.Xml.XmlElement lote in notas.DocumentElement.ChildNodes)
            {
                if (lote.GetAttribute("Protocolo") != protocolo || lote.GetAttribute("Cnpj") != cnpj)
                    continue;
                if (lote.FirstChild.Name == "MensagemRetorno")
                    return "<ConsultarLoteRpsResposta xmlns=\"" + NAMESPACE + "\"><Situacao>3</Situacao><ListaMensagemRetornoLote>" + lote.InnerXml + "</ListaMensagemRetornoLote></ConsultarLoteRpsResposta>";
                return "<ConsultarLoteRpsResposta xmlns=\"" + NAMESPACE + "\"><Situacao>4</Situacao><ListaNfse>" + lote.InnerXml + "</ListaNfse></ConsultarLoteRpsResposta>";
            }
            return Erro("ConsultarLoteRpsResposta", "Lote não encontrado para o protocolo informado.");
        }

        private static string ConsultaRps(System.Xml.XmlDocument pedido)
        {
            foreach (System.Xml.XmlNode nota in NotasDoPrestador(pedido))
            {
                System.Xml.XmlNode rps = nota.SelectSingleNode(".//Rps/IdentificacaoRps");
                if (Texto(rps, "Numero") == Texto(pedido, "Numero") && Texto(rps, "Serie") == Texto(pedido, "Serie") && Texto(rps, "Tipo") == Texto(pedido, "Tipo"))
                    return "<ConsultarNfseRpsResposta xmlns=\"" + NAMESPACE + "\">" + nota.OuterXml + "</ConsultarNfseRpsResposta>";
            }
            return Erro("ConsultarNfseRpsResposta", "RPS não encontrado.");
        }

        private static string ConsultaFaixa(System.Xml.XmlDocument pedido)
        {
            string encontradas = "";
            long inicial = long.Parse(Texto(pedido, "NumeroNfseInicial"));
            long final = long.Parse(Texto(pedido, "NumeroNfseFinal"));
            foreach (System.Xml.XmlNode nota in NotasDoPrestador(pedido))
            {
                long numero = long.Parse(Texto(nota, "Numero"));
                if (numero >= inicial && numero <= final)
                    encontradas = encontradas + nota.OuterXml;
            }
            if (encontradas == "")
                return Erro("ConsultarNfseFaixaResposta", "Nenhuma NFS-e encontrada na faixa informada.");
            return "<ConsultarNfseFaixaResposta xmlns=\"" + NAMESPACE + "\"><ListaNfse>" + encontradas + "</ListaNfse></ConsultarNfseFaixaResposta>";
        }

        private static System.Collections.Generic.List<System.Xml.XmlNode> NotasDoPrestador(System.Xml.XmlDocument pedido)
        {
            System.Collections.Generic.List<System.Xml.XmlNode> lista = new System.Collections.Generic.List<System.Xml.XmlNode>();
            string cnpj = Texto(pedido, "CpfCnpj");
            foreach (System.Xml.XmlElement lote in notas.DocumentElement.ChildNodes)
            {
                if (lote.GetAttribute("Cnpj") == cnpj)
                    lista.AddRange(System.Linq.Enumerable.Cast<System.Xml.XmlNode>(lote.SelectNodes("CompNfse")));
            }
            return lista;
        }

        private static string Erro(string raiz, string mensagem)
        {
            return "<" + raiz + " xmlns=\"" + NAMESPACE + "\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E10</Codigo><Mensagem>" + mensagem
                + "</Mensagem><Correcao>Verifique os dados informados.</Correcao></MensagemRetorno></ListaMensagemRetorno></" + raiz + ">";
        }
    }
}

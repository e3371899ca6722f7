// The host's part: creates plugins.plugin_tecnos_rtc as the integrator does, runs one job on an
// input file read with XmlSerializer and prints the reply.
namespace example
{
    public static class Programa
    {
        public static void Main(string[] args)
        {
            plugins.plugin_tecnos_rtc plugin = new plugins.plugin_tecnos_rtc();
            // args[0] selects the case. With no arguments it is empty and the usage line is
            // printed. The file cases read args[1] unchecked, so they throw
            // IndexOutOfRangeException when it is missing.
            string operacao = args.Length > 0 ? args[0] : "";
            string url = args.Length > 2 ? args[2] : "http://localhost";
            string resposta = "";
            switch (operacao)
            {
                case "Versao":
                    plugin.Versao(ref resposta);
                    break;
                case "RetornaURLs":
                    string homologacao = "";
                    plugin.RetornaURLs(ref resposta, ref homologacao);
                    // Both values come back by ref and are printed on two lines, resposta first.
                    resposta = resposta + System.Environment.NewLine + homologacao;
                    break;
                case "EnviarLoteRps":
                    // The flags start cleared, and only the conversion can set them by ref. When
                    // retornaItemListaServico comes back true, the message built from
                    // itemListaInformado is printed instead of the lot. This case only converts;
                    // nothing is sent.
                    bool retornaItemListaServico = false;
                    string itemListaInformado = "";
                    nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio lote = plugin.ConverteEnviarLoteRpsEnvio_rtc(Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>(args[1]), ref retornaItemListaServico, ref itemListaInformado);
                    resposta = retornaItemListaServico ? plugin.RetornaErroItemLista(itemListaInformado) : Escreve(lote);
                    break;
                case "EnviarLoteRpsSincrono":
                    plugin.BeltaroEnviarLoteRpsSincrono(Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>(args[1]), url, null, 1, 0, ref resposta);
                    break;
                case "ConsultarLoteRps":
                    plugin.BeltaroConsultarLoteRps(Le<nfsetipos.BeltaroConsultarLoteRpsEnvio>(args[1]), url, null, ref resposta);
                    break;
                case "ConsultarNfseRps":
                    plugin.BeltaroConsultarNfseRps(Le<nfsetipos.BeltaroConsultarNfseRpsEnvio>(args[1]), url, null, ref resposta);
                    break;
                case "ConsultarNfse":
                    plugin.BeltaroConsultarNfse(Le<nfsetipos.BeltaroConsultarNfseEnvio>(args[1]), url, null, ref resposta);
                    break;
                case "CancelarNfse":
                    // Both cancellation cases only convert and serialize, and neither uses the
                    // URL.
                    resposta = Escreve(plugin.ConverteCancelarNfseEnvio(Le<nfsetipos.BeltaroCancelarNfseEnvio>(args[1])));
                    break;
                case "CancelarNfseResposta":
                    resposta = Escreve(plugin.ConverteCancelarNfseResposta(Le<nfse_tecnos.CancelarNfseResposta>(args[1])));
                    break;
                default:
                    resposta = "uso: example.exe Versao|RetornaURLs|EnviarLoteRps|EnviarLoteRpsSincrono|ConsultarLoteRps|ConsultarNfseRps|ConsultarNfse|CancelarNfse|CancelarNfseResposta [ARQUIVO.xml] [URL]";
                    break;
            }
            System.Console.WriteLine(resposta);
        }

        /// <summary>
        /// The root element must match T's name and XmlRoot namespace, or Deserialize throws
        /// InvalidOperationException; the using block closes the file in either case.
        /// </summary>
        public static T Le<T>(string arquivo)
        {
            using (System.IO.StreamReader leitor = new System.IO.StreamReader(arquivo))
            {
                return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(leitor);
            }
        }

        /// <summary>
        /// Serializes by runtime type, so a null objeto throws at GetType. Writing into a
        /// StringWriter makes the XML declaration say utf-16.
        /// </summary>
        public static string Escreve(object objeto)
        {
            System.IO.StringWriter escritor = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(objeto.GetType()).Serialize(escritor, objeto);
            return escritor.ToString();
        }
    }
}

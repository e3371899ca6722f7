/*
 * Translates the integrator's generic NFS-e request objects into the RTC message types and
 * rebuilds replies under NAMESPACE from the web service's XML answers. Sending a lot is only a
 * conversion: ConverteEnviarLoteRpsEnvio_rtc builds the synchronous lot from the first RPS, using
 * MontaValoresServico, MontaTomador and the item-code helpers, while BeltaroEnviarLoteRpsSincrono
 * itself answers "not implemented". The three queries share one pipeline: convert with a Converte*
 * method, serialize with XmlSerializer, patch the XML as text, call the homologation or production
 * proxy chosen by Ambiente with CABECALHO, normalize the reply string, then parse it to build the
 * answer. Exceptions raised while parsing or reading the reply are caught and become an E99
 * message. The cancellation and NFS-e helpers copy provider types back into the generic ones field
 * by field.
 */
using System;
using System.Text;

namespace plugins
{
    /// <summary>
    /// Holds no instance fields, only constants, so one instance can serve any number of calls. The
    /// only shared state it touches is the process-wide ServicePointManager callback, which the RPS
    /// and range queries set.
    /// </summary>
    public class plugin_tecnos_rtc
    {
        /// <summary>
        /// Value handed back by Versao. VERSAO below is only written to the log when each operation
        /// starts.
        /// </summary>
        private const string VERSAONOVA = "1";
        private const string VERSAO = "v1 08/01/2026";
        /// <summary>
        /// Default namespace on the root of every reply this class builds, including the item-code
        /// error from RetornaErroItemLista.
        /// </summary>
        private const string NAMESPACE = "http://www.abrasf.org.br/nfse.xsd";
        /// <summary>
        /// Fixed header document passed as the second argument of every web-service call. It
        /// declares data version 20.01, the same value the send conversion puts in LoteRps.versao.
        /// </summary>
        private const string CABECALHO = @"<?xml version=""1.0"" encoding=""utf-8""?><cabecalho xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" versao=""20.01"" xmlns=""http://www.nfse-tecnos.com.br/nfse.xsd""><versaoDados>20.01</versaoDados></cabecalho>";

        #region Métodos Principais

       
        /// <summary>
        /// Reports the plugin version through the ref parameter and ignores the value passed in.
        /// </summary>
        public void Versao(ref string versao)
        {
            versao = VERSAONOVA;
        }

        /// <summary>
        /// Both outputs are host templates with placeholders, not usable addresses. The query
        /// methods append their own port and .asmx path to whatever url the caller passes.
        /// </summary>
        public void RetornaURLs(ref string producao, ref string homologacao)
        {
            // RTC não possui URLs diretas - São Sebastião do Caí hospeda o RTC
            producao = "http://<MUNICIPIO>.nfse-tecnos.com.br";
            homologacao = "http://homologa<Prefixo_MUNICIPIO>.nfse-tecnos.com.br";
        }

        /// <summary>
        /// Server-certificate callback registered by the RPS and range queries when the url starts
        /// with https. It logs three views of the peer certificate's name and accepts the
        /// connection only when the SSL layer reported no policy errors. Chain errors, name
        /// mismatches or a missing certificate all reject it.
        /// </summary>
        private static bool ValidaCertificado(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            //https://docs.microsoft.com/pt-br/dotnet/api/system.security.cryptography.x509certificates.x509certificate2?view=net-6.0
            //https://stackoverflow.com/questions/3740595/access-different-properties-of-x509-certificate
            System.Security.Cryptography.X509Certificates.X509Certificate2 certificate2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);
            nfsecomum.Log.WriteLine("Validando certificado: " + certificate.GetName());
            nfsecomum.Log.WriteLine("Validando certificado Subject: " + certificate2.Subject);
            nfsecomum.Log.WriteLine("Validando certificado GetNameInfo: " + certificate2.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName,false));
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        #endregion        

        #region Enviar

        /// <summary>
        /// Converts only the first RPS of the lot (ListaRps[0]) into the synchronous lot layout. It
        /// creates every nested destination object first and links them from the inside out at the
        /// end. When ItemListaServico fails ValidaItemLista, it sets retornaItemListaServico,
        /// copies the code into itemListaInformado and returns an envelope with no LoteRps. The
        /// caller must therefore test the flag before serializing and can answer with
        /// RetornaErroItemLista. The Convert.ToUInt64 and ToByte calls throw on empty or
        /// non-numeric text, and nothing here catches them.
        /// </summary>
        public nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio ConverteEnviarLoteRpsEnvio_rtc(nfsetipos.BeltaroEnviarLoteRpsEnvio orig, ref bool retornaItemListaServico, ref string itemListaInformado)
        {
            nfsecomum.Log.WriteLine("Inicio ConverteEnviarLoteRpsEnvio_rtc");
            //orig -> elemento de entrada do tipo nfsetipos.BeltaroEnviarLoteRpsEnvio
            //dest -> elemento de saida do tipo nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio

            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio envioDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRps envioLoteRpsDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRps();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsCpfCnpj cpfCnpjDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsCpfCnpj();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRps envioLotelistaRpsDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRps();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRps rpsDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRps();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServico tcDeclaracaoPrestacaoServicoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServico();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServico infDeclaracaoPrestacaoServicoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServico();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRps rpsDeclDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRps();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsIdentificacaoRps identificacaoRpsDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsIdentificacaoRps();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServico servicoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServico();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServico tcDadosServicoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServico();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores valoresDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestador prestadorDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestador();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestadorCpfCnpj cpfCnpjPrestadorDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestadorCpfCnpj();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsRpsSubstituido rpsSubstituidoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsRpsSubstituido();

            nfsecomum.Log.WriteLine("carregou objetos iniciais");

            // Shortcuts into the first RPS. A lot with an empty ListaRps throws here, before
            // anything is built.
            nfsetipos.tcInfDeclaracaoPrestacaoServico infDeclaracaoPrestacaoServiceOrig = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico;
            nfsetipos.tcInfRps rpsOrig = infDeclaracaoPrestacaoServiceOrig.Rps;
            nfsetipos.tcDadosServico servicoOrig = infDeclaracaoPrestacaoServiceOrig.Servico;
            nfsetipos.tcValoresDeclaracaoServico valoresOrig = servicoOrig.Valores;
            nfsetipos.tcDadosTomador tomadorOrig = infDeclaracaoPrestacaoServiceOrig.Tomador;

            nfsecomum.Log.WriteLine("carregou objetos secundarios");

            string ano = System.DateTime.Now.ToString("yyyy");
            string idLote = "";
            // The lot Id is a fixed 1, the four-digit current year, the document left-padded to 14
            // digits and the lot number left-padded to 16. For a 14-digit CNPJ and lot 25 that
            // gives 1, the year, the CNPJ, fourteen zeros and 25: 35 characters in all. A longer
            // document is not cut, so the Id grows.
            idLote = "1" + ano + orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item.PadLeft(14, '0') + orig.EnviarLoteRpsEnvio.LoteRps.NumeroLote.PadLeft(16, '0');

            // The RPS Id uses the same layout without the year: 1, the padded document and the RPS
            // number padded to 16. For a 14-digit CNPJ that is 31 characters.
            string idRps = "1" + orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item.PadLeft(14, '0') + infDeclaracaoPrestacaoServiceOrig.Rps.IdentificacaoRps.Numero.PadLeft(16, '0');

            //Lote RPS
            envioLoteRpsDest.NumeroLote = ConverteUshort(orig.EnviarLoteRpsEnvio.LoteRps.NumeroLote);
            // NumeroLote, set just above, goes through ConverteUshort. A lot number above 65535 or
            // a non-numeric one is therefore sent as 0, while this Id still carries the full text.
            envioLoteRpsDest.Id = idLote;
            // Always written as Cnpj, even when the lot document is a CPF. The value is parsed as
            // a number, so leading zeros survive only in the padded Ids.
            cpfCnpjDest.Cnpj = Convert.ToUInt64(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item);
            envioLoteRpsDest.CpfCnpj = cpfCnpjDest;
            // The municipal registration is parsed as a number, and an empty or non-numeric value
            // throws FormatException.
            envioLoteRpsDest.InscricaoMunicipal = Convert.ToUInt64(orig.EnviarLoteRpsEnvio.LoteRps.InscricaoMunicipal);
            // Taken from the input, not counted from ListaRps, even though only one RPS is
            // converted. Convert.ToByte throws above 255.
            envioLoteRpsDest.QuantidadeRps = Convert.ToByte(orig.EnviarLoteRpsEnvio.LoteRps.QuantidadeRps);
            // Must stay in step with versaoDados inside CABECALHO.
            envioLoteRpsDest.versao = 20.01m;

            //Lista de Rps
            infDeclaracaoPrestacaoServicoDest.Id = idRps;
            // The RPS number is narrowed to ushort like the lot number, and Serie is forced to
            // UNICA whatever the input holds.
            identificacaoRpsDest.Numero = ConverteUshort(infDeclaracaoPrestacaoServiceOrig.Rps.IdentificacaoRps.Numero);
            identificacaoRpsDest.Serie = "UNICA";
            // Tipo and Status go through Convert.ToByte, which throws for values outside 0 to 255.
            identificacaoRpsDest.Tipo = Convert.ToByte(infDeclaracaoPrestacaoServiceOrig.Rps.IdentificacaoRps.Tipo);
            rpsDeclDest.IdentificacaoRps = identificacaoRpsDest;
            rpsDeclDest.Status = Convert.ToByte(infDeclaracaoPrestacaoServiceOrig.Rps.Status);
            rpsDeclDest.DataEmissao = infDeclaracaoPrestacaoServiceOrig.Rps.DataEmissao;
            // A RpsSubstituido with empty Numero and Serie and Tipo 1 is always attached. No
            // substitution data from the input is read.
            rpsSubstituidoDest.Numero = "";
            rpsSubstituidoDest.Serie = "";
            rpsSubstituidoDest.Tipo = 1;
            rpsDeclDest.RpsSubstituido = rpsSubstituidoDest;
            infDeclaracaoPrestacaoServicoDest.Rps = rpsDeclDest;
            // The taxable-event date is the RPS issue date.
            infDeclaracaoPrestacaoServicoDest.DataFatoGerador = infDeclaracaoPrestacaoServiceOrig.Rps.DataEmissao;
            // An empty Competencia falls back to the RPS issue date; any other value is kept as
            // given.
            if (   infDeclaracaoPrestacaoServiceOrig.Competencia.Equals(""))
                infDeclaracaoPrestacaoServicoDest.Competencia = infDeclaracaoPrestacaoServiceOrig.Rps.DataEmissao;
            else
                infDeclaracaoPrestacaoServicoDest.Competencia = infDeclaracaoPrestacaoServiceOrig.Competencia;
            // City code and state come from the provider's address in ComplementoLote, not from
            // the service block.
            infDeclaracaoPrestacaoServicoDest.IdCidade = Convert.ToUInt64(orig.ComplementoLote.DadosPrestador.Endereco.CodigoMunicipio);
            infDeclaracaoPrestacaoServicoDest.SiglaUF = orig.ComplementoLote.DadosPrestador.Endereco.Uf;
            infDeclaracaoPrestacaoServicoDest.OutrasInformacoes = "";

            //Valores
            tcDadosServicoDest.Valores = MontaValoresServico(valoresOrig, orig, infDeclaracaoPrestacaoServiceOrig.IBSCBS); //Atualizado em Set2024
            // Only IssRetido equal to 1 selects retention code 2. Every other value, including 2,
            // selects 1.
            tcDadosServicoDest.IssRetido = Convert.ToByte(servicoOrig.IssRetido);
            if (servicoOrig.IssRetido == 1)
                tcDadosServicoDest.ResponsavelRetencao = 2; //ResponsavelRetencao: 2 - Fonte pagadora; 1 - Prestador; 
            else
                tcDadosServicoDest.ResponsavelRetencao = 1;

            // An item code shorter than six characters once its dots are removed stops the
            // conversion here, before any later field is parsed.
            if (!ValidaItemLista(servicoOrig.ItemListaServico))
            {
                // The ref outputs let the caller report the rejected code. After this block
                // itemListaInformado holds the raw ItemListaServico, which may be null.
                retornaItemListaServico = true;
                if (String.IsNullOrEmpty(servicoOrig.ItemListaServico))
                {
                    itemListaInformado = "";
                }
                itemListaInformado = servicoOrig.ItemListaServico;
                return envioDest;
            }

            // The same code is sent in two shapes: ItemListaServico in NN.NN form from
            // ConverteListaSevico, and CodigoServicoNacional with dots removed and parsed as a
            // number (14.01.01 becomes 140101).
            tcDadosServicoDest.ItemListaServico = ConverteListaSevico(servicoOrig.ItemListaServico);//Atualizado em Set2024
            tcDadosServicoDest.CodigoServicoNacional = Convert.ToUInt64(RetornaCSN(servicoOrig.ItemListaServico));
            // Trimmed before parsing so padding around the municipal code is accepted; an empty
            // value throws FormatException.
            tcDadosServicoDest.CodigoTributacaoMunicipio = Convert.ToUInt64(servicoOrig.CodigoTributacaoMunicipio.Trim());
            tcDadosServicoDest.Discriminacao = servicoOrig.Discriminacao;
            // The service municipality must be numeric; it is also the fallback for
            // MunicipioIncidencia below.
            tcDadosServicoDest.CodigoMunicipio = Convert.ToUInt64(servicoOrig.CodigoMunicipio);
            tcDadosServicoDest.ExigibilidadeISS = Convert.ToByte(servicoOrig.ExigibilidadeISS);

            // A null country defaults to 1058. A present but non-numeric one becomes 0 through
            // ConverteUshort.
            if (servicoOrig.CodigoPais != null)
                tcDadosServicoDest.CodigoPais = ConverteUshort(servicoOrig.CodigoPais.Trim());
            else //Brasil
                tcDadosServicoDest.CodigoPais = 1058;

            // Without a flagged incidence municipality, the service municipality is used instead.
            if (servicoOrig.MunicipioIncidenciaSpecified)
                tcDadosServicoDest.MunicipioIncidencia = Convert.ToUInt64(servicoOrig.MunicipioIncidencia);
            else
                tcDadosServicoDest.MunicipioIncidencia = Convert.ToUInt64(servicoOrig.CodigoMunicipio);

            // CodigoCnae is set only when flagged as specified; otherwise the destination keeps
            // its default.
            if (servicoOrig.CodigoCnaeSpecified)
                tcDadosServicoDest.CodigoCnae = Convert.ToUInt64(servicoOrig.CodigoCnae);

            // A null process number becomes an empty string, so XmlSerializer still writes the
            // element, empty.
            if (servicoOrig.NumeroProcesso != null)
                tcDadosServicoDest.NumeroProcesso = servicoOrig.NumeroProcesso;
            else
                tcDadosServicoDest.NumeroProcesso = "";

            // tag CodigoNBS
            string CodigoNBS = BuscaCampoComplementoRps(orig, "CodigoNBS", rpsOrig.IdentificacaoRps.Numero,
                                      rpsOrig.IdentificacaoRps.Serie, rpsOrig.IdentificacaoRps.Tipo);
            // CodigoNBS is first looked up among the ComplementoRps entries matching this RPS's
            // Numero, Serie and Tipo. An empty result leaves the field unset.
            if(!string.IsNullOrEmpty(CodigoNBS))
                tcDadosServicoDest.CodigoNBS = CodigoNBS;

            // A CodigoNbs on the service itself overrides the complement value, so the complement
            // only counts when this one is null.
            if (servicoOrig.CodigoNbs != null)
                tcDadosServicoDest.CodigoNBS = servicoOrig.CodigoNbs;

            //Prestador
            prestadorDest.InscricaoMunicipal = Convert.ToUInt64(orig.ComplementoLote.DadosPrestador.IdentificacaoPrestador.InscricaoMunicipal);
            prestadorDest.RazaoSocial = orig.ComplementoLote.DadosPrestador.RazaoSocial;
            // The provider document is always sent as Cnpj and parsed to a number, like the lot
            // document.
            cpfCnpjPrestadorDest.Cnpj = Convert.ToUInt64(orig.ComplementoLote.DadosPrestador.IdentificacaoPrestador.CpfCnpj.Item);
            prestadorDest.CpfCnpj = cpfCnpjPrestadorDest;
            infDeclaracaoPrestacaoServicoDest.Prestador = prestadorDest;

            // RegimeEspecialTributacao is copied only when specified; IncentivoFiscal is always
            // copied.
            if (infDeclaracaoPrestacaoServiceOrig.RegimeEspecialTributacaoSpecified)
            {
                infDeclaracaoPrestacaoServicoDest.RegimeEspecialTributacao = Convert.ToByte(infDeclaracaoPrestacaoServiceOrig.RegimeEspecialTributacao);
            }
            infDeclaracaoPrestacaoServicoDest.IncentivoFiscal = Convert.ToByte(infDeclaracaoPrestacaoServiceOrig.IncentivoFiscal);
            // NaturezaOperacao reuses the ExigibilidadeISS code, so both elements carry the same
            // number.
            infDeclaracaoPrestacaoServicoDest.NaturezaOperacao = Convert.ToByte(servicoOrig.ExigibilidadeISS);

            //Tomador
            infDeclaracaoPrestacaoServicoDest.Tomador = MontaTomador(tomadorOrig, orig);
            nfsecomum.Log.WriteLine("Montou MontaTomador");
            // Linking runs from the innermost block outward: service data, declaration, RPS
            // wrapper, list, then lot. Skipping a step leaves its parent element empty in the
            // serialized lot.
            servicoDest.tcDadosServico = tcDadosServicoDest;
            infDeclaracaoPrestacaoServicoDest.Servico = servicoDest;
            tcDeclaracaoPrestacaoServicoDest.InfDeclaracaoPrestacaoServico = infDeclaracaoPrestacaoServicoDest;
            rpsDest.tcDeclaracaoPrestacaoServico = tcDeclaracaoPrestacaoServicoDest;
            envioLotelistaRpsDest.Rps = rpsDest;

            envioLoteRpsDest.ListaRps = envioLotelistaRpsDest;
            envioDest.LoteRps = envioLoteRpsDest;
            nfsecomum.Log.WriteLine("Retornando envioDestino");
            return envioDest;
        }

        /// <summary>
        /// Accepts a service item code only if it is non-empty and still has at least six
        /// characters after every dot is removed. 14.01.01 becomes 140101 and passes; 14.01 becomes
        /// 1401 and fails. Only the length is checked, not whether the characters are digits.
        /// </summary>
        private bool ValidaItemLista(string campo)
        {
            if (String.IsNullOrEmpty(campo))
            {
                return false;
            }
            else 
            {
                campo = campo.Replace(".", "");
                if (campo.Length < 6)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Removes every dot from the item code. The send conversion parses the result as
        /// CodigoServicoNacional, so 14.01.01 becomes 140101. It runs only after ValidaItemLista
        /// has accepted the code.
        /// </summary>
        private string RetornaCSN(string listaServico)
        {
            listaServico = listaServico.Replace(".", "");
            return listaServico;
        }

        /// <summary>
        /// Builds the E99 EnviarLoteRpsResposta the caller returns when the send conversion
        /// rejected the item code. The rejected text is placed between the brackets of the message.
        /// </summary>
        public string RetornaErroItemLista(string itemListaInformado)
        {
            return "<EnviarLoteRpsResposta xmlns=\"" + NAMESPACE + "\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E99</Codigo><Mensagem>Campo [ ItemListaServico ] enviado com quantidade menor que 6 dígitos:[ " + itemListaInformado + " ]</Mensagem><Correcao>Alterar o campo [ ItemListaServico ] para enviar 6 dígitos no mínimo para esse campo. Ex: [140101]</Correcao></MensagemRetorno></ListaMensagemRetorno></EnviarLoteRpsResposta>";
        }

        /// <summary>
        /// Synchronous sending is not carried out here. The method logs its version and answers
        /// with the common not-implemented reply for EnviarLoteRpsSincrono.
        /// </summary>
        public void BeltaroEnviarLoteRpsSincrono(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tecnos_rtc BeltaroEnviarLoteRpsSincrono " + VERSAO);
            //Este método (EnviarLoteRpsSincrono), NÃO deve le realizado pois a prefeitura possui a comunicação "EnviarLoteRpsSincrono".
            resposta = nfsecomum.Rotinas.OperacaoNaoImplementada("EnviarLoteRpsSincrono");
            return;

        }        

        #endregion

        #region Consulta Lote

        /// <summary>
        /// Queries a lot by protocol. It converts and serializes the request, splices the
        /// provider's RazaoSocial after CpfCnpj, calls the lot service on port 9097, normalizes the
        /// reply text and then classifies it. Any CompNfse means issued (Situacao 4). Otherwise the
        /// MensagemRetorno entries are copied under Situacao 3, and an exception while parsing or
        /// reading gives E99 under Situacao 1. Unlike the other two queries, it never installs a
        /// client certificate or validation callback, even for https urls.
        /// </summary>
        public void BeltaroConsultarLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tecnos_rtc BeltaroConsultarLoteRps " + VERSAO);
            nfse_tecnos.ConsultarLoteRpsEnvio envioDest = this.ConverteConsultarLoteRpsEnvio(envio);
            //Serializa
            System.IO.Stream streamSerializacao = new System.IO.MemoryStream(512000);
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(nfse_tecnos.ConsultarLoteRpsEnvio));
            ser.Serialize(streamSerializacao, envioDest);
            // Rewinds first because Serialize leaves the position at the end; without this, Read
            // would copy nothing.
            streamSerializacao.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] dados = new byte[streamSerializacao.Length];
            streamSerializacao.Read(dados, 0, (int)streamSerializacao.Length);
            string xmlEnvio = Encoding.UTF8.GetString(dados);

            //Incluir tag razão social prestador no xml
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // Parsing happens outside the try below, so if the serialized request is not
            // well-formed the exception reaches the caller.
            document.LoadXml(xmlEnvio);

            // The provider name is read from the integrator settings for this document under the
            // key chave. An empty result still produces an empty RazaoSocial element.
            string razaoSocialPrestador = Funcoes.FunGenericas.CarregaTagIntegrador_nfse(envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item, "chave");
            nfsecomum.Log.WriteLine("razaoSocialPrestador:" + razaoSocialPrestador);

            // Plain text replacement after every closing CpfCnpj tag. The only CpfCnpj this
            // conversion fills is the provider's, so exactly one RazaoSocial is added.
            xmlEnvio = xmlEnvio.Replace("</CpfCnpj>", "</CpfCnpj>\r    <RazaoSocial>" + razaoSocialPrestador + "</RazaoSocial>");

            nfsecomum.Log.WriteLine("ENVIO convertido2\r\n" + xmlEnvio);

            //Chama serviço
            saosebastiaodocai_rs_homolog_consultaloterps.ConsultaLoteRPS wsHomo = new saosebastiaodocai_rs_homolog_consultaloterps.ConsultaLoteRPS();
            saosebastiaodocai_rs_prod_consultaloterps.ConsultaLoteRPS wsProd = new saosebastiaodocai_rs_prod_consultaloterps.ConsultaLoteRPS();
            // Both proxies get the same address, and only the generated proxy class differs
            // between environments. The caller's url must therefore carry scheme and host without
            // a port.
            wsProd.Url = url + ":9097/ConsultaLoteRPS.asmx";
            wsHomo.Url = url + ":9097/ConsultaLoteRPS.asmx";
            
            string respostaStr = "";
            // Ambiente "p" selects production; any other value goes to homologation.
            if (envio.Ambiente.Equals("p"))
                respostaStr = wsProd.mConsultaLoteRPS(xmlEnvio, CABECALHO);
            else 
                respostaStr = wsHomo.mConsultaLoteRPS(xmlEnvio, CABECALHO);

            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaStr);

            // Collapses runs of exactly 1 to 21 spaces between a > and the next <. Each Replace
            // matches one exact run length, so two spaces are not caught by the one-space pattern,
            // and longer runs, tabs and line breaks are left alone. The exact-text replacements
            // that follow rely on tags being adjacent.
            respostaStr = respostaStr.Replace("> <", "><").Replace(">  <", "><").Replace(">   <", "><").Replace(">    <", "><").Replace(">     <", "><").Replace(">      <", "><").Replace(">       <", "><").Replace(">        <", "><").Replace(">         <", "><").Replace(">          <", "><").Replace(">           <", "><").Replace(">            <", "><").Replace(">             <", "><").Replace(">              <", "><").Replace(">               <", "><").Replace(">                <", "><").Replace(">                 <", "><").Replace(">                  <", "><").Replace(">                   <", "><").Replace(">                    <", "><").Replace(">                     <", "><");
            // Removes a midnight time from DataEmissao only where Status follows directly, and
            // from every Competencia, so those dates go out date-only.
            respostaStr = respostaStr.Replace("T00:00:00</DataEmissao><Status>", "</DataEmissao><Status>").Replace("T00:00:00</Competencia>", "</Competencia>");
            // Situacao 1 in the provider reply is rewritten to 3 before parsing.
            respostaStr = respostaStr.Replace("<Situacao>1</Situacao>", "<Situacao>3</Situacao>");
            // Self-closed empty Uf elements are dropped entirely.
            respostaStr = respostaStr.Replace("<Uf />", "");
            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaStr);

            //Tratamento quando a tag retronar vazia (<Codigo />)
            respostaStr = respostaStr.Replace("<Codigo/>", "<Codigo>E0099</Codigo>").Replace("<Codigo />", "<Codigo>E0099</Codigo>").Replace("<Correcao/>", "<Correcao>Correção não retornada pela prefitura</Correcao>").Replace("<Correcao />", "<Correcao>Correção não retornada pela prefitura</Correcao>");

            // Empty Codigo and Correcao elements were given placeholder text just above, so the
            // error copy below does not emit empty tags for them.
            try
            {
                System.Xml.XmlDocument documentResp = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities in the reply are not fetched.
                documentResp.XmlResolver = null;
                System.Xml.XmlNodeList element = null;
                // A malformed reply throws here and ends in the catch, which answers E99 with
                // Situacao 1.
                documentResp.LoadXml(respostaStr);
                // Any CompNfse element in any namespace counts as success. An error-only answer
                // has none, even where its messages carry an IdentificacaoRps with a Numero.
                element = documentResp.GetElementsByTagName("CompNfse", "*");

                if (element != null && element.Count > 0) //sucesso (nota emitida)
                {
                    // MontaCompNfse rebuilds the NFS-e list from the normalized reply text and the
                    // provider document.
                    resposta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarLoteRpsResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<Situacao>4</Situacao>"
                             + "<ListaNfse>" + Funcoes.FunGenericas.MontaCompNfse(respostaStr, envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item) + "</ListaNfse>" 
                             + "</ConsultarLoteRpsResposta>";
                }
                else //Erro
                {
                    // Collects every MensagemRetorno in any namespace. With no matches, the answer
                    // is an empty ListaMensagemRetorno under Situacao 3.
                    System.Xml.XmlNodeList elementError = documentResp.GetElementsByTagName("MensagemRetorno", "*");
                    // respostaStr is reused as the accumulator for the rebuilt messages.
                    respostaStr = "";
                    foreach (System.Xml.XmlNode node in elementError)
                    {
                        // Children are read by name: a lot message (ListaMensagemRetornoLote)
                        // starts with IdentificacaoRps and has no Correcao. Without Codigo or
                        // Mensagem the catch below answers with E99.
                        System.Xml.XmlNode correcao = node["Correcao", node.NamespaceURI];
                        // SecurityElement.Escape turns <, >, &, quotes and apostrophes into
                        // entities, so the copied text stays character data in the rebuilt XML.
                        respostaStr = respostaStr + "<MensagemRetorno>"
                                    + "<Codigo>" + System.Security.SecurityElement.Escape(node["Codigo", node.NamespaceURI].InnerText) + "</Codigo>"
                                    + "<Mensagem>" + System.Security.SecurityElement.Escape(node["Mensagem", node.NamespaceURI].InnerText) + "</Mensagem>"
                                    + "<Correcao>" + (correcao == null ? "Correção não retornada pela prefitura" : System.Security.SecurityElement.Escape(correcao.InnerText)) + "</Correcao>"
                                    + "</MensagemRetorno>";
                    }
                    resposta = "<ConsultarLoteRpsResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<Situacao>3</Situacao>"
                             + "<ListaMensagemRetorno>" + respostaStr + "</ListaMensagemRetorno>"
                             + "</ConsultarLoteRpsResposta>";
                }
            }
            catch
            {
                nfsecomum.Log.WriteLine("Nota com erro 2: catch");
                // Situacao 1 with E99 marks an exception inside the plugin, as opposed to a
                // rejection returned by the service.
                resposta = "<ConsultarLoteRpsResposta xmlns=\"" + NAMESPACE + "\">"
                         + "<Situacao>1</Situacao>"
                         + "<ListaMensagemRetorno>"
                         + "<MensagemRetorno><Codigo>E99</Codigo><Mensagem>Erro de exceção no plugin_tecno_estrela</Mensagem><Correcao>Verficiar Log do integrador para identificar erro.</Correcao></MensagemRetorno>"
                         + "</ListaMensagemRetorno>"
                         + "</ConsultarLoteRpsResposta>";
            }

        }
       
        #endregion

        #region Consulta RPS

        /// <summary>
        /// Queries one NFS-e by its RPS identification, using the same pipeline as the lot query on
        /// port 9095. For https urls it first installs ValidaCertificado as the process-wide
        /// server-certificate callback and adds the client certificate to both proxies. Success is
        /// decided by any Numero element anywhere in the reply. Otherwise the first three child
        /// nodes of each MensagemRetorno are copied as Codigo, Mensagem and Correcao, in that
        /// order.
        /// </summary>
        public void BeltaroConsultarNfseRps(nfsetipos.BeltaroConsultarNfseRpsEnvio envio, string url, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tecnos_rtc BeltaroConsultarNfseRps " + VERSAO);
            nfse_tecnos.ConsultarNfseRpsEnvio envioDest = this.ConverteConsultarNfseRpsEnvio(envio);
            //Serializa
            System.IO.Stream streamSerializacao = new System.IO.MemoryStream(512000);
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(nfse_tecnos.ConsultarNfseRpsEnvio));
            ser.Serialize(streamSerializacao, envioDest);
            streamSerializacao.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] dados = new byte[streamSerializacao.Length];
            streamSerializacao.Read(dados, 0, (int)streamSerializacao.Length);
            string xmlEnvio = Encoding.UTF8.GetString(dados);
            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlEnvio);

            //Incluir tag razão social prestador no xml
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.LoadXml(xmlEnvio);

            // Same RazaoSocial lookup and splice as in the lot query.
            string razaoSocialPrestador = Funcoes.FunGenericas.CarregaTagIntegrador_nfse(envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item, "chave");
            nfsecomum.Log.WriteLine("razaoSocialPrestador:" + razaoSocialPrestador);

            xmlEnvio = xmlEnvio.Replace("</CpfCnpj>", "</CpfCnpj>\r    <RazaoSocial>" + razaoSocialPrestador + "</RazaoSocial>");

            nfsecomum.Log.WriteLine("ENVIO convertido2\r\n" + xmlEnvio);

            //Chama serviço
            saosebastiaodocai_rs_homolog_consultaRps.ConsultaNFSePorRPS wsHomo = new saosebastiaodocai_rs_homolog_consultaRps.ConsultaNFSePorRPS();
            saosebastiaodocai_rs_prod_consultaRps.ConsultaNFSePorRPS wsProd = new saosebastiaodocai_rs_prod_consultaRps.ConsultaNFSePorRPS();
            wsProd.Url = url + ":9095/ConsultaNFSePorRPS.asmx";
            wsHomo.Url = url + ":9095/ConsultaNFSePorRPS.asmx";
            // ServerCertificateValidationCallback is static, so once set it applies to every later
            // HTTPS request in the process, not only this call.
            if (url.StartsWith("https"))
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidaCertificado);

                wsProd.ClientCertificates.Add(certificado);
                wsHomo.ClientCertificates.Add(certificado);
            }
            
            string respostaStr = "";
            if (envio.Ambiente.Equals("p"))
                respostaStr = wsProd.mConsultaNFSePorRPS(xmlEnvio, CABECALHO);
            else 
                respostaStr = wsHomo.mConsultaNFSePorRPS(xmlEnvio, CABECALHO);

            // Same whitespace and date normalization as the lot query, but without the Situacao,
            // Uf and empty-tag rewrites, so an empty Codigo or Correcao is copied as empty text.
            respostaStr = respostaStr.Replace("> <", "><").Replace(">  <", "><").Replace(">   <", "><").Replace(">    <", "><").Replace(">     <", "><").Replace(">      <", "><").Replace(">       <", "><").Replace(">        <", "><").Replace(">         <", "><").Replace(">          <", "><").Replace(">           <", "><").Replace(">            <", "><").Replace(">             <", "><").Replace(">              <", "><").Replace(">               <", "><").Replace(">                <", "><").Replace(">                 <", "><").Replace(">                  <", "><").Replace(">                   <", "><").Replace(">                    <", "><").Replace(">                     <", "><");
            respostaStr = respostaStr.Replace("T00:00:00</DataEmissao><Status>", "</DataEmissao><Status>").Replace("T00:00:00</Competencia>", "</Competencia>");
            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaStr);

            try
            {
                System.Xml.XmlDocument documentResp = new System.Xml.XmlDocument();
                documentResp.XmlResolver = null;
                System.Xml.XmlNodeList element = null;
                documentResp.LoadXml(respostaStr);
                // Any element named Numero, in any namespace, counts as an issued note, including
                // a Numero inside an error's IdentificacaoRps.
                element = documentResp.GetElementsByTagName("Numero", "*");

                if (element != null && element.Count > 0) //sucesso (nota emitida)
                {
                    // This reply has no Situacao element; the MontaCompNfse output goes directly
                    // under the root.
                    resposta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarNfseRpsResposta xmlns=\"" + NAMESPACE + "\">"
                             + Funcoes.FunGenericas.MontaCompNfse(respostaStr, envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item) + "</ConsultarNfseRpsResposta>";
                }
                else //Erro
                {
                    System.Xml.XmlNodeList elementError = documentResp.GetElementsByTagName("MensagemRetorno", "*");
                    respostaStr = "";
                    foreach (System.Xml.XmlNode node in elementError)
                    {
                        // Children are read by position, so a MensagemRetorno with fewer than
                        // three child nodes throws and the catch answers E99. The children must
                        // come in the order Codigo, Mensagem, Correcao.
                        respostaStr = respostaStr + "<MensagemRetorno>"
                                    + "<Codigo>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(0).InnerText) + "</Codigo>"
                                    + "<Mensagem>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(1).InnerText) + "</Mensagem>"
                                    + "<Correcao>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(2).InnerText) + "</Correcao>"
                                    + "</MensagemRetorno>";
                    }
                    resposta = "<ConsultarNfseRpsResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<ListaMensagemRetorno>" + respostaStr + "</ListaMensagemRetorno>"
                             + "</ConsultarNfseRpsResposta>";
                }
            }
            catch
            {
                nfsecomum.Log.WriteLine("Nota com erro 2: catch");
                resposta = "<ConsultarNfseRpsResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<ListaMensagemRetorno>"
                             + "<MensagemRetorno><Codigo>E99</Codigo><Mensagem>Erro de exceção no plugin_tecno_estrela</Mensagem><Correcao>Verficiar Log do integrador para identificar erro.</Correcao></MensagemRetorno>"
                             + "</ListaMensagemRetorno>"
                             + "</ConsultarNfseRpsResposta>";
            }

        }
        
        #endregion

        #region Consulta Faixa

        /// <summary>
        /// Queries one NFS-e by number through the range service on port 9096, with
        /// ConverteConsultarNfseEnvio setting a one-number range. Unlike the other queries it sends
        /// no RazaoSocial. On success it assembles a reduced reply by hand from the first matching
        /// elements, with fixed Serie, Tipo and Status and the issue date reused as Competencia.
        /// Errors are copied by position, as in the RPS query.
        /// </summary>
        public void BeltaroConsultarNfse(nfsetipos.BeltaroConsultarNfseEnvio envio, string url, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tecnos_rtc BeltaroConsultarNfse " + VERSAO);
            nfse_tecnos.ConsultarNfseFaixaEnvio envioDest = this.ConverteConsultarNfseEnvio(envio);
            //Serializa
            System.IO.Stream streamSerializacao = new System.IO.MemoryStream(512000);
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(nfse_tecnos.ConsultarNfseFaixaEnvio));
            ser.Serialize(streamSerializacao, envioDest);
            streamSerializacao.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] dados = new byte[streamSerializacao.Length];
            streamSerializacao.Read(dados, 0, (int)streamSerializacao.Length);
            string xmlEnvio = Encoding.UTF8.GetString(dados);

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + xmlEnvio);

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.LoadXml(xmlEnvio);

            //Chama serviço
            saosebastiaodocai_rs_homolog_consultafaixa.ConsultaNFSePorFaixa wsHomo = new saosebastiaodocai_rs_homolog_consultafaixa.ConsultaNFSePorFaixa();
            saosebastiaodocai_rs_prod_consultafaixa.ConsultaNFSePorFaixa wsProd = new saosebastiaodocai_rs_prod_consultafaixa.ConsultaNFSePorFaixa();
            wsProd.Url = url + ":9096/ConsultaNFSePorFaixa.asmx";
            wsHomo.Url = url + ":9096/ConsultaNFSePorFaixa.asmx";
            // Same certificate handling as the RPS query, with the same process-wide effect.
            if (url.StartsWith("https"))
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidaCertificado);

                wsProd.ClientCertificates.Add(certificado);
                wsHomo.ClientCertificates.Add(certificado);
            }            

            string respostaStr = "";
            // Ambiente "p" selects production; anything else goes to homologation.
            if (envio.Ambiente.Equals("p"))
                respostaStr = wsProd.mConsultaNFSePorFaixa(xmlEnvio, CABECALHO);
            else 
                respostaStr = wsHomo.mConsultaNFSePorFaixa(xmlEnvio, CABECALHO);
            
            respostaStr = respostaStr.Replace("> <", "><").Replace(">  <", "><").Replace(">   <", "><").Replace(">    <", "><").Replace(">     <", "><").Replace(">      <", "><").Replace(">       <", "><").Replace(">        <", "><").Replace(">         <", "><").Replace(">          <", "><").Replace(">           <", "><").Replace(">            <", "><").Replace(">             <", "><").Replace(">              <", "><").Replace(">               <", "><").Replace(">                <", "><").Replace(">                 <", "><").Replace(">                  <", "><").Replace(">                   <", "><").Replace(">                    <", "><").Replace(">                     <", "><");
            respostaStr = respostaStr.Replace("T00:00:00</DataEmissao><Status>", "</DataEmissao><Status>").Replace("T00:00:00</Competencia>", "</Competencia>");
            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaStr);

            try
            {
                System.Xml.XmlDocument documentResp = new System.Xml.XmlDocument();
                documentResp.XmlResolver = null;
                System.Xml.XmlNodeList element = null;
                documentResp.LoadXml(respostaStr);
                // Success here is any CompNfse element. The reply below takes the first Numero as
                // the NFS-e number and the Numero of the first IdentificacaoRps as the RPS number,
                // so the answer must hold both; otherwise the catch answers E99.
                element = documentResp.GetElementsByTagName("CompNfse", "*");

                if (element != null && element.Count > 0) //sucesso (nota emitida)
                {
                    // Every date passes through FormataData, which substitutes the current time
                    // for text it can't parse instead of throwing.
                    resposta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarNfseFaixaResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"" + NAMESPACE + "\">"
                             + "<ListaNfse><CompNfse>"
                             + "<Nfse><InfNfse>"
                               + "<Numero>" + documentResp.GetElementsByTagName("Numero")[0].InnerText + "</Numero>"
                               + "<CodigoVerificacao>" + documentResp.GetElementsByTagName("CodigoVerificacao")[0].InnerText + "</CodigoVerificacao>"
                               + "<DataEmissao>" + FormataData(documentResp.GetElementsByTagName("DataEmissao")[0].InnerText) + "</DataEmissao>"
                               + "<DeclaracaoPrestacaoServico><InfDeclaracaoPrestacaoServico>"
                               + "<Rps><IdentificacaoRps>"
                               + "<Numero>" + documentResp.GetElementsByTagName("IdentificacaoRps")[0]["Numero"].InnerText + "</Numero>"
                               + "<Serie>UNICA</Serie>"
                               + "<Tipo>1</Tipo>"
                               + "</IdentificacaoRps>"
                               + "<DataEmissao>" + FormataData(documentResp.GetElementsByTagName("DataEmissao")[0].InnerText) + "</DataEmissao>"
                               + "<Status>1</Status>"
                               + "</Rps><Competencia>" + FormataData(documentResp.GetElementsByTagName("DataEmissao")[0].InnerText) + "</Competencia>"
                               + "</InfDeclaracaoPrestacaoServico></DeclaracaoPrestacaoServico>"
                             + "</InfNfse></Nfse></CompNfse></ListaNfse></ConsultarNfseFaixaResposta>";
                }
                else //Erro
                {
                    System.Xml.XmlNodeList elementError = documentResp.GetElementsByTagName("MensagemRetorno", "*");
                    respostaStr = "";
                    foreach (System.Xml.XmlNode node in elementError)
                    {
                        // Same positional copy as the RPS query: fewer than three child nodes
                        // throws into the catch.
                        respostaStr = respostaStr + "<MensagemRetorno>"
                                    + "<Codigo>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(0).InnerText) + "</Codigo>"
                                    + "<Mensagem>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(1).InnerText) + "</Mensagem>"
                                    + "<Correcao>" + System.Security.SecurityElement.Escape(node.ChildNodes.Item(2).InnerText) + "</Correcao>"
                                    + "</MensagemRetorno>";
                    }
                    resposta = "<ConsultarNfseFaixaResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<ListaMensagemRetorno>" + respostaStr + "</ListaMensagemRetorno>"
                             + "</ConsultarNfseFaixaResposta>";
                }
            }
            catch
            {
                nfsecomum.Log.WriteLine("Nota com erro 2: catch");
                resposta = "<ConsultarNfseFaixaResposta xmlns=\"" + NAMESPACE + "\">"
                             + "<ListaMensagemRetorno>"
                             + "<MensagemRetorno><Codigo>E99</Codigo><Mensagem>Erro de exceção no plugin_tecno_estrela</Mensagem><Correcao>Verficiar Log do integrador para identificar erro.</Correcao></MensagemRetorno>"
                             + "</ListaMensagemRetorno>"
                             + "</ConsultarNfseFaixaResposta>";
            }

        }

        /// <summary>
        /// Returns the first node's text, untrimmed, when it is non-blank and not "0" after
        /// trimming; otherwise returns campo2. A list whose first text is " 0 " or empty gives
        /// campo2, and one holding "12" gives "12". A null or empty list also gives campo2.
        /// </summary>
        private string RetornaCampo(System.Xml.XmlNodeList campo, string campo2)
        {
            //verifica se o campo 1 veio preenchido para considerar, senão pega do campo 2
            if (campo != null && campo.Count > 0 && campo[0].InnerText != null && campo[0].InnerText.Trim() != "" && campo[0].InnerText.Trim() != "0")
            {
                return campo[0].InnerText;
            }
            else
            {
                return campo2;
            }
        }

        #endregion        

        #region Consultar Situação

        /// <summary>
        /// Always answers with the common not-implemented reply; none of the arguments are read.
        /// </summary>
        private string ConsultarSituacaoLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
         {
             return nfsecomum.Rotinas.OperacaoNaoImplementada("ConsultarSituacaoLoteRps");
        }

        #endregion

        #region Métodos Auxliares

        #region Consultas
        /// <summary>
        /// Maps the lot query field by field. A CPF choice becomes Cpf and any other choice becomes
        /// Cnpj; the protocol is copied unchanged.
        /// </summary>
        public nfse_tecnos.ConsultarLoteRpsEnvio ConverteConsultarLoteRpsEnvio(nfsetipos.BeltaroConsultarLoteRpsEnvio orig)
        {
            nfse_tecnos.ConsultarLoteRpsEnvio dest = new nfse_tecnos.ConsultarLoteRpsEnvio();

            dest.Prestador = new nfse_tecnos.tcIdentificacaoPrestador();
            dest.Prestador.CpfCnpj = new nfse_tecnos.tcCpfCnpj();
            dest.Prestador.CpfCnpj.ItemElementName = orig.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.CPF ? nfse_tecnos.ItemChoiceType.Cpf : nfse_tecnos.ItemChoiceType.Cnpj;
            dest.Prestador.CpfCnpj.Item = orig.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal = orig.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal;

            dest.Protocolo = orig.ConsultarLoteRpsEnvio.Protocolo;

            return dest;
        }

        /// <summary>
        /// Builds the RPS query. The number is normalized by this class's retornaNumeroNfse, which
        /// drops leading zeros and shortens long ids. Serie is always UNICA and Tipo is copied.
        /// </summary>
        public nfse_tecnos.ConsultarNfseRpsEnvio ConverteConsultarNfseRpsEnvio(nfsetipos.BeltaroConsultarNfseRpsEnvio orig)
        {
            nfse_tecnos.ConsultarNfseRpsEnvio dest = new nfse_tecnos.ConsultarNfseRpsEnvio();

            dest.Prestador = new nfse_tecnos.tcIdentificacaoPrestador();
            dest.Prestador.CpfCnpj = new nfse_tecnos.tcCpfCnpj();
            dest.Prestador.CpfCnpj.ItemElementName = orig.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.CPF ? nfse_tecnos.ItemChoiceType.Cpf : nfse_tecnos.ItemChoiceType.Cnpj;
            dest.Prestador.CpfCnpj.Item = orig.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal = orig.ConsultarNfseRpsEnvio.Prestador.InscricaoMunicipal;

            dest.IdentificacaoRps = new nfse_tecnos.tcIdentificacaoRps();
            dest.IdentificacaoRps.Numero = retornaNumeroNfse(orig.ConsultarNfseRpsEnvio.IdentificacaoRps.Numero);
            dest.IdentificacaoRps.Serie = "UNICA";
            dest.IdentificacaoRps.Tipo = orig.ConsultarNfseRpsEnvio.IdentificacaoRps.Tipo;

            return dest;
        }

        /// <summary>
        /// Builds a range query whose initial and final numbers are equal, so the service is asked
        /// for exactly one NFS-e. Pagina is copied as sent.
        /// </summary>
        public nfse_tecnos.ConsultarNfseFaixaEnvio ConverteConsultarNfseEnvio(nfsetipos.BeltaroConsultarNfseEnvio orig)
        {
            nfse_tecnos.ConsultarNfseFaixaEnvio dest = new nfse_tecnos.ConsultarNfseFaixaEnvio();

            dest.Prestador = new nfse_tecnos.tcIdentificacaoPrestador();
            dest.Prestador.CpfCnpj = new nfse_tecnos.tcCpfCnpj();
            dest.Prestador.CpfCnpj.ItemElementName = orig.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.CPF ? nfse_tecnos.ItemChoiceType.Cpf : nfse_tecnos.ItemChoiceType.Cnpj;
            dest.Prestador.CpfCnpj.Item = orig.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.Item;
            dest.Prestador.InscricaoMunicipal = orig.ConsultarNfseFaixaEnvio.Prestador.InscricaoMunicipal;

            dest.Faixa = new nfse_tecnos.ConsultarNfseFaixaEnvioFaixa();

            string numeroNfseInicial = "";
            // When CarregaParamNumeroNotaPrefeitura is false for the provider document, the number
            // is normalized by FunGenericas.retornaNumeroNfse, not by this class's method of the
            // same name. When it is true, the number is sent as received.
            if (!Funcoes.FunGenericas.CarregaParamNumeroNotaPrefeitura(orig.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.Item))
                numeroNfseInicial = Funcoes.FunGenericas.retornaNumeroNfse(orig.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial);
            else
                numeroNfseInicial = orig.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial;
            
            dest.Faixa.NumeroNfseInicial = numeroNfseInicial;
            dest.Faixa.NumeroNfseFinal = numeroNfseInicial;
            dest.Pagina = orig.ConsultarNfseFaixaEnvio.Pagina;

            return dest;
        }

        #endregion

        #region Cancelar NFSe

        /// <summary>
        /// Maps a cancellation request one to one, with the same conditional number normalization
        /// as the range query.
        /// </summary>
        public nfse_tecnos.CancelarNfseEnvio ConverteCancelarNfseEnvio(nfsetipos.BeltaroCancelarNfseEnvio orig)
        {
            nfse_tecnos.CancelarNfseEnvio dest = new nfse_tecnos.CancelarNfseEnvio();

            dest.Pedido = new nfse_tecnos.tcPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento = new nfse_tecnos.tcInfPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento.Id = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.Id;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new nfse_tecnos.tcIdentificacaoNfse();
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj = new nfse_tecnos.tcCpfCnpj();
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.ItemElementName = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.CPF ? nfse_tecnos.ItemChoiceType.Cpf : nfse_tecnos.ItemChoiceType.Cnpj;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal;
            string numeroNfse = "";
            if (!Funcoes.FunGenericas.CarregaParamNumeroNotaPrefeitura(dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item))
                numeroNfse = Funcoes.FunGenericas.retornaNumeroNfse(orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero);
            else
                numeroNfse = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = numeroNfse;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio;
            dest.Pedido.InfPedidoCancelamento.CodigoCancelamento = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.CodigoCancelamento;
            // Forced to true so the serializer writes CodigoCancelamento even when it holds the
            // type's default.
            dest.Pedido.InfPedidoCancelamento.CodigoCancelamentoSpecified = true;

            return dest;
        }

        /// <summary>
        /// Maps the provider's cancellation answer back. Item is compared by exact runtime type, so
        /// only a message list or a cancellation result is converted; any other type leaves
        /// dest.Item null. A result without NfseCancelamento also returns with Item null.
        /// </summary>
        public nfsetipos.CancelarNfseResposta ConverteCancelarNfseResposta(nfse_tecnos.CancelarNfseResposta orig)
        {
            nfsetipos.CancelarNfseResposta dest = new nfsetipos.CancelarNfseResposta();

            if (orig.Item.GetType() == typeof(nfse_tecnos.ListaMensagemRetorno))
            {
                dest.Item = new nfsetipos.ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_tecnos.ListaMensagemRetorno)orig.Item, (nfsetipos.ListaMensagemRetorno)dest.Item);
            }

            if (orig.Item.GetType() == typeof(nfse_tecnos.tcRetCancelamento))
            {
                nfse_tecnos.tcRetCancelamento res = (nfse_tecnos.tcRetCancelamento)orig.Item;
                if (res.NfseCancelamento == null) return dest;

                nfsetipos.RetCancelamento ret = new nfsetipos.RetCancelamento();
                // A one-element array with fixed versao 2.00 wraps the single confirmation.
                ret.NfseCancelamento = new nfsetipos.tcCancelamentoNfse[1];
                ret.NfseCancelamento[0] = new nfsetipos.tcCancelamentoNfse();
                ret.NfseCancelamento[0].versao = "2.00";
                nfsetipos.tcConfirmacaoCancelamento dconfirmacao = new nfsetipos.tcConfirmacaoCancelamento();
                nfse_tecnos.tcCancelamentoNfse ocancelamento = res.NfseCancelamento;
                // Confirmacao is read without a null check, so the answer must include it. Pedido
                // and InfPedidoCancelamento are optional.
                nfse_tecnos.tcConfirmacaoCancelamento oconfirmacao = ocancelamento.Confirmacao;
                if (oconfirmacao.Pedido != null && oconfirmacao.Pedido.InfPedidoCancelamento != null)
                {
                    dconfirmacao.Pedido = new nfsetipos.tcPedidoCancelamento();
                    dconfirmacao.Pedido.InfPedidoCancelamento = new nfsetipos.tcInfPedidoCancelamento();
                    nfsetipos.tcInfPedidoCancelamento dinfPedido = dconfirmacao.Pedido.InfPedidoCancelamento;
                    nfse_tecnos.tcInfPedidoCancelamento oinfPedido = oconfirmacao.Pedido.InfPedidoCancelamento;
                    dinfPedido.Id = oinfPedido.Id;
                    dinfPedido.CodigoCancelamento = oinfPedido.CodigoCancelamento;
                    // Specified is set unconditionally, so the cancellation code is always
                    // serialized.
                    dinfPedido.CodigoCancelamentoSpecified = true;
                    if (oinfPedido.IdentificacaoNfse != null)
                    {
                        dinfPedido.IdentificacaoNfse = new nfsetipos.tcIdentificacaoNfse();
                        if (oinfPedido.IdentificacaoNfse.CpfCnpj != null)
                        {
                            dinfPedido.IdentificacaoNfse.CpfCnpj = new nfsetipos.tcCpfCnpj();
                            // Reverse choice mapping: Cpf becomes CPF, anything else becomes CNPJ.
                            dinfPedido.IdentificacaoNfse.CpfCnpj.ItemElementName = oinfPedido.IdentificacaoNfse.CpfCnpj.ItemElementName == nfse_tecnos.ItemChoiceType.Cpf ? nfsetipos.ItemChoiceType.CPF : nfsetipos.ItemChoiceType.CNPJ;
                            dinfPedido.IdentificacaoNfse.CpfCnpj.Item = oinfPedido.IdentificacaoNfse.CpfCnpj.Item;
                        }
                        dinfPedido.IdentificacaoNfse.InscricaoMunicipal = oinfPedido.IdentificacaoNfse.InscricaoMunicipal;
                        dinfPedido.IdentificacaoNfse.CodigoMunicipio = oinfPedido.IdentificacaoNfse.CodigoMunicipio;
                        dinfPedido.IdentificacaoNfse.Numero = oinfPedido.IdentificacaoNfse.Numero;
                    }
                }
                // DataHora is copied even when no Pedido was present.
                dconfirmacao.DataHora = oconfirmacao.DataHora;
                ret.NfseCancelamento[0].Confirmacao = dconfirmacao;
                dest.Item = ret;
            }
            return dest;
        }

        /// <summary>
        /// Copies each message into a new array of the same length, index by index. A null or empty
        /// source leaves dest.MensagemRetorno untouched.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_tecnos.ListaMensagemRetorno orig, nfsetipos.ListaMensagemRetorno dest)
        {
            if (orig.MensagemRetorno == null || orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetorno[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; i++)
            {
                dest.MensagemRetorno[i] = new nfsetipos.tcMensagemRetorno();
                dest.MensagemRetorno[i].Codigo = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                dest.MensagemRetorno[i].Correcao = orig.MensagemRetorno[i].Correcao;
            }
        }
        #endregion

        /// <summary>
        /// Lot messages carry an IdentificacaoRps and no Correcao. Every source message must have
        /// IdentificacaoRps, or the copy throws.
        /// </summary>
        private void ConverteListaMensagemRetornoLote(nfse_tecnos.ListaMensagemRetornoLote orig, nfsetipos.ListaMensagemRetornoLote dest)
        {
            if (orig.MensagemRetorno == null || orig.MensagemRetorno.Length == 0) return;

            dest.MensagemRetorno = new nfsetipos.tcMensagemRetornoLote[orig.MensagemRetorno.Length];
            for (int i = 0; i < orig.MensagemRetorno.Length; i++)
            {
                dest.MensagemRetorno[i] = new nfsetipos.tcMensagemRetornoLote();
                dest.MensagemRetorno[i].IdentificacaoRps = new nfsetipos.tcIdentificacaoRps();
                dest.MensagemRetorno[i].IdentificacaoRps.Numero = orig.MensagemRetorno[i].IdentificacaoRps.Numero;
                dest.MensagemRetorno[i].IdentificacaoRps.Serie = orig.MensagemRetorno[i].IdentificacaoRps.Serie;
                dest.MensagemRetorno[i].IdentificacaoRps.Tipo = orig.MensagemRetorno[i].IdentificacaoRps.Tipo;
                dest.MensagemRetorno[i].Codigo = orig.MensagemRetorno[i].Codigo;
                dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
            }
        }

        /// <summary>
        /// Copies an NFS-e from the provider layout to the generic one. NfseSubstituida,
        /// OutrasInformacoes, Intermediario and ConstrucaoCivil always end up null, and Rps.Status
        /// is always 1. PrestadorServico and the declaration's Rps are read without checks, so they
        /// must be present. The declaration part is skipped entirely when
        /// DeclaracaoPrestacaoServico is null.
        /// </summary>
        private void ConverteNfse(nfse_tecnos.tcInfNfse nfseOrig, nfsetipos.tcInfNfse nfseDest)
        {
            nfseDest.Id = nfseOrig.Id;
            nfseDest.Numero = nfseOrig.Numero;
            nfseDest.CodigoVerificacao = nfseOrig.CodigoVerificacao;
            nfseDest.DataEmissao = nfseOrig.DataEmissao;
            nfseDest.NfseSubstituida = null;
            nfseDest.OutrasInformacoes = null;

            if (nfseOrig.ValoresNfse != null)
            {
                nfseDest.ValoresNfse = new nfsetipos.tcValoresNfse();
                nfseDest.ValoresNfse.BaseCalculo = nfseOrig.ValoresNfse.BaseCalculo;
                nfseDest.ValoresNfse.BaseCalculoSpecified = nfseOrig.ValoresNfse.BaseCalculoSpecified;
                nfseDest.ValoresNfse.Aliquota = nfseOrig.ValoresNfse.Aliquota;
                nfseDest.ValoresNfse.AliquotaSpecified = nfseOrig.ValoresNfse.AliquotaSpecified;
                nfseDest.ValoresNfse.ValorIss = nfseOrig.ValoresNfse.ValorIss;
                nfseDest.ValoresNfse.ValorIssSpecified = nfseOrig.ValoresNfse.ValorIssSpecified;
                nfseDest.ValoresNfse.ValorLiquidoNfse = nfseOrig.ValoresNfse.ValorLiquidoNfse;
            }
            nfseDest.ValorCredito = nfseOrig.ValorCredito;
            nfseDest.ValorCreditoSpecified = nfseOrig.ValorCreditoSpecified;
            // The provider address is copied only when both the address object and its street text
            // exist.
            if (nfseOrig.PrestadorServico.Endereco != null && nfseOrig.PrestadorServico.Endereco.Endereco != null)
            {
                nfseDest.EnderecoPrestadorServico = new nfsetipos.tcEndereco();
                nfseDest.EnderecoPrestadorServico.Endereco = nfseOrig.PrestadorServico.Endereco.Endereco;
                nfseDest.EnderecoPrestadorServico.Numero = nfseOrig.PrestadorServico.Endereco.Numero;
                nfseDest.EnderecoPrestadorServico.Complemento = nfseOrig.PrestadorServico.Endereco.Complemento;
                nfseDest.EnderecoPrestadorServico.Bairro = nfseOrig.PrestadorServico.Endereco.Bairro;
                nfseDest.EnderecoPrestadorServico.CodigoMunicipioSpecified = nfseOrig.PrestadorServico.Endereco.CodigoMunicipioSpecified;
                nfseDest.EnderecoPrestadorServico.CodigoMunicipio = nfseOrig.PrestadorServico.Endereco.CodigoMunicipio;
                nfseDest.EnderecoPrestadorServico.Uf = nfseOrig.PrestadorServico.Endereco.Uf;
                // int.Parse throws on a non-numeric country code. CodigoPaisSpecified is not set
                // for this address, unlike the taker's.
                if (nfseOrig.PrestadorServico.Endereco.CodigoPais != null)
                    nfseDest.EnderecoPrestadorServico.CodigoPais = int.Parse(nfseOrig.PrestadorServico.Endereco.CodigoPais);
                nfseDest.EnderecoPrestadorServico.Cep = nfseOrig.PrestadorServico.Endereco.Cep;
            }
            if (nfseOrig.OrgaoGerador != null)
            {
                nfseDest.OrgaoGerador = new nfsetipos.tcIdentificacaoOrgaoGerador();
                nfseDest.OrgaoGerador.CodigoMunicipio = nfseOrig.OrgaoGerador.CodigoMunicipio;
                nfseDest.OrgaoGerador.Uf = nfseOrig.OrgaoGerador.Uf;
            }

            // Early return: service, provider and taker data below are copied only when a
            // declaration exists.
            if (nfseOrig.DeclaracaoPrestacaoServico == null) return;

            nfseDest.DeclaracaoPrestacaoServico = new nfsetipos.tcDeclaracaoPrestacaoServico();
            nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico = new nfsetipos.tcInfDeclaracaoPrestacaoServico();
            nfsetipos.tcInfDeclaracaoPrestacaoServico infdest = nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico;
            nfse_tecnos.tcInfDeclaracaoPrestacaoServico infOrig = nfseOrig.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico;
            infdest.Rps = new nfsetipos.tcInfRps();
            infdest.Rps.IdentificacaoRps = new nfsetipos.tcIdentificacaoRps();
            infdest.Rps.IdentificacaoRps.Numero = infOrig.Rps.IdentificacaoRps.Numero;
            infdest.Rps.IdentificacaoRps.Serie = infOrig.Rps.IdentificacaoRps.Serie;
            infdest.Rps.IdentificacaoRps.Tipo = infOrig.Rps.IdentificacaoRps.Tipo;
            infdest.Rps.DataEmissao = infOrig.Rps.DataEmissao;
            infdest.Rps.Status = 1;
            infdest.Rps.RpsSubstituido = null;
            infdest.Competencia = infOrig.Competencia;

            if (infOrig.Servico != null)
            {
                infdest.Servico = new nfsetipos.tcDadosServico();
                nfse_tecnos.tcDadosServico servOrig = infOrig.Servico;
                nfsetipos.tcDadosServico servDest = infdest.Servico;
                if (servOrig.Valores != null)
                {
                    infdest.Servico.Valores = new nfsetipos.tcValoresDeclaracaoServico();
                    nfse_tecnos.tcValoresDeclaracaoServico valOrig = servOrig.Valores;
                    nfsetipos.tcValoresDeclaracaoServico valDest = servDest.Valores;
                    // Each amount is copied together with its Specified flag, so optional values
                    // stay omitted exactly where they were omitted in the source.
                    valDest.ValorServicos = valOrig.ValorServicos;
                    valDest.ValorDeducoesSpecified = valOrig.ValorDeducoesSpecified;
                    valDest.ValorDeducoes = valOrig.ValorDeducoes;
                    valDest.ValorPisSpecified = valOrig.ValorPisSpecified;
                    valDest.ValorPis = valOrig.ValorPis;
                    valDest.ValorCofinsSpecified = valOrig.ValorCofinsSpecified;
                    valDest.ValorCofins = valOrig.ValorCofins;
                    valDest.ValorInssSpecified = valOrig.ValorInssSpecified;
                    valDest.ValorInss = valOrig.ValorInss;
                    valDest.ValorIrSpecified = valOrig.ValorIrSpecified;
                    valDest.ValorIr = valOrig.ValorIr;
                    valDest.ValorCsllSpecified = valOrig.ValorCsllSpecified;
                    valDest.ValorCsll = valOrig.ValorCsll;
                    valDest.OutrasRetencoesSpecified = valOrig.OutrasRetencoesSpecified;
                    valDest.OutrasRetencoes = valOrig.OutrasRetencoes;
                    valDest.ValorIssSpecified = valOrig.ValorIssSpecified;
                    valDest.ValorIss = valOrig.ValorIss;
                    valDest.AliquotaSpecified = valOrig.AliquotaSpecified;
                    valDest.Aliquota = valOrig.Aliquota;
                    valDest.DescontoIncondicionadoSpecified = valOrig.DescontoIncondicionadoSpecified;
                    valDest.DescontoIncondicionado = valOrig.DescontoIncondicionado;
                    valDest.DescontoCondicionadoSpecified = valOrig.DescontoCondicionadoSpecified;
                    valDest.DescontoCondicionado = valOrig.DescontoCondicionado;
                }
                servDest.IssRetido = servOrig.IssRetido;
                servDest.ResponsavelRetencaoSpecified = servOrig.ResponsavelRetencaoSpecified;
                servDest.ResponsavelRetencao = servOrig.ResponsavelRetencao;
                servDest.ItemListaServico = servOrig.ItemListaServico;
                servDest.CodigoCnaeSpecified = servOrig.CodigoCnaeSpecified;
                servDest.CodigoCnae = servOrig.CodigoCnae;
                servDest.CodigoTributacaoMunicipio = servOrig.CodigoTributacaoMunicipio;
                servDest.Discriminacao = servOrig.Discriminacao;
                servDest.CodigoMunicipio = servOrig.CodigoMunicipio;
                servDest.CodigoPais = servOrig.CodigoPais;
                servDest.ExigibilidadeISS = servOrig.ExigibilidadeISS;
                servDest.MunicipioIncidenciaSpecified = servOrig.MunicipioIncidenciaSpecified;
                servDest.MunicipioIncidencia = servOrig.MunicipioIncidencia;
                servDest.NumeroProcesso = servOrig.NumeroProcesso;
            }
            // Provider and taker documents map Cpf to CPF and anything else to CNPJ, as elsewhere
            // in the class.
            if (infOrig.Prestador != null)
            {
                infdest.Prestador = new nfsetipos.tcIdentificacaoPrestador();
                infdest.Prestador.CpfCnpj = new nfsetipos.tcCpfCnpj();
                infdest.Prestador.CpfCnpj.ItemElementName = infOrig.Prestador.CpfCnpj.ItemElementName == nfse_tecnos.ItemChoiceType.Cpf ? nfsetipos.ItemChoiceType.CPF : nfsetipos.ItemChoiceType.CNPJ;
                infdest.Prestador.CpfCnpj.Item = infOrig.Prestador.CpfCnpj.Item;
                infdest.Prestador.InscricaoMunicipal = infOrig.Prestador.InscricaoMunicipal;
            }
            if (infOrig.Tomador != null)
            {
                infdest.Tomador = new nfsetipos.tcDadosTomador();
                infdest.Tomador.IdentificacaoTomador = new nfsetipos.tcIdentificacaoTomador();
                infdest.Tomador.IdentificacaoTomador.CpfCnpj = new nfsetipos.tcCpfCnpj();
                infdest.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = infOrig.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName == nfse_tecnos.ItemChoiceType.Cpf ? nfsetipos.ItemChoiceType.CPF : nfsetipos.ItemChoiceType.CNPJ;
                infdest.Tomador.IdentificacaoTomador.CpfCnpj.Item = infOrig.Tomador.IdentificacaoTomador.CpfCnpj.Item;
                infdest.Tomador.IdentificacaoTomador.InscricaoMunicipal = infOrig.Tomador.IdentificacaoTomador.InscricaoMunicipal;
                infdest.Tomador.RazaoSocial = infOrig.Tomador.RazaoSocial;
                if (infOrig.Tomador.Endereco != null)
                {
                    infdest.Tomador.Endereco = new nfsetipos.tcEndereco();
                    infdest.Tomador.Endereco.Endereco = infOrig.Tomador.Endereco.Endereco;
                    infdest.Tomador.Endereco.Numero = infOrig.Tomador.Endereco.Numero;
                    infdest.Tomador.Endereco.Complemento = infOrig.Tomador.Endereco.Complemento;
                    infdest.Tomador.Endereco.Bairro = infOrig.Tomador.Endereco.Bairro;
                    infdest.Tomador.Endereco.CodigoMunicipioSpecified = infOrig.Tomador.Endereco.CodigoMunicipioSpecified;
                    infdest.Tomador.Endereco.CodigoMunicipio = infOrig.Tomador.Endereco.CodigoMunicipio;
                    infdest.Tomador.Endereco.Uf = infOrig.Tomador.Endereco.Uf;
                    if (infOrig.Tomador.Endereco.CodigoPais != null)
                        infdest.Tomador.Endereco.CodigoPais = int.Parse(infOrig.Tomador.Endereco.CodigoPais);
                    // CodigoPaisSpecified turns on only for a parsed code above zero, so a country
                    // code of 0 is left out of the output.
                    if (infOrig.Tomador.Endereco.CodigoPais != null && infdest.Tomador.Endereco.CodigoPais > 0)
                        infdest.Tomador.Endereco.CodigoPaisSpecified = true;
                    infdest.Tomador.Endereco.Cep = infOrig.Tomador.Endereco.Cep.ToString();
                }
                if (infOrig.Tomador.Contato != null)
                {
                    infdest.Tomador.Contato = new nfsetipos.tcContato();
                    infdest.Tomador.Contato.Email = infOrig.Tomador.Contato.Email;
                    infdest.Tomador.Contato.Telefone = infOrig.Tomador.Contato.Telefone;
                }
            }
            infdest.Intermediario = null;
            infdest.ConstrucaoCivil = null;
            infdest.RegimeEspecialTributacaoSpecified = infOrig.RegimeEspecialTributacaoSpecified;
            infdest.RegimeEspecialTributacao = infOrig.RegimeEspecialTributacao;
            infdest.OptanteSimplesNacional = infOrig.OptanteSimplesNacional;
            infdest.IncentivoFiscal = infOrig.IncentivoFiscal;
        }

        #endregion

        #region Funcoes Gerais        

        #region Transforma caracteres      

        /// <summary>
        /// Returns the text with every comma replaced by a dot, turning 1234,56 into 1234.56. A
        /// null value throws.
        /// </summary>
        public static string substituiPontoPorVirgula(string valor)
        {
            valor = valor.Replace(",", ".");
            return valor;
        }

        /// <summary>
        /// Normalizes date text to yyyy-MM-ddTHH:mm:ss. It tries en-US parsing first (month before
        /// day), then the current culture. If both fail, it logs both errors and returns the
        /// current local time, so it never throws. A date-only input comes back with T00:00:00.
        /// </summary>
        private string FormataData(string data)
        {
            try
            {
                data = Convert.ToDateTime(data, new System.Globalization.CultureInfo("en-US")).ToString("yyyy-MM-ddTHH:mm:ss");
            }
            catch (Exception ex1)
            {
                try
                {
                    nfsecomum.Log.WriteLine("erro FormataData(1): " + ex1.Message);
                    data = Convert.ToDateTime(data).ToString("yyyy-MM-ddTHH:mm:ss");
                }
                catch (Exception ex2)
                {
                    nfsecomum.Log.WriteLine("erro FormataData(2): " + ex2.Message);
                    data = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                }
            }
            return data;
        }

        /// <summary>
        /// Parses text to ushort and returns 0 for null, empty, non-numeric, negative or over-65535
        /// input; 123 gives 123 and 70000 gives 0.
        /// </summary>
        public static UInt16 ConverteUshort(string valor)
        {
            try
            {
                ushort result;
                if (ushort.TryParse(valor, out result))
                {
                    return result;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception e)
            {
                nfsecomum.Log.WriteLine("Erro ConverteUshort: " + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Builds the values block. Optional amounts not flagged as specified are sent as 0, while
        /// ValorServicos, the federal retentions and ValorIss are copied without a flag check.
        /// IBS/CBS data is added only when the whole path down to IBSCBSTot exists. Each of
        /// municipal IBS, state IBS and CBS then takes its amount from that total and its rate from
        /// RetornaPercentual over the lot's ComplementoServicos.
        /// </summary>
        public nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores MontaValoresServico(nfsetipos.tcValoresDeclaracaoServico valoresOrig, nfsetipos.BeltaroEnviarLoteRpsEnvio envio, nfsetipos.tcIBSCBS ibscbs)
        {
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores valoresDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores();

            valoresDest.ValorServicos = valoresOrig.ValorServicos;
            valoresDest.ValorPis = valoresOrig.ValorPis;
            valoresDest.ValorCofins = valoresOrig.ValorCofins;
            valoresDest.ValorInss = valoresOrig.ValorInss;
            valoresDest.ValorIr = valoresOrig.ValorIr;
            valoresDest.ValorCsll = valoresOrig.ValorCsll;

            if (valoresOrig.OutrasRetencoesSpecified)
                valoresDest.OutrasRetencoes = valoresOrig.OutrasRetencoes;
            else
                valoresDest.OutrasRetencoes = 0;

            valoresDest.ValorIss = valoresOrig.ValorIss;

            if (valoresOrig.AliquotaSpecified)
                valoresDest.Aliquota = valoresOrig.Aliquota;
            else
                valoresDest.Aliquota = 0;

            if (valoresOrig.DescontoIncondicionadoSpecified)
                valoresDest.DescontoIncondicionado = valoresOrig.DescontoIncondicionado;
            else
                valoresDest.DescontoIncondicionado = 0;

            if (valoresOrig.DescontoCondicionadoSpecified)
                valoresDest.DescontoCondicionado = valoresOrig.DescontoCondicionado;
            else
                valoresDest.DescontoCondicionado = 0;

            if (valoresOrig.ValorDeducoesSpecified)
                valoresDest.ValorDeducoes = valoresOrig.ValorDeducoes;
            else
                valoresDest.ValorDeducoes = 0;

            // Informação de IBS/CBS
            if (ibscbs != null &&
                ibscbs.valores != null &&
                ibscbs.valores.trib != null &&
                ibscbs.valores.trib.total != null &&
                ibscbs.valores.trib.total.IBSCBSTot != null)
            {
                var total = ibscbs.valores.trib.total.IBSCBSTot;

                // The rate lookup runs only when the matching group exists in the totals; a null
                // amount becomes 0.00.
                if (total.gIBS != null && total.gIBS.gIBSMun != null)
                {
                    valoresDest.IbsMunicipal = RetornaPercentual(envio, "pIBSMun");
                    valoresDest.ValorIbsMunicipal = total.gIBS.gIBSMun.vIBSMun ?? 0.00m;
                }

                if (total.gIBS != null && total.gIBS.gIBSUF != null)
                {
                    valoresDest.IbsEstadual = RetornaPercentual(envio, "pIBSUF");
                    valoresDest.ValorIbsEstadual = total.gIBS.gIBSUF.vIBSUF ?? 0.00m;
                }

                if (total.gCBS != null && total.gCBS.vCBS != null)
                {
                    valoresDest.Cbs = RetornaPercentual(envio, "pCBS");
                    valoresDest.ValorCbs = total.gCBS.vCBS ?? 0.00m;
                }
            }

            return valoresDest;
        }

        /// <summary>
        /// Returns the rate named by campo (pIBSUF, pIBSMun or pCBS) from the lot's service
        /// complements. Every entry is scanned and a later match overwrites an earlier one, so two
        /// services at 0.9 and 1.0 give 1.0. Any other campo returns 0. A null ComplementoServicos,
        /// or an entry without Servico or IBSCBS, throws inside the loop; the error is logged and
        /// the value found so far, or 0, is returned.
        /// </summary>
        public static decimal RetornaPercentual(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string campo)
        {
            decimal percentual = 0.00m;

            try
            {
                for (var i = 0; i < envio.ComplementoServicos.Length; i++)
                {
                    nfsetipos.tcGIBSCBSServico gIBSCBS = envio.ComplementoServicos[i].Servico.IBSCBS.gIBSCBS;

                    if (gIBSCBS != null && gIBSCBS.gIBSUF != null && campo.Equals("pIBSUF"))
                        percentual = gIBSCBS.gIBSUF.pIBSUF ?? 0.00m;

                    if (gIBSCBS != null && gIBSCBS.gIBSMun != null && campo.Equals("pIBSMun"))
                        percentual = gIBSCBS.gIBSMun.pIBSMun ?? 0.00m;

                    if (gIBSCBS != null && gIBSCBS.gCBS != null && campo.Equals("pCBS"))
                        percentual = gIBSCBS.gCBS.pCBS ?? 0.00m;

                }
            }
            catch (Exception ex)
            {
                nfsecomum.Log.WriteLine("Erro - RetornaPercentual" + ex.Message);
            }

            return percentual;
        }


        /// <summary>
        /// Normalizes a service item code to NN.NN. A five-character code containing a dot is
        /// returned unchanged (14.01). A dotless code longer than three characters keeps its first
        /// four digits as NN.NN, so 1401 and 140101 both give 14.01. A dotted code longer than five
        /// keeps its first five characters (14.01.01 gives 14.01). Anything else, such as 14, is
        /// returned unchanged, and null gives an empty string. Lengths are measured on the trimmed
        /// text, but cuts are taken from the raw text, and any exception yields 00.00.
        /// </summary>
        public string ConverteListaSevico(string listaServico)
        {
            try
            {
                nfsecomum.Log.WriteLine("listaServico: " + listaServico);

                string novoValor = "";
                if (listaServico != null)
                {

                    if (listaServico.Contains(".") && listaServico.Trim().Length == 5 )
                    {
                        novoValor = listaServico;
                        nfsecomum.Log.WriteLine("valor: " + novoValor);
                        return novoValor;
                    }
                    else
                    {
                        if (!listaServico.Contains(".") && listaServico.Trim().Length >3 )
                        {
                            novoValor = listaServico.Substring(0, 2) + "." + listaServico.Substring(2, 2);
                        }
                        else if(listaServico.Contains(".") && listaServico.Trim().Length > 5)
                        {
                            novoValor = listaServico.Substring(0,5);
                        }
                        if (novoValor.Equals(""))
                            novoValor = listaServico;
                    }
                }

                nfsecomum.Log.WriteLine("valor: " + novoValor);
                return novoValor;
            }
            catch (Exception ex)
            {
                nfsecomum.Log.WriteLine("Erro ConverteListaSevico: " + ex.Message);
                nfsecomum.Log.WriteLine("Parâmetro enviado que deu o erro listaServico : " + listaServico);
                return "00.00";
            }
        }

        /// <summary>
        /// Builds the taker block. The document becomes Cpf only for a CPF choice, otherwise Cnpj,
        /// and is parsed as a number. A missing municipal registration becomes 0, a null
        /// Complemento becomes a single space and an unspecified country becomes 1058. Phone,
        /// street number, Cep and municipality conversions throw on text that is not a plain number
        /// after the stripping shown.
        /// </summary>
        public nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador MontaTomador(nfsetipos.tcDadosTomador tomadorOrig, nfsetipos.BeltaroEnviarLoteRpsEnvio orig)
        {
            //tomadorOrig -> Tomador de entrada do tipo nfsetipos.tcDadosTomador
            //tomadorDest  -> Tomador de saída do tipo nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador
            nfsecomum.Log.WriteLine("Inicio MontaTomador");
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador tomadorDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador();


            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomador identificacaoTomador = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomador();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomadorCpfCnpj cpfCnpjDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomadorCpfCnpj();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorContato contatoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorContato();
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorEndereco enderecoDest = new nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorEndereco();
            nfsecomum.Log.WriteLine("Carregou variaveis iniciais ");
            cpfCnpjDest.ItemElementName = tomadorOrig.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.CPF ? nfse_tecnos_rtc.ItemChoiceType.Cpf : nfse_tecnos_rtc.ItemChoiceType.Cnpj;
            cpfCnpjDest.Item = Convert.ToUInt64(tomadorOrig.IdentificacaoTomador.CpfCnpj.Item);
            identificacaoTomador.CpfCnpj = cpfCnpjDest;
            if (tomadorOrig.IdentificacaoTomador.InscricaoMunicipal != null)
                identificacaoTomador.InscricaoMunicipal = Convert.ToUInt64(tomadorOrig.IdentificacaoTomador.InscricaoMunicipal);
            else
                identificacaoTomador.InscricaoMunicipal = 0UL;

            identificacaoTomador.InscricaoEstadual = "";
            // The state registration comes only from ComplementoRps[0]; the entry is not matched
            // against the RPS identification.
            if (orig.ComplementoRps != null && orig.ComplementoRps.Length > 0)
                if (  orig.ComplementoRps[0].InscricaoEstadualTomador != null)
                    identificacaoTomador.InscricaoEstadual = orig.ComplementoRps[0].InscricaoEstadualTomador;

            tomadorDest.IdentificacaoTomador = identificacaoTomador;

            if (tomadorOrig.RazaoSocial != null)
                tomadorDest.RazaoSocial = tomadorOrig.RazaoSocial;


            if (tomadorOrig.Contato != null)
            {
                if (tomadorOrig.Contato.Email != null)
                    contatoDest.Email = tomadorOrig.Contato.Email;

                // Only dashes and parentheses are removed, so (51)3333-4444 becomes 5133334444. A
                // space or dot inside the number throws, and so does a null Telefone when Contato
                // is present.
                contatoDest.Telefone = Convert.ToUInt64(tomadorOrig.Contato.Telefone.Replace("-", "").Replace("(", "").Replace(")", ""));
                tomadorDest.Contato = contatoDest;
            }
            if (tomadorOrig.Endereco != null)
            {
                enderecoDest.Endereco = tomadorOrig.Endereco.Endereco;
                // Trimmed before parsing. A non-numeric value such as S/N throws, while null
                // leaves Numero at its default.
                if (tomadorOrig.Endereco.Numero != null)
                    enderecoDest.Numero = Convert.ToUInt32(tomadorOrig.Endereco.Numero.Trim());

                if (tomadorOrig.Endereco.Complemento != null)
                    enderecoDest.Complemento = tomadorOrig.Endereco.Complemento;
                else
                    enderecoDest.Complemento = " ";

                if (tomadorOrig.Endereco.Bairro != null)
                    enderecoDest.Bairro = tomadorOrig.Endereco.Bairro;
                if (tomadorOrig.Endereco.Uf != null)
                    enderecoDest.Uf = tomadorOrig.Endereco.Uf;
                // Only the dash is removed from the postal code before parsing, so 12345-678
                // becomes 12345678.
                if (tomadorOrig.Endereco.Cep != null)
                    enderecoDest.Cep = Convert.ToUInt64(tomadorOrig.Endereco.Cep.Replace("-", ""));

                if (tomadorOrig.Endereco.CodigoMunicipioSpecified)
                    enderecoDest.CodigoMunicipio = Convert.ToUInt64(tomadorOrig.Endereco.CodigoMunicipio);

                // The country code goes through ConverteUshort, so an out-of-range value becomes 0
                // instead of throwing.
                if (tomadorOrig.Endereco.CodigoPaisSpecified)
                    enderecoDest.CodigoPais = ConverteUshort(tomadorOrig.Endereco.CodigoPais.ToString());
                else //Brasil
                    enderecoDest.CodigoPais = 1058;

                tomadorDest.Endereco = enderecoDest;
            }

            nfsecomum.Log.WriteLine("Retornando TomadorDest");
            return tomadorDest;
        }

        /// <summary>
        /// Matches Numero, Serie and Tipo exactly, with Serie case-sensitive, and matches the field
        /// name case-insensitively. Returns the first match, or "" when nothing is found or the
        /// lot has no ComplementoRps.
        /// </summary>
        public static string BuscaCampoComplementoRps(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string campo, string numeroRps, string serieRps, sbyte tipo)
        {
            string valorCampo = "";
            for (int contador = 0; envio.ComplementoRps != null && contador < envio.ComplementoRps.Length; contador++)
            {

                // Numero and Serie are compared with string Equals, so a complement entry with a
                // null Numero or Serie throws. Tipo is compared as sbyte values.
                if (envio.ComplementoRps[contador].IdentificacaoRps.Numero.Equals(numeroRps)
                    && envio.ComplementoRps[contador].IdentificacaoRps.Serie.Equals(serieRps)
                    && envio.ComplementoRps[contador].IdentificacaoRps.Tipo.Equals(tipo))
                {
                    //encontrou rps certo
                    if (envio.ComplementoRps[contador].Complemento == null)
                    {
                        // A matching RPS without Complemento ends the search at once, so later
                        // entries with the same identification are never checked.
                        nfsecomum.Log.WriteLine("ERRO: Complemento do ComplementoRps não encontrado: " + campo);
                        return "";
                    }

                    for (int cont_cmp = 0; cont_cmp < envio.ComplementoRps[contador].Complemento.Length; cont_cmp++)
                    {
                        // Both names are lowered with the current culture before comparing, and a
                        // null Nome throws.
                        if (envio.ComplementoRps[contador].Complemento[cont_cmp].Nome.ToLower() == campo.ToLower())
                        {
                            //Encontrou campo
                            valorCampo = envio.ComplementoRps[contador].Complemento[cont_cmp].Valor;
                            nfsecomum.Log.WriteLine("Complemento Rps: " + campo + " = " + valorCampo);
                            return valorCampo;
                        }
                    }

                }
            }
            return valorCampo;
        }
        
        /// <summary>
        /// Normalizes an NFS-e or RPS number for the provider. A trimmed value longer than 11
        /// characters first loses its first four characters, so 999900000123 becomes 123. Anything
        /// shorter is parsed directly, so 00042 becomes 42. Empty input gives 0, a null input
        /// throws at Trim, and a result above the int range throws at int.Parse.
        /// </summary>
        public string retornaNumeroNfse(string numeroNfse)
        {
            //São Sebastião não grava zero a esquerda no número da nota. Portando precisamos converter o valor.
            int numeroNota = 0;
            if (numeroNfse.Trim().Length > 11)//solicitação de consulta após tratamento de erro secretaria
                numeroNfse = long.Parse(numeroNfse.Substring(4)).ToString();

            if (numeroNfse != null && numeroNfse != "")
                numeroNota = int.Parse(numeroNfse);

            return numeroNota.ToString();

        }

        #endregion

        #endregion
    }
}

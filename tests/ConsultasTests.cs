using Xunit;

namespace tests
{
    /// <summary>
    /// The three queries against the city's stand-in (stubs/tecnos), started here on localhost.
    /// </summary>
    public class ConsultasTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own plugin.
        /// </summary>
        private readonly plugins.plugin_tecnos_rtc plugin = new plugins.plugin_tecnos_rtc();

        /// <summary>
        /// A static constructor runs once, however many test instances xUnit creates, so the three
        /// listeners are started only once; a second Start on the same localhost prefixes would
        /// fail.
        /// </summary>
        static ConsultasTests()
        {
            tecnos.Servidor.Iniciar();
        }

        [Fact]
        public void Consulta_de_lote()
        {
            nfsetipos.BeltaroConsultarLoteRpsEnvio envio = Amostras.Le<nfsetipos.BeltaroConsultarLoteRpsEnvio>("ConsultarLoteRps.xml");
            string resposta = "";
            plugin.BeltaroConsultarLoteRps(envio, "http://localhost", null, ref resposta);

            // The stub copies the matching lot's children in the order they stand in notas.xml, so
            // note 123 comes before 124, under Situacao 4.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><Situacao>4</Situacao><ListaNfse><CompNfse><Nfse><InfNfse><Numero>123</Numero>", resposta);
            Assert.Contains("</CompNfse><CompNfse><Nfse><InfNfse><Numero>124</Numero>", resposta);
            // The RPS emission date must come back with no time part, and the next assertion
            // checks that no midnight time suffix appears anywhere in the answer.
            Assert.Contains("<DataEmissao>2026-08-03</DataEmissao><Status>1</Status>", resposta);
            Assert.DoesNotContain("T00:00:00", resposta);

            // No lot in notas.xml has this protocol, so the stub answers with its E10 error, which
            // has no Situacao element; the Situacao 3 expected here is therefore added by the
            // plugin.
            envio.ConsultarLoteRpsEnvio.Protocolo = "999";
            plugin.BeltaroConsultarLoteRps(envio, "http://localhost", null, ref resposta);
            Assert.Contains("<Situacao>3</Situacao><ListaMensagemRetorno><MensagemRetorno><Codigo>E10</Codigo><Mensagem>Lote não encontrado para o protocolo informado.</Mensagem>", resposta);

            // A rejected lot: each message carries the RPS identification, which holds a Numero.
            envio.ConsultarLoteRpsEnvio.Protocolo = "1000125";
            // The stub returns a rejected lot's messages under ListaMensagemRetornoLote, while the
            // answer expected here lists them under ListaMensagemRetorno.
            plugin.BeltaroConsultarLoteRps(envio, "http://localhost", null, ref resposta);
            Assert.Contains("<Situacao>3</Situacao><ListaMensagemRetorno><MensagemRetorno><Codigo>E160</Codigo><Mensagem>CPF do tomador inválido.</Mensagem>", resposta);
        }

        [Fact]
        public void Consulta_por_RPS()
        {
            string resposta = "";
            // The stub searches the provider's notes for one whose RPS Numero, Serie and Tipo all
            // equal the request's, and returns only the first match.
            plugin.BeltaroConsultarNfseRps(Amostras.Le<nfsetipos.BeltaroConsultarNfseRpsEnvio>("ConsultarNfseRps.xml"), "http://localhost", null, ref resposta);

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarNfseRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><CompNfse><Nfse><InfNfse><Numero>124</Numero>", resposta);
            Assert.Contains("<IdentificacaoRps><Numero>58</Numero><Serie>UNICA</Serie>", resposta);
        }

        [Fact]
        public void Consulta_por_numero()
        {
            nfsetipos.BeltaroConsultarNfseEnvio envio = Amostras.Le<nfsetipos.BeltaroConsultarNfseEnvio>("ConsultarNfse.xml");
            string resposta = "";
            plugin.BeltaroConsultarNfse(envio, "http://localhost", null, ref resposta);

            Assert.Contains("<ListaNfse><CompNfse><Nfse><InfNfse><Numero>125</Numero><CodigoVerificacao>J9K8L7M6</CodigoVerificacao><DataEmissao>2026-08-10T09:05:00</DataEmissao>"
                + "<DeclaracaoPrestacaoServico><InfDeclaracaoPrestacaoServico><Rps><IdentificacaoRps><Numero>59</Numero><Serie>UNICA</Serie><Tipo>1</Tipo></IdentificacaoRps>"
                + "<DataEmissao>2026-08-10T09:05:00</DataEmissao><Status>1</Status></Rps><Competencia>2026-08-10T09:05:00</Competencia>", resposta);

            // Moving the start of the range leaves none of the provider's notes inside it, so the
            // stub returns its E10 error.
            envio.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial = "202600000000999";
            plugin.BeltaroConsultarNfse(envio, "http://localhost", null, ref resposta);
            // Unlike the successful answers, this error is expected with no XML declaration, only
            // its namespace changed from the stub's.
            Assert.Equal("<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E10</Codigo><Mensagem>Nenhuma NFS-e encontrada na faixa informada.</Mensagem>"
                + "<Correcao>Verifique os dados informados.</Correcao></MensagemRetorno></ListaMensagemRetorno></ConsultarNfseFaixaResposta>", resposta);
        }
    }
}

/*
 * Calls the plugin's conversion and helper methods directly, without starting the stub server.
 * Requests come from samples read by Amostras.Le, and converted objects are usually serialized
 * with example.Programa.Escreve, so the assertions look for fragments of the resulting XML. Some
 * tests edit a sample after reading it to reach a particular branch, such as a missing complement,
 * a short service item or another CNPJ. The remaining tests feed the small string and number
 * helpers edge-case inputs and check what each one returns.
 */
using Xunit;

namespace tests
{
    public class PluginTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so no state carries over between tests.
        /// </summary>
        private readonly plugins.plugin_tecnos_rtc plugin = new plugins.plugin_tecnos_rtc();

        [Fact]
        public void Versao_e_URLs()
        {
            string versao = "", producao = "", homologacao = "";
            plugin.Versao(ref versao);
            plugin.RetornaURLs(ref producao, ref homologacao);
            // The URLs are expected with their bracketed placeholders still in them.
            Assert.Equal("1", versao);
            Assert.Equal("http://<MUNICIPIO>.nfse-tecnos.com.br", producao);
            Assert.Equal("http://homologa<Prefixo_MUNICIPIO>.nfse-tecnos.com.br", homologacao);
        }

        [Fact]
        public void Lote_convertido_e_serializado()
        {
            // These two ref values are how the conversion reports a refused service item; the flag
            // must stay false for a valid sample.
            bool retornaItemListaServico = false;
            string itemListaInformado = "";
            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio lote = plugin.ConverteEnviarLoteRpsEnvio_rtc(Amostras.Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps.xml"), ref retornaItemListaServico, ref itemListaInformado);
            string xml = example.Programa.Escreve(lote);

            Assert.False(retornaItemListaServico);
            // The Id includes the current year, so the expected text is built from the clock too;
            // a run that crosses a year boundary between conversion and assertion would fail.
            Assert.Contains("<LoteRps Id=\"1" + System.DateTime.Now.Year + "112223330001810000000000000057\" versao=\"20.01\">", xml);
            Assert.Contains("<InfDeclaracaoPrestacaoServico Id=\"1112223330001810000000000000060\">", xml);
            // ItemListaServico appears cut to the NN.NN form, as ConverteListaSevico does with
            // "140101", while the national service code keeps all six digits.
            Assert.Contains("<ItemListaServico>14.01</ItemListaServico>", xml);
            Assert.Contains("<CodigoServicoNacional>140101</CodigoServicoNacional>", xml);
            // pIBSUF only in the first service complement, pCBS in both: the last one holding it wins.
            Assert.Contains("<IbsEstadual>0.10</IbsEstadual>", xml);
            Assert.Contains("<ValorIbsEstadual>1.00</ValorIbsEstadual>", xml);
            Assert.Contains("<Cbs>0.90</Cbs>", xml);
            Assert.Contains("<ValorCbs>9.00</ValorCbs>", xml);
            Assert.Contains("<Cpf>12345678909</Cpf>", xml);
            Assert.Contains("<Telefone>5133334444</Telefone>", xml);
            Assert.Contains("<Cep>95760000</Cep>", xml);
            Assert.Contains("<CodigoNBS>115022000</CodigoNBS>", xml);
            Assert.Contains("<RazaoSocial>EMPRESA EXEMPLO LTDA</RazaoSocial>", xml);

            // RPS complements are optional: without them the lot still converts, with no CodigoNBS.
            nfsetipos.BeltaroEnviarLoteRpsEnvio semComplementos = Amostras.Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps.xml");
            // The complements are removed after reading, so the rest of the lot stays the same as
            // in the first conversion.
            semComplementos.ComplementoRps = null;
            // The same ref variables are reused; they are not reset before this second call.
            xml = example.Programa.Escreve(plugin.ConverteEnviarLoteRpsEnvio_rtc(semComplementos, ref retornaItemListaServico, ref itemListaInformado));
            Assert.DoesNotContain("<CodigoNBS>", xml);
        }

        [Fact]
        public void Item_da_lista_com_menos_de_6_digitos_e_recusado()
        {
            nfsetipos.BeltaroEnviarLoteRpsEnvio envio = Amostras.Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps.xml");
            // Replacing the item with a shorter value drives the conversion into its refusal path.
            envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Servico.ItemListaServico = "14.01";
            bool retornaItemListaServico = false;
            string itemListaInformado = "";

            nfse_tecnos_rtc.EnviarLoteRpsSincronoEnvio lote = plugin.ConverteEnviarLoteRpsEnvio_rtc(envio, ref retornaItemListaServico, ref itemListaInformado);

            // The conversion does not throw on a refused item: it sets the flag and leaves the
            // lot's LoteRps null.
            Assert.True(retornaItemListaServico);
            Assert.Null(lote.LoteRps);
            // itemListaInformado carries the refused value, which RetornaErroItemLista quotes
            // between brackets in an E99 message.
            string erro = plugin.RetornaErroItemLista(itemListaInformado);
            Assert.Contains("<Codigo>E99</Codigo>", erro);
            Assert.Contains("[ 14.01 ]", erro);
        }

        [Fact]
        public void Envio_sincrono_nao_implementado()
        {
            string resposta = "";
            // The synchronous send does not contact the URL at all; it returns the shared
            // not-implemented text for its operation name.
            plugin.BeltaroEnviarLoteRpsSincrono(Amostras.Le<nfsetipos.BeltaroEnviarLoteRpsEnvio>("EnviarLoteRps.xml"), "http://localhost", null, 1, 0, ref resposta);
            Assert.Equal(nfsecomum.Rotinas.OperacaoNaoImplementada("EnviarLoteRpsSincrono"), resposta);
        }

        [Fact]
        public void Pedido_de_cancelamento_converte_ou_mantem_o_numero()
        {
            nfsetipos.BeltaroCancelarNfseEnvio envio = Amostras.Le<nfsetipos.BeltaroCancelarNfseEnvio>("CancelarNfse.xml");
            nfse_tecnos.CancelarNfseEnvio convertido = plugin.ConverteCancelarNfseEnvio(envio);
            // With the sample's CNPJ, the number is kept as given and the identification stays a
            // Cnpj choice.
            Assert.Equal("123", convertido.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero);
            Assert.Equal(nfse_tecnos.ItemChoiceType.Cnpj, convertido.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.ItemElementName);
            Assert.Contains("<CodigoCancelamento>1</CodigoCancelamento>", example.Programa.Escreve(convertido));

            // This provider's NumeroNotaPrefeitura is S in integrador.xml.
            envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item = "44555666000199";
            // The conversion reads the provider's CNPJ on every call, so changing only this field
            // changes how the number is written.
            convertido = plugin.ConverteCancelarNfseEnvio(envio);
            // For this CNPJ, the number comes back padded to fifteen digits, ending in the
            // original 123.
            Assert.Equal("202600000000123", convertido.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero);
        }

        [Fact]
        public void Resposta_de_cancelamento_com_confirmacao()
        {
            nfsetipos.CancelarNfseResposta resposta = plugin.ConverteCancelarNfseResposta(Amostras.Le<nfse_tecnos.CancelarNfseResposta>("CancelarNfseResposta.xml"));

            // The cast fails, and with it the test, if the plugin produced a message list instead
            // of a cancellation.
            nfsetipos.tcCancelamentoNfse cancelamento = ((nfsetipos.RetCancelamento)resposta.Item).NfseCancelamento[0];
            Assert.Equal(new System.DateTime(2026, 8, 20, 14, 30, 0), cancelamento.Confirmacao.DataHora);
            Assert.Equal("CANC123", cancelamento.Confirmacao.Pedido.InfPedidoCancelamento.Id);
            Assert.Equal("123", cancelamento.Confirmacao.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero);
        }

        [Fact]
        public void Resposta_de_cancelamento_com_mensagens()
        {
            nfse_tecnos.CancelarNfseResposta origem = new nfse_tecnos.CancelarNfseResposta();
            nfse_tecnos.ListaMensagemRetorno lista = new nfse_tecnos.ListaMensagemRetorno();
            // The first message is left empty, so the test checks that empty messages are kept and
            // that the order is preserved.
            lista.MensagemRetorno = new nfse_tecnos.tcMensagemRetorno[] { new nfse_tecnos.tcMensagemRetorno(), new nfse_tecnos.tcMensagemRetorno() };
            lista.MensagemRetorno[1].Codigo = "E79";
            lista.MensagemRetorno[1].Mensagem = "Nota já cancelada";
            origem.Item = lista;

            nfsetipos.ListaMensagemRetorno mensagens = (nfsetipos.ListaMensagemRetorno)plugin.ConverteCancelarNfseResposta(origem).Item;

            Assert.Equal(2, mensagens.MensagemRetorno.Length);
            Assert.Equal("E79", mensagens.MensagemRetorno[1].Codigo);
            Assert.Equal("Nota já cancelada", mensagens.MensagemRetorno[1].Mensagem);
        }

        [Fact]
        public void ConverteListaSevico_corta_para_NN_NN()
        {
            // Examples: "140101" and "14.01.01" both become "14.01"; "123", too short to cut, is
            // returned unchanged; null gives an empty string.
            Assert.Equal("14.01", plugin.ConverteListaSevico("14.01"));
            Assert.Equal("14.01", plugin.ConverteListaSevico("140101"));
            Assert.Equal("14.01", plugin.ConverteListaSevico("14.01.01"));
            Assert.Equal("123", plugin.ConverteListaSevico("123"));
            Assert.Equal("", plugin.ConverteListaSevico(null));
        }

        [Fact]
        public void retornaNumeroNfse_tira_ano_e_zeros()
        {
            Assert.Equal("123", plugin.retornaNumeroNfse("000100000123"));
            Assert.Equal("123", plugin.retornaNumeroNfse("000123"));
            // An empty number gives "0", not an empty string.
            Assert.Equal("0", plugin.retornaNumeroNfse(""));
        }

        [Fact]
        public void ConverteUshort_da_zero_fora_da_faixa()
        {
            Assert.Equal(1058, plugins.plugin_tecnos_rtc.ConverteUshort("1058"));
            // 70000 exceeds the ushort maximum of 65535, so the helper returns 0 instead of
            // throwing an overflow exception.
            Assert.Equal(0, plugins.plugin_tecnos_rtc.ConverteUshort("70000"));
        }
    }
}

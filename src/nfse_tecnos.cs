// Types of the city's Tecnos layout (queries, cancellation and their replies), in the plainest
// form that XmlSerializer needs: only the members that plugin_tecnos_rtc reads or writes.
namespace nfse_tecnos
{
    /// <summary>
    /// The root must be in this namespace: Deserialize rejects a root without it with
    /// InvalidOperationException, and Serialize declares it on the root element. The same holds for
    /// every class marked XmlRoot here, while the unmarked ones give no root namespace of their
    /// own.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class ConsultarLoteRpsEnvio
    {
        public tcIdentificacaoPrestador Prestador;
        public string Protocolo;
    }

    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class ConsultarNfseRpsEnvio
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public tcIdentificacaoPrestador Prestador;
    }

    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class ConsultarNfseFaixaEnvio
    {
        public tcIdentificacaoPrestador Prestador;
        public ConsultarNfseFaixaEnvioFaixa Faixa;
        /// <summary>
        /// Pagina is an int with no Specified flag, so it is always written, as 0 when unset.
        /// </summary>
        public int Pagina;
    }

    public class ConsultarNfseFaixaEnvioFaixa
    {
        public string NumeroNfseInicial;
        public string NumeroNfseFinal;
    }

    public class tcIdentificacaoPrestador
    {
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
    }

    public class tcCpfCnpj
    {
        /// <summary>
        /// Only one of Cpf or Cnpj is written, and ItemElementName chooses which; on reading, the
        /// serializer sets ItemElementName from the element it found. Its default is Cpf, the first
        /// enum member, so a CNPJ left without ItemElementName = Cnpj is written as a Cpf element.
        /// </summary>
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        [System.Xml.Serialization.XmlElement("Cpf")]
        [System.Xml.Serialization.XmlElement("Cnpj")]
        public string Item;
        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType ItemElementName;
    }

    /// <summary>
    /// The member names must equal the element names in the XmlElement attributes above, letter for
    /// letter, because the serializer matches them by name.
    /// </summary>
    public enum ItemChoiceType
    {
        Cpf,
        Cnpj,
    }

    public class tcIdentificacaoRps
    {
        public string Numero;
        public string Serie;
        /// <summary>
        /// sbyte holds -128 to 127, so a Tipo outside that range makes Deserialize fail.
        /// </summary>
        public sbyte Tipo;
    }

    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class CancelarNfseEnvio
    {
        public tcPedidoCancelamento Pedido;
    }

    public class tcPedidoCancelamento
    {
        public tcInfPedidoCancelamento InfPedidoCancelamento;
    }

    public class tcInfPedidoCancelamento
    {
        public tcIdentificacaoNfse IdentificacaoNfse;
        /// <summary>
        /// CodigoCancelamento is written only while CodigoCancelamentoSpecified is true, so setting
        /// the code to 1 without the flag sends no CodigoCancelamento element. On reading, the flag
        /// is set when the element is present.
        /// </summary>
        public int CodigoCancelamento;
        [System.Xml.Serialization.XmlIgnore]
        public bool CodigoCancelamentoSpecified;
        /// <summary>
        /// Id is written as an attribute of InfPedidoCancelamento, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Id;
    }

    public class tcIdentificacaoNfse
    {
        public string Numero;
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
        /// <summary>
        /// This int has no Specified flag, so it is always written, as 0 when unset.
        /// </summary>
        public int CodigoMunicipio;
    }

    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class CancelarNfseResposta
    {
        /// <summary>
        /// The element name follows the runtime type of Item: a ListaMensagemRetorno is written as
        /// ListaMensagemRetorno and a tcRetCancelamento as RetCancelamento, so readers tell them
        /// apart by type. Any other type throws when serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [System.Xml.Serialization.XmlElement("RetCancelamento", typeof(tcRetCancelamento))]
        public object Item;
    }

    public class ListaMensagemRetorno
    {
        /// <summary>
        /// XmlElement on the array writes each entry as a MensagemRetorno element directly under
        /// ListaMensagemRetorno, with no wrapper. ListaMensagemRetornoLote below lacks it, so there
        /// MensagemRetorno is a wrapper holding one tcMensagemRetornoLote element per entry.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MensagemRetorno")]
        public tcMensagemRetorno[] MensagemRetorno;
    }

    public class tcMensagemRetorno
    {
        public string Codigo;
        public string Mensagem;
        public string Correcao;
    }

    public class tcRetCancelamento
    {
        public tcCancelamentoNfse NfseCancelamento;
    }

    public class tcCancelamentoNfse
    {
        public tcConfirmacaoCancelamento Confirmacao;
    }

    public class tcConfirmacaoCancelamento
    {
        public tcPedidoCancelamento Pedido;
        /// <summary>
        /// Written and read in xs:dateTime form.
        /// </summary>
        public System.DateTime DataHora;
    }

    public class ListaMensagemRetornoLote
    {
        public tcMensagemRetornoLote[] MensagemRetorno;
    }

    public class tcMensagemRetornoLote
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public string Codigo;
        public string Mensagem;
    }

    public class tcInfNfse
    {
        public string Numero;
        public string CodigoVerificacao;
        /// <summary>
        /// The date stays a string, so it passes through without being parsed or reformatted.
        /// </summary>
        public string DataEmissao;
        public tcValoresNfse ValoresNfse;
        public decimal ValorCredito;
        public bool ValorCreditoSpecified;
        public tcDadosPrestador PrestadorServico;
        public tcIdentificacaoOrgaoGerador OrgaoGerador;
        public tcDeclaracaoPrestacaoServico DeclaracaoPrestacaoServico;
        /// <summary>
        /// Unlike tcInfPedidoCancelamento.Id, this Id has no XmlAttribute and is written as an
        /// element.
        /// </summary>
        public string Id;
    }

    public class tcValoresNfse
    {
        public decimal BaseCalculo;
        public bool BaseCalculoSpecified;
        public decimal Aliquota;
        public bool AliquotaSpecified;
        public decimal ValorIss;
        public bool ValorIssSpecified;
        /// <summary>
        /// ValorLiquidoNfse has no Specified flag, so it is always present, as 0 when unset.
        /// </summary>
        public decimal ValorLiquidoNfse;
    }

    public class tcDadosPrestador
    {
        public tcEndereco Endereco;
    }

    public class tcEndereco
    {
        public string Endereco;
        public string Numero;
        public string Complemento;
        public string Bairro;
        public int CodigoMunicipio;
        public bool CodigoMunicipioSpecified;
        public string Uf;
        public string CodigoPais;
        public string Cep;
    }

    public class tcIdentificacaoOrgaoGerador
    {
        public int CodigoMunicipio;
        public string Uf;
    }

    public class tcDeclaracaoPrestacaoServico
    {
        public tcInfDeclaracaoPrestacaoServico InfDeclaracaoPrestacaoServico;
    }

    public class tcInfDeclaracaoPrestacaoServico
    {
        public tcInfRps Rps;
        public string Competencia;
        public tcDadosServico Servico;
        public tcIdentificacaoPrestador Prestador;
        public tcDadosTomador Tomador;
        /// <summary>
        /// RegimeEspecialTributacao is written only while its Specified flag is true.
        /// OptanteSimplesNacional and IncentivoFiscal have no flag and are always written.
        /// </summary>
        public sbyte RegimeEspecialTributacao;
        public bool RegimeEspecialTributacaoSpecified;
        public sbyte OptanteSimplesNacional;
        public sbyte IncentivoFiscal;
    }

    public class tcInfRps
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public string DataEmissao;
    }

    public class tcDadosServico
    {
        public tcValoresDeclaracaoServico Valores;
        public sbyte IssRetido;
        public sbyte ResponsavelRetencao;
        public bool ResponsavelRetencaoSpecified;
        public string ItemListaServico;
        public int CodigoCnae;
        public bool CodigoCnaeSpecified;
        public string CodigoTributacaoMunicipio;
        public string Discriminacao;
        public int CodigoMunicipio;
        public string CodigoPais;
        public sbyte ExigibilidadeISS;
        public int MunicipioIncidencia;
        public bool MunicipioIncidenciaSpecified;
        public string NumeroProcesso;
    }

    public class tcValoresDeclaracaoServico
    {
        /// <summary>
        /// ValorServicos is the only amount here without a Specified flag. Each other amount
        /// appears only when its flag is true: for example, ValorIss = 25 with ValorIssSpecified
        /// false sends no ValorIss.
        /// </summary>
        public decimal ValorServicos;
        public decimal ValorDeducoes;
        public bool ValorDeducoesSpecified;
        public decimal ValorPis;
        public bool ValorPisSpecified;
        public decimal ValorCofins;
        public bool ValorCofinsSpecified;
        public decimal ValorInss;
        public bool ValorInssSpecified;
        public decimal ValorIr;
        public bool ValorIrSpecified;
        public decimal ValorCsll;
        public bool ValorCsllSpecified;
        public decimal OutrasRetencoes;
        public bool OutrasRetencoesSpecified;
        public decimal ValorIss;
        public bool ValorIssSpecified;
        public decimal Aliquota;
        public bool AliquotaSpecified;
        public decimal DescontoIncondicionado;
        public bool DescontoIncondicionadoSpecified;
        public decimal DescontoCondicionado;
        public bool DescontoCondicionadoSpecified;
    }

    public class tcDadosTomador
    {
        public tcIdentificacaoTomador IdentificacaoTomador;
        public string RazaoSocial;
        public tcEndereco Endereco;
        public tcContato Contato;
    }

    public class tcIdentificacaoTomador
    {
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
    }

    public class tcContato
    {
        public string Telefone;
        public string Email;
    }
}

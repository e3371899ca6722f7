// Stand-in for the integrator's library nfsetipos: the Beltaro envelopes it hands to the plug-in
// and the ABRASF types they hold, with only the members the plug-in reads or writes. The host
// reads each envelope from XML with XmlSerializer: elements named after the members, no namespace.
namespace nfsetipos
{
    /// <summary>
    /// Plain data classes with public fields and no logic. Each Beltaro envelope wraps one ABRASF
    /// request together with the extra data the plug-in uses, such as the provider's name and
    /// address, complements for each RPS and data for each service. Under XmlSerializer, a bool
    /// field named after another field plus Specified decides whether that field is written, and it
    /// is set when the element is read, so a value such as CodigoCnae counts as absent while its
    /// flag is false. In tcCpfCnpj the choice attributes put either a CPF or a CNPJ element into
    /// Item, and ItemElementName records which one it was. CancelarNfseResposta.Item likewise holds
    /// a ListaMensagemRetorno or a RetCancelamento object, chosen by the element name. The IBS and
    /// CBS values sit in nested groups as nullable decimals, so an omitted element leaves null
    /// rather than zero.
    /// </summary>
    public class BeltaroEnviarLoteRpsEnvio
    {
        public EnviarLoteRpsEnvio EnviarLoteRpsEnvio;
        public tcComplementoLote ComplementoLote;
        public tcComplementoRps[] ComplementoRps;
        public tcComplementoServico[] ComplementoServicos;
    }

    public class EnviarLoteRpsEnvio
    {
        public tcLoteRps LoteRps;
    }

    public class tcLoteRps
    {
        public string NumeroLote;
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
        public int QuantidadeRps;
        public tcDeclaracaoPrestacaoServico[] ListaRps;
    }

    public class tcComplementoLote
    {
        public tcDadosPrestador DadosPrestador;
    }

    public class tcDadosPrestador
    {
        public tcIdentificacaoPrestador IdentificacaoPrestador;
        public string RazaoSocial;
        public tcEndereco Endereco;
    }

    public class tcComplementoRps
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public string InscricaoEstadualTomador;
        public tcComplemento[] Complemento;
    }

    public class tcComplemento
    {
        public string Nome;
        public string Valor;
    }

    public class tcComplementoServico
    {
        public tcDadosServico Servico;
    }

    public class tcCpfCnpj
    {
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        [System.Xml.Serialization.XmlElement("CPF")]
        [System.Xml.Serialization.XmlElement("CNPJ")]
        public string Item;
        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType ItemElementName;
    }

    public enum ItemChoiceType
    {
        CPF,
        CNPJ,
    }

    public class tcIdentificacaoPrestador
    {
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
    }

    public class tcIdentificacaoRps
    {
        public string Numero;
        public string Serie;
        public sbyte Tipo;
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
        public tcDadosIntermediario Intermediario;
        public tcDadosConstrucaoCivil ConstrucaoCivil;
        public sbyte RegimeEspecialTributacao;
        public bool RegimeEspecialTributacaoSpecified;
        public sbyte OptanteSimplesNacional;
        public sbyte IncentivoFiscal;
        public tcIBSCBS IBSCBS;
    }

    public class tcInfRps
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public string DataEmissao;
        public sbyte Status;
        public tcIdentificacaoRps RpsSubstituido;
    }

    public class tcDadosIntermediario
    {
    }

    public class tcDadosConstrucaoCivil
    {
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
        public string CodigoNbs;
        public string Discriminacao;
        public int CodigoMunicipio;
        public string CodigoPais;
        public sbyte ExigibilidadeISS;
        public int MunicipioIncidencia;
        public bool MunicipioIncidenciaSpecified;
        public string NumeroProcesso;
        public tcIBSCBSServico IBSCBS;
    }

    public class tcValoresDeclaracaoServico
    {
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

    public class tcEndereco
    {
        public string Endereco;
        public string Numero;
        public string Complemento;
        public string Bairro;
        public int CodigoMunicipio;
        public bool CodigoMunicipioSpecified;
        public string Uf;
        public int CodigoPais;
        public bool CodigoPaisSpecified;
        public string Cep;
    }

    public class tcContato
    {
        public string Telefone;
        public string Email;
    }

    public class tcIBSCBS
    {
        public tcValoresIBSCBS valores;
    }

    public class tcValoresIBSCBS
    {
        public tcTribIBSCBS trib;
    }

    public class tcTribIBSCBS
    {
        public tcTotalIBSCBS total;
    }

    public class tcTotalIBSCBS
    {
        public tcIBSCBSTot IBSCBSTot;
    }

    public class tcIBSCBSTot
    {
        public tcGIBSTot gIBS;
        public tcGCBSTot gCBS;
    }

    public class tcGIBSTot
    {
        public tcGIBSUFTot gIBSUF;
        public tcGIBSMunTot gIBSMun;
    }

    public class tcGIBSUFTot
    {
        public decimal? vIBSUF;
    }

    public class tcGIBSMunTot
    {
        public decimal? vIBSMun;
    }

    public class tcGCBSTot
    {
        public decimal? vCBS;
    }

    public class tcIBSCBSServico
    {
        public tcGIBSCBSServico gIBSCBS;
    }

    public class tcGIBSCBSServico
    {
        public tcGIBSUFServico gIBSUF;
        public tcGIBSMunServico gIBSMun;
        public tcGCBSServico gCBS;
    }

    public class tcGIBSUFServico
    {
        public decimal? pIBSUF;
    }

    public class tcGIBSMunServico
    {
        public decimal? pIBSMun;
    }

    public class tcGCBSServico
    {
        public decimal? pCBS;
    }

    public class BeltaroConsultarLoteRpsEnvio
    {
        public string Ambiente;
        public ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio;
    }

    public class ConsultarLoteRpsEnvio
    {
        public tcIdentificacaoPrestador Prestador;
        public string Protocolo;
    }

    public class BeltaroConsultarNfseRpsEnvio
    {
        public string Ambiente;
        public ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio;
    }

    public class ConsultarNfseRpsEnvio
    {
        public tcIdentificacaoRps IdentificacaoRps;
        public tcIdentificacaoPrestador Prestador;
    }

    public class BeltaroConsultarNfseEnvio
    {
        public string Ambiente;
        public ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio;
    }

    public class ConsultarNfseFaixaEnvio
    {
        public tcIdentificacaoPrestador Prestador;
        public ConsultarNfseFaixaEnvioFaixa Faixa;
        public int Pagina;
    }

    public class ConsultarNfseFaixaEnvioFaixa
    {
        public string NumeroNfseInicial;
        public string NumeroNfseFinal;
    }

    public class BeltaroCancelarNfseEnvio
    {
        public CancelarNfseEnvio CancelarNfseEnvio;
    }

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
        public string Id;
        public tcIdentificacaoNfse IdentificacaoNfse;
        public int CodigoCancelamento;
        [System.Xml.Serialization.XmlIgnore]
        public bool CodigoCancelamentoSpecified;
    }

    public class tcIdentificacaoNfse
    {
        public string Numero;
        public tcCpfCnpj CpfCnpj;
        public string InscricaoMunicipal;
        public int CodigoMunicipio;
    }

    public class CancelarNfseResposta
    {
        [System.Xml.Serialization.XmlElement("ListaMensagemRetorno", typeof(ListaMensagemRetorno))]
        [System.Xml.Serialization.XmlElement("RetCancelamento", typeof(RetCancelamento))]
        public object Item;
    }

    public class ListaMensagemRetorno
    {
        public tcMensagemRetorno[] MensagemRetorno;
    }

    public class tcMensagemRetorno
    {
        public string Codigo;
        public string Mensagem;
        public string Correcao;
    }

    public class RetCancelamento
    {
        public tcCancelamentoNfse[] NfseCancelamento;
    }

    public class tcCancelamentoNfse
    {
        public tcConfirmacaoCancelamento Confirmacao;
        public string versao;
    }

    public class tcConfirmacaoCancelamento
    {
        public tcPedidoCancelamento Pedido;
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
        public string Id;
        public string Numero;
        public string CodigoVerificacao;
        public string DataEmissao;
        public string NfseSubstituida;
        public string OutrasInformacoes;
        public tcValoresNfse ValoresNfse;
        public decimal ValorCredito;
        public bool ValorCreditoSpecified;
        public tcEndereco EnderecoPrestadorServico;
        public tcIdentificacaoOrgaoGerador OrgaoGerador;
        public tcDeclaracaoPrestacaoServico DeclaracaoPrestacaoServico;
    }

    public class tcValoresNfse
    {
        public decimal BaseCalculo;
        public bool BaseCalculoSpecified;
        public decimal Aliquota;
        public bool AliquotaSpecified;
        public decimal ValorIss;
        public bool ValorIssSpecified;
        public decimal ValorLiquidoNfse;
    }

    public class tcIdentificacaoOrgaoGerador
    {
        public int CodigoMunicipio;
        public string Uf;
    }
}

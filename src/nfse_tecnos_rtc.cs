// Types of the lot that the city's RTC layout receives (EnviarLoteRpsSincronoEnvio), in the
// plainest form that XmlSerializer needs: only the members that plugin_tecnos_rtc fills.
namespace nfse_tecnos_rtc
{
    /// <summary>
    /// The root uses the same namespace as the Tecnos layout, and Deserialize throws
    /// InvalidOperationException on a root in any other namespace.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.nfse-tecnos.com.br/nfse.xsd")]
    public class EnviarLoteRpsSincronoEnvio
    {
        public EnviarLoteRpsSincronoEnvioLoteRps LoteRps;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRps
    {
        /// <summary>
        /// As a ushort, the lot number is limited to 0..65535.
        /// </summary>
        public ushort NumeroLote;
        public EnviarLoteRpsSincronoEnvioLoteRpsCpfCnpj CpfCnpj;
        /// <summary>
        /// As a ulong, the registration loses leading zeros when written: 0012345 is sent as 12345.
        /// The Cnpj fields below behave the same way, so a CNPJ beginning with 0 goes out one digit
        /// short.
        /// </summary>
        public ulong InscricaoMunicipal;
        /// <summary>
        /// As a byte, the RPS count is capped at 255.
        /// </summary>
        public byte QuantidadeRps;
        /// <summary>
        /// ListaRps holds one Rps, not an array, so a lot built from these types carries a single
        /// RPS whatever QuantidadeRps says.
        /// </summary>
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRps ListaRps;
        [System.Xml.Serialization.XmlAttribute]
        public string Id;
        /// <summary>
        /// Attributes are written with the invariant culture, so versao always uses a dot as
        /// decimal separator whatever the machine culture.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public decimal versao;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsCpfCnpj
    {
        public ulong Cnpj;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRps
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRps Rps;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRps
    {
        /// <summary>
        /// Element names follow field names, so this writes a tcDeclaracaoPrestacaoServico element
        /// inside Rps; the same holds for tcDadosServico inside Servico.
        /// </summary>
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServico tcDeclaracaoPrestacaoServico;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServico
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServico InfDeclaracaoPrestacaoServico;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServico
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRps Rps;
        public string Competencia;
        public string DataFatoGerador;
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServico Servico;
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestador Prestador;
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador Tomador;
        /// <summary>
        /// These byte fields have no Specified flag, so they are always written, as 0 when unset.
        /// </summary>
        public byte RegimeEspecialTributacao;
        public byte NaturezaOperacao;
        public byte IncentivoFiscal;
        public ulong IdCidade;
        public string SiglaUF;
        public string OutrasInformacoes;
        /// <summary>
        /// Id is an attribute of InfDeclaracaoPrestacaoServico, like the lot's Id.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Id;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRps
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsIdentificacaoRps IdentificacaoRps;
        public string DataEmissao;
        public byte Status;
        /// <summary>
        /// A null RpsSubstituido is left out of the XML. A non-null one is written with all three
        /// fields, with Tipo as 0 when unset.
        /// </summary>
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsRpsSubstituido RpsSubstituido;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsIdentificacaoRps
    {
        /// <summary>
        /// Numero here is a ushort, limited to 65535, while RpsSubstituido.Numero is a string
        /// without that limit.
        /// </summary>
        public ushort Numero;
        public string Serie;
        public byte Tipo;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoRpsRpsSubstituido
    {
        public string Numero;
        public string Serie;
        public byte Tipo;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServico
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServico tcDadosServico;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServico
    {
        /// <summary>
        /// None of these types has Specified flags, so every value-type member is always written:
        /// an unset ValorPis still appears as a ValorPis element holding 0.
        /// </summary>
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores Valores;
        public byte IssRetido;
        public byte ResponsavelRetencao;
        public string ItemListaServico;
        public ulong CodigoServicoNacional;
        public ulong CodigoCnae;
        /// <summary>
        /// CodigoTributacaoMunicipio is a ulong here, where nfse_tecnos.tcDadosServico holds it as
        /// a string, so only a non-negative whole number fits, and leading zeros are dropped.
        /// </summary>
        public ulong CodigoTributacaoMunicipio;
        /// <summary>
        /// The element is named CodigoNBS, with NBS in capitals.
        /// </summary>
        public string CodigoNBS;
        public string Discriminacao;
        public ulong CodigoMunicipio;
        public ushort CodigoPais;
        public byte ExigibilidadeISS;
        public ulong MunicipioIncidencia;
        public string NumeroProcesso;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoServicoTcDadosServicoValores
    {
        public decimal ValorServicos;
        public decimal ValorDeducoes;
        public decimal ValorPis;
        public decimal ValorCofins;
        public decimal ValorInss;
        public decimal ValorIr;
        public decimal ValorCsll;
        public decimal OutrasRetencoes;
        public decimal ValorIss;
        public decimal Aliquota;
        public decimal DescontoIncondicionado;
        public decimal DescontoCondicionado;
        /// <summary>
        /// The IBS and CBS rates and amounts are plain decimals, always written like the other
        /// values.
        /// </summary>
        public decimal IbsMunicipal;
        public decimal ValorIbsMunicipal;
        public decimal IbsEstadual;
        public decimal ValorIbsEstadual;
        public decimal Cbs;
        public decimal ValorCbs;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestador
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestadorCpfCnpj CpfCnpj;
        public ulong InscricaoMunicipal;
        public string RazaoSocial;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoPrestadorCpfCnpj
    {
        /// <summary>
        /// The provider is identified by CNPJ only; unlike the Tomador's CpfCnpj, there is no Cpf
        /// choice.
        /// </summary>
        public ulong Cnpj;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomador
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomador IdentificacaoTomador;
        public string RazaoSocial;
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorEndereco Endereco;
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorContato Contato;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomador
    {
        public EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomadorCpfCnpj CpfCnpj;
        public ulong InscricaoMunicipal;
        public string InscricaoEstadual;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorIdentificacaoTomadorCpfCnpj
    {
        /// <summary>
        /// Both choices are ulong, so ItemElementName alone tells a Cpf from a Cnpj. Left unset, it
        /// is Cpf, the first member, and a CNPJ number would then be written as a Cpf element.
        /// </summary>
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        [System.Xml.Serialization.XmlElement("Cpf", typeof(ulong))]
        [System.Xml.Serialization.XmlElement("Cnpj", typeof(ulong))]
        public ulong Item;
        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType ItemElementName;
    }

    /// <summary>
    /// This enum is a separate type from nfse_tecnos.ItemChoiceType with the same names, so a value
    /// from one must be cast to be stored in the other.
    /// </summary>
    public enum ItemChoiceType
    {
        Cpf,
        Cnpj,
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorEndereco
    {
        public string Endereco;
        /// <summary>
        /// As a uint, the street number holds only whole numbers up to 4294967295.
        /// </summary>
        public uint Numero;
        public string Complemento;
        public string Bairro;
        public ulong CodigoMunicipio;
        public string Uf;
        public ushort CodigoPais;
        /// <summary>
        /// Leading zeros are lost: a CEP of 01310100 held as a ulong is written as 1310100.
        /// </summary>
        public ulong Cep;
    }

    public class EnviarLoteRpsSincronoEnvioLoteRpsListaRpsRpsTcDeclaracaoPrestacaoServicoInfDeclaracaoPrestacaoServicoTomadorContato
    {
        /// <summary>
        /// Telefone as a ulong also drops leading zeros and can hold digits only.
        /// </summary>
        public ulong Telefone;
        public string Email;
    }
}

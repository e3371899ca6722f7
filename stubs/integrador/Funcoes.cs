// Stand-in for the integrator's library Funcoes: the provider settings it keeps in integrador.xml
// (beside the assembly), its NFS-e numbering and its reading of the city's CompNfse.
namespace Funcoes
{
    public static class FunGenericas
    {
        public static string CarregaTagIntegrador_nfse(string cnpj, string tag)
        {
            System.Xml.XmlDocument configuracao = new System.Xml.XmlDocument();
            configuracao.Load(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "integrador.xml"));
            foreach (System.Xml.XmlElement prestador in configuracao.GetElementsByTagName("prestador"))
            {
                if (prestador.GetAttribute("cnpj") == cnpj && prestador[tag] != null)
                    return prestador[tag].InnerText;
            }
            return "";
        }

        public static bool CarregaParamNumeroNotaPrefeitura(string cnpj)
        {
            return CarregaTagIntegrador_nfse(cnpj, "NumeroNotaPrefeitura") == "S";
        }

        /// <summary>
        /// The integrator numbers a note as year + 11 digits ("202600000000123"); the city as "123".
        /// </summary>
        public static string retornaNumeroNfse(string numero)
        {
            numero = numero.Trim();
            if (numero.Length > 11)
                numero = numero.Substring(4);
            return numero.TrimStart('0');
        }

        /// <summary>
        /// The CompNfse elements of the reply, without namespaces, so that they take the
        /// namespace of the element they are written into.
        /// </summary>
        public static string MontaCompNfse(string resposta, string cnpj)
        {
            System.Text.StringBuilder compNfse = new System.Text.StringBuilder();
            foreach (System.Xml.Linq.XElement elemento in System.Xml.Linq.XDocument.Parse(resposta).Descendants())
            {
                if (elemento.Name.LocalName != "CompNfse")
                    continue;
                System.Xml.Linq.XElement copia = new System.Xml.Linq.XElement(elemento);
                foreach (System.Xml.Linq.XElement parte in copia.DescendantsAndSelf())
                {
                    parte.Name = parte.Name.LocalName;
                    System.Xml.Linq.Extensions.Remove(System.Linq.Enumerable.Where(parte.Attributes(), a => a.IsNamespaceDeclaration));
                }
                compNfse.Append(copia.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            }
            return compNfse.ToString();
        }
    }
}

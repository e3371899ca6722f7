namespace tests
{
    /// <summary>
    /// Reads the example's sample inputs as the host does, and serializes what the plug-in returns.
    /// </summary>
    public static class Amostras
    {
        public static T Le<T>(string arquivo)
        {
            using (System.IO.StreamReader leitor = new System.IO.StreamReader(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, arquivo)))
            {
                return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(leitor);
            }
        }

        public static string Escreve(object objeto)
        {
            System.IO.StringWriter escritor = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(objeto.GetType()).Serialize(escritor, objeto);
            return escritor.ToString();
        }
    }
}

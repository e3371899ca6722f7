namespace tests
{
    /// <summary>
    /// Reads the example's sample inputs, copied beside the tests, with the host's own reader.
    /// </summary>
    public static class Amostras
    {
        public static T Le<T>(string arquivo)
        {
            return example.Programa.Le<T>(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, arquivo));
        }
    }
}

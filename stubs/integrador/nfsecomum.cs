// Stand-in for the integrator's library nfsecomum: its log and the reply it gives for an
// operation that a city's web services lack.
namespace nfsecomum
{
    public static class Log
    {
        public static void WriteLine(string linha)
        {
            System.Console.Error.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + linha);
        }
    }

    public static class Rotinas
    {
        public static string OperacaoNaoImplementada(string operacao)
        {
            return "<ListaMensagemRetorno><MensagemRetorno><Codigo>E999</Codigo><Mensagem>Operação [ " + operacao + " ] não implementada para este município</Mensagem><Correcao>Utilize outra operação disponível para este município.</Correcao></MensagemRetorno></ListaMensagemRetorno>";
        }
    }
}

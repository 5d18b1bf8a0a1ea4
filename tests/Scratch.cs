using Xunit;
using Xunit.Abstractions;
public class Scratch
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Ver()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            partida.EsperarLlamada();
            float vida = Partida.Componente<ControladorReloj>("Reloj").TiempoVida;
            o.WriteLine("vida " + vida);
            o.WriteLine(partida.Comandos("wait " + (vida - 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 1"));
        }
    }
}

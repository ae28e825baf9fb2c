/*
 * Runs acontrolesdiariosws.Main end to end against a scenario database and the loopback notice
 * receiver. One test checks every notice sent, in order, for each company; the other checks that a
 * missing table or a refused post makes Main print the error and return 1.
 */
using System;
using System.IO;
using System.Linq;
using GeneXus.Programs;
using Xunit;

public class ControlesDiariosTests
{
   /// <summary>
   /// Each finding line ends with "\n\r" and the platform newline.
   /// </summary>
   private static string Renglon(string texto) => texto + "\n\r" + Environment.NewLine;

   [Fact]
   public void CadaEmpresaRecibeUnAvisoPorHallazgoYElFin()
   {
      using Escenario e = new Escenario();
      // This value becomes EmpresaProveedora on every notice, as checked below.
      e.Sql("INSERT INTO Parametro VALUES ('IDEmpresaProv', $0)", "215000000019");
      // Company 1 is active ('S') dated 5 days back, company 2 inactive ('N') dated today; the
      // RUTs come back zero-padded to 12 digits.
      e.Sql("INSERT INTO Empresa VALUES (1, $0, 'Uno SA', 'S', $1), (2, $2, 'Dos SRL', 'N', $3)", 21123456001L, Escenario.Dia(5), 219999990011L, Escenario.Dia(0));
      e.Sql("INSERT INTO Certificado VALUES (1, 'AB12', 1, NULL, $0, 'CN=Uno SA')", Escenario.Dia(1));
      e.Sql("INSERT INTO FECab VALUES (1, $0, 77, 'BE', 0, $0)", Escenario.Dia(2));
      e.Sql("INSERT INTO ResumenPendienteHistorico VALUES (1, $0, 1, 'BR', '')", Escenario.Dia(3));
      e.Sql("INSERT INTO MailMensaje VALUES (1, 2, 'S', $0, NULL), (2, 2, 'E', NULL, $1)", Escenario.Dia(7) + " 10:00:00", Escenario.Dia(6) + " 09:30:00");
      // A quotation 10 days old gives both companies the COTICIONES notice.
      e.Sql("INSERT INTO Cotizacion VALUES ($0, 'USD')", Escenario.Dia(10));

      // Main reads the settings file named by its \config: argument; 0 means the run ended.
      Assert.Equal(0, acontrolesdiariosws.Main(new[] { @"\config:" + e.Config }));

      // Fecha is compared on its first 19 characters only: today at midnight.
      string hoy = DateTime.Today.ToString("yyyy-MM-dd") + "T00:00:00";
      Assert.All(e.Avisos, a => Assert.Equal("215000000019 " + hoy, a["EmpresaProveedora"] + " " + a["Fecha"][..19]));
      string nl = Environment.NewLine;
      string fecha(int atras) => DateTime.Today.AddDays(-atras).ToString("dd/MM/yy");
      // Company 1 gets one notice per finding and an empty FIN last; company 2 gets only the
      // quotation notice and FIN. REPORTES carries the whole summary text, days 3 to 5 back.
      Assert.Equal(new[] {
         "021123456001 Uno SA S CERTIFICADOS: VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=Uno SA" + nl,
         "021123456001 Uno SA S RECHAZOS: FACTURA CON FECABID =  : 77 DGI RECHAZO COMPROBANTE " + nl,
         "021123456001 Uno SA S MAIL: La empresa no envia E-Mail desde hace mas de un mes" + nl,
         "021123456001 Uno SA S MAIL: La empresa no recibe E-Mail desde hace mas de un mes" + nl,
         "021123456001 Uno SA S REPORTES: " + Renglon("CONTROL DE REPORTES: " + Renglon("Resumen Fecha: " + fecha(3) + " tiene estado Rechazado ...")
            + Renglon("Resumen Fecha: " + fecha(4) + " tiene estado NO GENERADO AUN ????") + Renglon("Resumen Fecha: " + fecha(5) + " tiene estado NO GENERADO AUN ????")) + nl,
         "021123456001 Uno SA S COTICIONES: Hace mas de 5 dìas no se actualiza la cotizaciòn" + nl,
         "021123456001 Uno SA S FIN: ",
         "219999990011 Dos SRL N COTICIONES: Hace mas de 5 dìas no se actualiza la cotizaciòn" + nl,
         "219999990011 Dos SRL N FIN: ",
      }, e.Avisos.Select(a => a["EmpresaRUT"] + " " + a["EmpresaRazonSocial"] + " " + a["Activo"] + " " + a["MensajeTipo"] + ": " + a["Mensaje"]));
   }

   [Fact]
   public void UnErrorSeRegistraYTerminaConUno()
   {
      // Console output is captured to read the printed errors, and the finally block restores it
      // even when an assertion fails.
      TextWriter consola = Console.Out;
      StringWriter salida = new StringWriter();
      Console.SetOut(salida);
      try
      {
         // Without tables the first query fails with SQLite's "no such table".
         using (Escenario sinTablas = new Escenario(conTablas: false))
            Assert.Equal(1, acontrolesdiariosws.Main(new[] { @"\config:" + sinTablas.Config }));
         Assert.Contains("no such table: Empresa", salida.ToString());

         // A notice that the service does not take stops the run too.
         using Escenario sinServicio = new Escenario();
         sinServicio.Sql("INSERT INTO Empresa VALUES (1, 21123456001, 'Uno SA', 'S', $0)", Escenario.Dia(0));
         // With the receiver stopped the post fails, and HttpRequestException is printed.
         sinServicio.Servicio.Stop();
         Assert.Equal(1, acontrolesdiariosws.Main(new[] { @"\config:" + sinServicio.Config }));
         Assert.Contains("HttpRequestException", salida.ToString());
      }
      finally
      {
         Console.SetOut(consola);
      }
   }
}

/*
 * Checks chequeoreportes365diasv2 against a scenario database: the summary text it builds from a
 * company's report history through execute and executeUdp, the lines it writes to debug.log, and
 * that a failing run through executeSubmit leaves the process running.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GeneXus.Programs;
using Xunit;

public class ChequeoReportesTests
{
   /// <summary>
   /// One expected line: the date that many days back as dd/MM/yy, the state phrase, then "\n\r"
   /// and the platform newline.
   /// </summary>
   private static string Renglon(int atras, string estado) =>
      "Resumen Fecha: " + DateTime.Today.AddDays(-atras).ToString("dd/MM/yy") + estado + "\n\r" + Environment.NewLine;

   [Fact]
   public void CadaEstadoDelResumenDaSuRenglonDesdeElComienzoDeFacturacion()
   {
      using Escenario e = new Escenario();
      // Company 1's date is 20 days back; the expected text reaches exactly that far.
      e.Sql("INSERT INTO Empresa VALUES (1, 21123456001, 'Uno SA', 'S', $0), (2, 219999990011, 'Dos SRL', 'S', $1)", Escenario.Dia(20), Escenario.Dia(0));
      // Each row is days back, company, state and XML. Expected: day 3 Rechazado, 4 GESTIONADO, 5
      // FALLO CONSULTA, 6 and 7 pending (empty and NULL state), 9 FALLO AL ENVIARSE; days 8, 10
      // and 11 give no line, and day 21 lies beyond 20.
      object[][] filas = {
         new object[] { 3, 1, "FR", "" }, new object[] { 3, 2, "BR", "" }, new object[] { 4, 1, "FR", "" }, new object[] { 5, 1, "FC", "" },
         new object[] { 6, 1, "", "" }, new object[] { 7, 1, DBNull.Value, "" }, new object[] { 8, 1, "AR", "<r><Estado>AR</Estado></r>" },
         new object[] { 9, 1, "AR", "<r><Estado>BE</Estado></r>" }, new object[] { 10, 1, "DR", "<Estado>DR</Estado>" },
         new object[] { 11, 1, "XX", "" }, new object[] { 21, 1, "BR", "" } };
      foreach (object[] f in filas)
         e.Sql("INSERT INTO ResumenPendienteHistorico VALUES (1, $0, $1, $2, $3)", Escenario.Dia((int)f[0]), f[1], f[2], f[3]);

      long empresa = 1;
      new chequeoreportes365diasv2().execute(ref empresa, out string texto);

      // Days 12 to 20 have no row for company 1, so each gets NO GENERADO; one more "\n\r" and
      // newline close the text.
      string esperado = "CONTROL DE REPORTES: " + Renglon(3, " tiene estado Rechazado ...") + Renglon(4, " tiene estado GESTIONADO ****")
         + Renglon(5, " FALLO CONSULTA ") + Renglon(6, " esta generado pero pendiente de envio") + Renglon(7, " esta generado pero pendiente de envio")
         + Renglon(9, " FALLO AL ENVIARSE , HAY QUE REGENERAR MISMA ULTIMA SECUENCIA NUEVAMENTE")
         + string.Concat(Enumerable.Range(12, 9).Select(atras => Renglon(atras, " tiene estado NO GENERADO AUN ????"))) + "\n\r" + Environment.NewLine;
      Assert.Equal(esperado, texto);
      Assert.Equal(esperado, new chequeoreportes365diasv2().executeUdp(ref empresa));
      empresa = 2;
      // Company 2's date is today, and its result is empty.
      Assert.Equal("", new chequeoreportes365diasv2().executeUdp(ref empresa));
      string log = File.ReadAllText("debug.log");
      // Splitting on the phrase and subtracting one counts its occurrences over the three runs.
      Assert.Equal(3 * 363, log.Split("Voy a revisar reporte de fecha: ").Length - 1);
      Assert.Contains("ChequeoReportes365diasV2 Varchar Control: " + esperado, log);
   }

   [Fact]
   public void EnSegundoPlanUnErrorNoTerminaElProceso()
   {
      // The first submit has no tables, so its error happens on the worker thread.
      long empresa = 1;
      using Escenario sinTablas = new Escenario(conTablas: false);
      // Fails on the worker thread: it is logged there and the process goes on.
      new chequeoreportes365diasv2().executeSubmit(ref empresa, out string texto);

      using Escenario e = new Escenario();
      e.Sql("INSERT INTO Empresa VALUES (1, 21123456001, 'Uno SA', 'S', $0)", Escenario.Dia(5));
      new chequeoreportes365diasv2().executeSubmit(ref empresa, out texto);
      // Polls up to 300 times at 100 ms, about 30 seconds, for the worker's line to reach
      // debug.log.
      for (int i = 0; i < 300 && !(File.Exists("debug.log") && File.ReadAllText("debug.log").Contains("Varchar Control: CONTROL DE REPORTES")); i++)
         Thread.Sleep(100);
      // Only the first summary line is checked: day 3, with no row, is NO GENERADO.
      Assert.Contains("Varchar Control: CONTROL DE REPORTES: " + Renglon(3, " tiene estado NO GENERADO AUN ????"), File.ReadAllText("debug.log"));
   }
}

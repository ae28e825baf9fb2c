using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;
using Xunit;

// The settings, the working folder and the notices are the whole process's, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A temporary folder, also the working folder (debug.log lands there), with a database made from
// db/schema.sql and settings that point at it and at a loopback port where the notices are received.
public sealed class Escenario : IDisposable
{
   public readonly string Carpeta = Directory.CreateTempSubdirectory().FullName;
   public readonly List<Dictionary<string, string>> Avisos = new List<Dictionary<string, string>>();
   public readonly HttpListener Servicio;

   public Escenario(bool conTablas = true)
   {
      Directory.SetCurrentDirectory(Carpeta);
      TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
      libre.Start();
      string url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
      libre.Stop();
      Servicio = WSAltaMensajeService.Start(url, aviso => Avisos.Add(aviso));
      File.WriteAllText(Config, "<configuration><appSettings><add key='Connection-Default-Datasource' value='" + Path.Combine(Carpeta, "controles.db") + "'/>"
         + "<add key='WSAltaMensaje-Location' value='" + url + "'/></appSettings></configuration>");
      GeneXus.Configuration.Config.ConfigFileName = Config;
      if (conTablas)
      {
         string raiz = AppContext.BaseDirectory;
         while (!File.Exists(Path.Combine(raiz, "db", "schema.sql")))
            raiz = Path.GetDirectoryName(raiz);
         Sql(File.ReadAllText(Path.Combine(raiz, "db", "schema.sql")));
      }
   }

   public string Config => Path.Combine(Carpeta, "client.exe.config");

   // Runs sql with values bound to $0, $1, …
   public void Sql(string sql, params object[] valores)
   {
      using SqliteConnection conexion = new SqliteConnection("Data Source=" + Path.Combine(Carpeta, "controles.db"));
      conexion.Open();
      SqliteCommand comando = conexion.CreateCommand();
      comando.CommandText = sql;
      for (int i = 0; i < valores.Length; i++)
         comando.Parameters.AddWithValue("$" + i, valores[i]);
      comando.ExecuteNonQuery();
   }

   // The date that many days before today, as the tables hold it.
   public static string Dia(int atras) => DateTime.Today.AddDays(-atras).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

   public void Dispose()
   {
      Servicio.Stop();
      Directory.SetCurrentDirectory(Path.GetTempPath());
      Directory.Delete(Carpeta, true);
   }
}

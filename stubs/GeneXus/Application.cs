// Stand-in for the GeneXus .NET runtime, which no registry here serves: the settings file, the context and
// the procedure base class, with only what the project's code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using GeneXus.Data;

namespace GeneXus.Configuration
{
   public static class Config
   {
      // Main sets it from its \config:FILE argument.
      public static string ConfigFileName = "client.exe.config";

      // The value of <add key="…" value="…"/> in the file's appSettings; null when the key is not there.
      public static string GetValue(string key) =>
         XDocument.Load(ConfigFileName).Descendants("appSettings").Elements("add")
            .FirstOrDefault(add => (string)add.Attribute("key") == key)?.Attribute("value")?.Value;
   }
}

namespace GeneXus.Application
{
   public interface IGxContext
   {
      short Gx_err { get; set; }
      LocalUtil localUtil { get; }
      IGxDataStore GetDataStore(string name);
      void SetDefaultTheme(string theme);
      void SetSubmitInitialConfig(IGxContext context);
      void CloseConnections();
   }

   public class GxContext : IGxContext
   {
      public Dictionary<string, GxDataStore> DataStores { get; } = new Dictionary<string, GxDataStore>(StringComparer.OrdinalIgnoreCase);
      public short Gx_err { get; set; }
      public LocalUtil localUtil { get; } = new LocalUtil();

      public IGxDataStore GetDataStore(string name) => DataStores[name];

      // Themes belong to a user interface; a batch program has none.
      public void SetDefaultTheme(string theme) { }

      // The settings are the whole process's under the stand-in, so a submitted copy has nothing to take over.
      public void SetSubmitInitialConfig(IGxContext context) { }

      public void CloseConnections()
      {
         foreach (GxDataStore store in DataStores.Values)
            store.Close();
      }
   }

   public class LocalUtil
   {
      // Picture 2, the only one the project uses, is day, month and two-digit year: 07/03/26.
      public string DToC(DateTime date, int picture, string separator) =>
         date.ToString("dd" + separator + "MM" + separator + "yy", CultureInfo.InvariantCulture);
   }
}

namespace GeneXus.Procedure
{
   public class GXProcedure
   {
      protected GeneXus.Application.IGxContext context;
      protected bool IsMain;

      public virtual void initialize() { }

      // The real runtime ends a main program here; under the stand-in Main returns its own exit code.
      protected void exitApplication() { }
   }
}

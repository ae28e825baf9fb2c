// Stand-in for the GeneXus .NET runtime's data layer, which no registry here serves: the data store
// "Default" is a SQLite database through Microsoft.Data.Sqlite, in the file that the setting
// Connection-Default-Datasource names. Only what the project's code calls is here.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using GeneXus.Application;
using GeneXus.Configuration;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data
{
   public interface IGxDataStore
   {
      SqliteConnection Connection { get; }
   }

   public class GxDataStore : IGxDataStore
   {
      private readonly string datasource;
      private SqliteConnection connection;

      public GxDataStore(string datasource)
      {
         this.datasource = datasource;
      }

      // Opened on first use.
      public SqliteConnection Connection
      {
         get
         {
            if (connection == null)
            {
               connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = datasource }.ToString());
               connection.Open();
            }
            return connection;
         }
      }

      public void Close()
      {
         connection?.Dispose();
         connection = null;
      }
   }

   // The stand-in lets every database error through; the masks are only carried.
   public static class GxErrorMask
   {
      public const int GX_NOMASK = 0;
      public const int GX_MASKLOOPLOCK = 1;
   }
}

namespace GeneXus.Data.NTier
{
   public static class DataStoreUtil
   {
      public static void LoadDataStores(IGxContext context)
      {
         ((GxContext)context).DataStores["Default"] = new GxDataStore(Config.GetValue("Connection-Default-Datasource"));
      }
   }

   public interface IDataStoreHelper
   {
      ICursor[] getCursors();
      void getResults(int cursor, IFieldGetter rslt, Object[] buf);
      void setParameters(int cursor, IFieldSetter stmt, Object[] parms);
   }

   // The helpers' base class; it has nothing to do under the stand-in.
   public class DataStoreHelperBase { }

   public interface ICursor { }

   public class Cursor : ICursor
   {
      public Cursor(CursorDef def)
      {
         Def = def;
      }

      public CursorDef Def { get; }
   }

   public class ForEachCursor : Cursor
   {
      public ForEachCursor(CursorDef def) : base(def) { }
   }

   // Only the SQL and the parameter list are used under the stand-in.
   public class CursorDef
   {
      public CursorDef(string name, string stmt, bool generic, int errMask, bool hold, IDataStoreHelper helper,
         Object[] parmBinds, int blockSize, int timeout, bool forFirst, bool cached)
      {
         Stmt = stmt;
         ParmBinds = parmBinds;
      }

      public string Stmt { get; }
      public Object[] ParmBinds { get; }
   }

   // Columns are counted from 1. A NULL reads as the type's empty value, with wasNull true.
   public interface IFieldGetter
   {
      long getLong(int col);
      short getShort(int col);
      string getString(int col, int length);
      string getVarchar(int col);
      string getLongVarchar(int col);
      DateTime getGXDate(int col);
      DateTime getGXDateTime(int col);
      bool wasNull(int col);
   }

   public interface IFieldSetter
   {
      void SetParameter(int index, object value);
   }

   public interface IDataStoreProvider
   {
      void execute(int cursor);
      void execute(int cursor, Object[] parms);
      int getStatus(int cursor);
      void readNext(int cursor);
      void close(int cursor);
   }

   // Runs the helper's cursors; status 101 means there are no more rows.
   public class DataStoreProvider : IDataStoreProvider
   {
      private readonly IGxContext context;
      private readonly IDataStoreHelper helper;
      private readonly Object[][] buffers;
      private readonly ICursor[] cursors;
      private readonly OpenCursor[] open;

      public DataStoreProvider(IGxContext context, IDataStoreHelper helper, Object[][] buffers)
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors();
         open = new OpenCursor[cursors.Length];
      }

      public void execute(int cursor) => execute(cursor, new Object[0]);

      public void execute(int cursor, Object[] parms)
      {
         close(cursor);
         CursorDef def = ((Cursor)cursors[cursor]).Def;
         OpenCursor c = open[cursor] = new OpenCursor(def, context.GetDataStore("Default").Connection.CreateCommand());
         c.Command.CommandText = ToSqlite(def.Stmt);
         helper.setParameters(cursor, c, parms);
         c.Reader = c.Command.ExecuteReader();
         readNext(cursor);
      }

      public int getStatus(int cursor) => open[cursor].Status;

      public void readNext(int cursor)
      {
         OpenCursor c = open[cursor];
         c.Status = c.Reader.Read() ? 0 : 101;
         if (c.Status == 0)
            helper.getResults(cursor, c, buffers[cursor]);
      }

      public void close(int cursor)
      {
         open[cursor]?.Reader?.Dispose();
         open[cursor]?.Command.Dispose();
         open[cursor] = null;
      }

      // Turns into SQLite only what the project's SQL Server SQL uses: WITH (NOLOCK), SELECT TOP n and
      // DATEADD(unit, n, date). The [bracketed] names and @parameters SQLite takes as they are.
      private static string ToSqlite(string sql)
      {
         sql = Regex.Replace(sql.Replace(" WITH (NOLOCK)", ""), @"DATEADD\((\w+), *(-?\d+), *([^)]+)\)", "date($3, '$2 $1')");
         Match top = Regex.Match(sql, @"^SELECT TOP (\d+) ");
         return top.Success ? "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value : sql;
      }
   }

   // Dates are stored as 'yyyy-MM-dd' text and date-times as 'yyyy-MM-dd HH:mm:ss'.
   internal class OpenCursor : IFieldGetter, IFieldSetter
   {
      private readonly CursorDef def;

      internal OpenCursor(CursorDef def, SqliteCommand command)
      {
         this.def = def;
         Command = command;
      }

      internal SqliteCommand Command { get; }
      internal SqliteDataReader Reader { get; set; }
      internal int Status { get; set; }

      // Parameters bind by the names in the cursor's parameter list, in order. A date-time with no time part
      // binds as a date.
      public void SetParameter(int index, object value)
      {
         if (value is DateTime date)
            value = date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
         Command.Parameters.AddWithValue((string)((Object[])def.ParmBinds[index - 1])[0], value);
      }

      public bool wasNull(int col) => Reader.IsDBNull(col - 1);

      public long getLong(int col) => wasNull(col) ? 0 : Reader.GetInt64(col - 1);

      public short getShort(int col) => (short)getLong(col);

      public string getVarchar(int col) => wasNull(col) ? "" : Reader.GetString(col - 1);

      public string getLongVarchar(int col) => getVarchar(col);

      public string getString(int col, int length) => getVarchar(col).PadRight(length);

      public DateTime getGXDate(int col) => getGXDateTime(col).Date;

      public DateTime getGXDateTime(int col) =>
         wasNull(col) ? DateTime.MinValue : DateTime.Parse(Reader.GetString(col - 1), CultureInfo.InvariantCulture);
   }
}

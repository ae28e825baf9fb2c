// Stand-in for the GeneXus .NET runtime's utilities, which no registry here serves: only what the project's
// code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using GeneXus.Application;

namespace GeneXus.Utils
{
   public static class StringUtil
   {
      // The number right-aligned in len characters with dec decimals: Str(7, 4, 0) is "   7".
      public static string Str(decimal value, int len, int dec) =>
         value.ToString("F" + dec, CultureInfo.InvariantCulture).PadLeft(len);

      public static string Trim(string text) => text.Trim();

      // Trailing blanks do not count: "AR" and "AR  " are equal.
      public static int StrCmp(string a, string b) => string.CompareOrdinal(a.TrimEnd(' '), b.TrimEnd(' '));

      public static string Space(int length) => new string(' ', length);

      public static string Chr(int code) => ((char)code).ToString();

      public static string NewLine() => Environment.NewLine;

      public static string PadR(string text, int length, string fill) => text.PadRight(length, fill[0]);

      public static string PadL(string text, int length, string fill) => text.PadLeft(length, fill[0]);

      // SQL's LIKE: % is any run of characters, _ any one. A run of % counts once, so a pattern padded with %
      // to any length answers at once.
      public static bool Like(string text, string pattern)
      {
         StringBuilder regex = new StringBuilder("^");
         for (int i = 0; i < pattern.Length; i++)
         {
            if (pattern[i] != '%')
               regex.Append(pattern[i] == '_' ? "." : Regex.Escape(pattern[i].ToString()));
            else if (i == 0 || pattern[i - 1] != '%')
               regex.Append(".*");
         }
         return Regex.IsMatch(text, regex.Append(@"\z").ToString(), RegexOptions.Singleline);
      }
   }

   public static class DateTimeUtil
   {
      public static DateTime Today(IGxContext context) => DateTime.Today;

      // The database's date: for SQLite, this machine's local date.
      public static DateTime ServerDate(IGxContext context, string dataStore) => DateTime.Today;

      public static DateTime ResetTime(DateTime date) => date.Date;

      public static DateTime TAdd(DateTime date, int seconds) => date.AddSeconds(seconds);

      public static DateTime DAdd(DateTime date, int days) => date.AddDays(days);
   }

   public static class GXUtil
   {
      // The real runtime's event log is standard error here.
      public static void SaveToEventLog(string source, Exception e) => Console.Error.WriteLine(source + ": " + e.Message);
   }

   public interface IGxCollection
   {
      int Count { get; }
      void Add(object item, int index);
      object Item(int index);
      void Clear();
   }

   // Items are counted from 1.
   public class GxSimpleCollection : IGxCollection
   {
      private readonly List<object> items = new List<object>();

      public int Count => items.Count;

      // Index 0 appends.
      public void Add(object item, int index)
      {
         if (index == 0)
            items.Add(item);
         else
            items.Insert(index - 1, item);
      }

      public object Item(int index) => items[index - 1];

      public void Clear() => items.Clear();
   }

   [AttributeUsage(AttributeTargets.Field)]
   public class ObjectCollectionAttribute : Attribute
   {
      public Type ItemType { get; set; }
   }
}

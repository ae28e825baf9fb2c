// Stand-in for the WSAltaMensaje SOAP service on the provider's server, which can't be had here. It listens
// on the loopback URL it is given (such as http://127.0.0.1:8085/), prints the values of each notice posted
// to it and answers the SOAP reply.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public static class WSAltaMensajeService
{
   private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

   public static void Main(string[] args)
   {
      Start(args[0], notice =>
      {
         foreach (string name in new[] { "MensajeTipo", "EmpresaRUT", "EmpresaRazonSocial", "EmpresaProveedora", "Fecha", "Activo", "Mensaje" })
            Console.WriteLine(name + ": " + notice[name]);
         Console.WriteLine();
      });
      Console.WriteLine("WSAltaMensaje listening on " + args[0]);
      Thread.Sleep(Timeout.Infinite);
   }

   // Each notice reaches onNotice as its values by name, one at a time, before its reply is sent.
   public static HttpListener Start(string url, Action<Dictionary<string, string>> onNotice)
   {
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(url);
      listener.Start();
      new Thread(() =>
      {
         while (listener.IsListening)
         {
            HttpListenerContext call;
            try
            {
               call = listener.GetContext();
            }
            catch (HttpListenerException)
            {
               return;   // stopped
            }
            XElement operation = XDocument.Load(call.Request.InputStream).Descendants(Soap + "Body").Elements().First();
            onNotice(operation.Elements().ToDictionary(value => value.Name.LocalName, value => value.Value));
            XName response = operation.Name.Namespace + (operation.Name.LocalName + "Response");
            byte[] reply = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(response))).ToString());
            call.Response.ContentType = "text/xml; charset=utf-8";
            call.Response.OutputStream.Write(reply);
            call.Response.Close();
         }
      }) { IsBackground = true }.Start();
      return listener;
   }
}

using System;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using GeneXus.Application;
using GeneXus.Configuration;

namespace GeneXus.Programs {
/// <summary>
/// Client of the WSAltaMensaje SOAP service: each execute posts one notice to the location that the setting
/// WSAltaMensaje-Location names. A failed post throws.
/// </summary>
public class SdtWSAltaMensaje {
	public SdtWSAltaMensaje( IGxContext context )
	{
		this.context = context;
	}

	public void execute( string aP0_EmpresaRUT ,
                        string aP1_EmpresaRazonSocial ,
                        string aP2_EmpresaProveedora ,
                        DateTime aP3_Fecha ,
                        string aP4_Mensaje ,
                        string aP5_Activo ,
                        string aP6_MensajeTipo )
	{
		XElement operacion = new XElement(ns + "WSAltaMensaje.Execute",
			new XElement(ns + "EmpresaRUT", aP0_EmpresaRUT),
			new XElement(ns + "EmpresaRazonSocial", aP1_EmpresaRazonSocial),
			new XElement(ns + "EmpresaProveedora", aP2_EmpresaProveedora),
			new XElement(ns + "Fecha", aP3_Fecha),
			new XElement(ns + "Mensaje", aP4_Mensaje),
			new XElement(ns + "Activo", aP5_Activo),
			new XElement(ns + "MensajeTipo", aP6_MensajeTipo));
		StringBuilder sobre = new StringBuilder();
		// Carriage returns go as &#xD;, so the service reads the text as it was built.
		using ( XmlWriter writer = XmlWriter.Create(sobre, new XmlWriterSettings { OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.Entitize }) )
		{
			new XElement(soap + "Envelope", new XElement(soap + "Body", operacion)).WriteTo(writer);
		}
		client.PostAsync(Config.GetValue("WSAltaMensaje-Location"), new StringContent(sobre.ToString(), Encoding.UTF8, "text/xml")).GetAwaiter().GetResult().EnsureSuccessStatusCode();
	}

	private static readonly HttpClient client = new HttpClient();
	private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
	private static readonly XNamespace ns = "CFE";
	private IGxContext context ;
}

}

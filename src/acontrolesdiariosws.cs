/*
 * Runs a daily set of checks for each company and reports each finding to a web-service client.
 * executePrivate walks every Empresa row in id order and runs the checks in a fixed sequence:
 * expired or soon-expiring active certificates, invoices in state 'BE' from the last seven days,
 * no outgoing or incoming mail within a month, a text result from chequeoreportes365diasv2, and no
 * exchange rate in the last five days. Each check collects lines in AV26mensaje, and when it finds
 * something MandarMensaje joins them and sends them through SdtWSAltaMensaje with a type label. A
 * closing "FIN" call with empty text follows for every company. The SQL, parameter binding and
 * result mapping live in acontrolesdiariosws__default, whose results DataStoreProvider writes into
 * one-element arrays that the main class copies into fields.
 */
using System;
using System.Data;
using GeneXus.Utils;
using GeneXus.Procedure;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
   public class acontrolesdiariosws : GXProcedure {
      /// <summary>
      /// Command-line entry. An argument starting with "\config:" sets the configuration file to
      /// the text after that 8-character prefix, so "\config:app.config" yields "app.config". The
      /// other arguments are gathered but not passed to execute. Returns 0 on success, or 1 after
      /// logging and printing the exception.
      /// </summary>
      public static int Main( string[] args )
      {
				try
				{
					var mparms = new System.Collections.ArrayList();
					foreach ( var arg in args )
					{
						if (arg.StartsWith(@"\config:"))
							GeneXus.Configuration.Config.ConfigFileName = arg.Substring(8);
						else
							mparms.Add(arg);
					}
					args = (string[])mparms.ToArray(typeof(string));
					new acontrolesdiariosws().execute();
				}
				catch ( Exception e )
				{
					GXUtil.SaveToEventLog("Design", e);
					Console.WriteLine(e.ToString());
					return 1;
				}
				return 0;
      }

      /// <summary>
      /// The arguments are ignored; the run depends only on database state and today's date.
      /// </summary>
      public void executeCmdLine( string[] args)
      {
         execute();
      }

      /// <summary>
      /// Standalone constructor: creates its own context and loads the data stores. IsMain is set
      /// so cleanup closes the connections this instance opened.
      /// </summary>
      public acontrolesdiariosws( )
      {
         context = new GeneXus.Application.GxContext( );

				 GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");

         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// Shares the caller's context. IsMain is false, so cleanup leaves the caller's connections
      /// open.
      /// </summary>
      public acontrolesdiariosws( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");

      }

      public void release( )
      {
      }

      /// <summary>
      /// initialize must come first because it builds pr_default and sets Gx_date, both of which
      /// executePrivate needs.
      /// </summary>
      public void execute( )
      {
         /* Execute user initialization code */
         initialize();

         executePrivate();
      }

      /// <summary>
      /// Runs the checks in the background. A fresh instance with its own context takes this
      /// context's initial configuration and is initialized on the calling thread, then
      /// executePrivate runs on a thread-pool thread.
      /// </summary>
      public void executeSubmit( )
      {
         acontrolesdiariosws submitted = new acontrolesdiariosws();
         submitted.context.SetSubmitInitialConfig(context);
         submitted.initialize();
         System.Threading.ThreadPool.QueueUserWorkItem( executePrivateCatch, submitted);
      }

		 /// <summary>
		 /// Worker-thread wrapper that logs and prints any exception so it does not escape the pool
		 /// thread.
		 /// </summary>
		 void executePrivateCatch( object stateInfo)
		 {
				try
				{
					 ((acontrolesdiariosws)stateInfo).executePrivate();
				}
			   catch ( Exception e )
				{
				   GXUtil.SaveToEventLog("Design", e);
				   Console.WriteLine(e.ToString());
				}
		 }

			void executePrivate( )
			{
				Console.WriteLine("controles diarios WS ");
				// Lower bound for the rejected-invoice search: today with the time cleared, minus
				// 604800 seconds (7 × 86400), cleared again. If today is the 15th, the bound is
				// midnight of the 8th.
				AV59FECABFechaResumen = Gx_date ;
				AV59FECABFechaResumen = DateTimeUtil.ResetTime( DateTimeUtil.TAdd( DateTimeUtil.ResetTime( AV59FECABFechaResumen ), -604800)) ;
				/* Using cursor P00BB2 */
				pr_default.execute(0);
				// Outer loop over companies. Status 101 from the data store ends it once the
				// cursor has no current row.
				while ( (pr_default.getStatus(0) != 101) )
				{
					A1EmpresaId = P00BB2_A1EmpresaId[0];
					A169EmpresaRUC = P00BB2_A169EmpresaRUC[0];
					A170EmpresaRazonSocial = P00BB2_A170EmpresaRazonSocial[0];
					A553Activo = P00BB2_A553Activo[0];
					n553Activo = P00BB2_n553Activo[0];
					Console.WriteLine("En empresa " + StringUtil.Str( A169EmpresaRUC, 12, 0));
					// MandarMensaje reads the company RUC, name and Activo from these copies, not from
					// the cursor fields.
					AV61EmpresaRUC = A169EmpresaRUC;
					AV62EmpresaRazonSocial = A170EmpresaRazonSocial;
					AV63Activo = A553Activo;
					// Resets all per-company working state so nothing from the previous company's
					// checks carries into this one.
					AV26mensaje = new GxSimpleCollection();
					AV10asunto = new GxSimpleCollection();
					AV24i = 0;
					AV27mensajeConcatenado = "";
					AV28MensajeDesde = 0;
					AV29ParametroValor = "";
					AV34unicoMail = 0;
					AV35varcharControl = "";
					AV60haymensaje = false;
					Console.WriteLine("Buscando certificados " + StringUtil.Str( A1EmpresaId, 18, 0));
					/* Using cursor P00BB3 */
					pr_default.execute(1, new Object[] {A1EmpresaId, Gx_date});
					while ( (pr_default.getStatus(1) != 101) )
					{
						A348CertificadoActivo = P00BB3_A348CertificadoActivo[0];
						A488CertificadoEmpresa = P00BB3_A488CertificadoEmpresa[0];
						n488CertificadoEmpresa = P00BB3_n488CertificadoEmpresa[0];
						A347CertificadoFechaFin = P00BB3_A347CertificadoFechaFin[0];
						A354CertificadoThumbPrint = P00BB3_A354CertificadoThumbPrint[0];
						A345CertificadoSubject = P00BB3_A345CertificadoSubject[0];
						AV56CertificadoThumbPrint = A354CertificadoThumbPrint;
						AV26mensaje.Add("VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : " + A345CertificadoSubject, 0);
						AV60haymensaje = true;
						break;
					}
					pr_default.close(1);
					/* Using cursor P00BB4 */
					pr_default.execute(2, new Object[] {A1EmpresaId, Gx_date});
					while ( (pr_default.getStatus(2) != 101) )
					{
						A348CertificadoActivo = P00BB4_A348CertificadoActivo[0];
						A488CertificadoEmpresa = P00BB4_A488CertificadoEmpresa[0];
						n488CertificadoEmpresa = P00BB4_n488CertificadoEmpresa[0];
						A347CertificadoFechaFin = P00BB4_A347CertificadoFechaFin[0];
						A354CertificadoThumbPrint = P00BB4_A354CertificadoThumbPrint[0];
						A345CertificadoSubject = P00BB4_A345CertificadoSubject[0];
						AV56CertificadoThumbPrint = A354CertificadoThumbPrint;
						AV26mensaje.Add("VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : " + A345CertificadoSubject, 0);
						AV60haymensaje = true;
						break;
					}
					pr_default.close(2);
					// A message is sent only when the check produced at least one line.
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "CERTIFICADOS";
						MandarMensaje ();
						// If returnInSub is set after the send, the company cursor is closed and
						// the whole run ends through cleanup. The same exit follows every
						// MandarMensaje call below.
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					// Clearing the list and the flag keeps this check's lines out of the next
					// check's message.
					AV26mensaje.Clear();
					AV60haymensaje = false;
					Console.WriteLine("Busca rechazados");
					/* Using cursor P00BB5 */
					pr_default.execute(3, new Object[] {A1EmpresaId, AV59FECABFechaResumen});
					while ( (pr_default.getStatus(3) != 101) )
					{
						A103FECabEstadoFactura = P00BB5_A103FECabEstadoFactura[0];
						n103FECabEstadoFactura = P00BB5_n103FECabEstadoFactura[0];
						A310FEFacturaEsExterna = P00BB5_A310FEFacturaEsExterna[0];
						n310FEFacturaEsExterna = P00BB5_n310FEFacturaEsExterna[0];
						A104FECabFechaResumen = P00BB5_A104FECabFechaResumen[0];
						n104FECabFechaResumen = P00BB5_n104FECabFechaResumen[0];
						A3FECabId = P00BB5_A3FECabId[0];
						A2FEFechaAlta = P00BB5_A2FEFechaAlta[0];
						Console.WriteLine("Comprobante rechazado empresaid : " + StringUtil.Str( A1EmpresaId, 18, 0) + " FECABID : " + StringUtil.Str( A3FECabId, 15, 0));
						// Str pads to width 15, and Trim removes the padding. FECabId 1234 gives
						// "FACTURA CON FECABID =  : 1234 DGI RECHAZO COMPROBANTE ".
						AV26mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " DGI RECHAZO COMPROBANTE ", 0);
						AV60haymensaje = true;
						pr_default.readNext(3);
					}
					pr_default.close(3);
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "RECHAZOS";
						MandarMensaje ();
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					AV26mensaje.Clear();
					AV60haymensaje = false;
					// Outgoing-mail check: P00BB6 looks for any mail of this company with
					// direction 'S' sent on or after one month before today. Finding one sets the
					// flag to 1; staying at 0 produces the warning line.
					AV71hayMailEnviado = 0;
					/* Using cursor P00BB6 */
					pr_default.execute(4, new Object[] {A1EmpresaId, Gx_date});
					while ( (pr_default.getStatus(4) != 101) )
					{
						A287MailMensajeEntradaSalida = P00BB6_A287MailMensajeEntradaSalida[0];
						A285MailMensajeFechaHoraEnvio = P00BB6_A285MailMensajeFechaHoraEnvio[0];
						A282MailMensajeId = P00BB6_A282MailMensajeId[0];
						AV71hayMailEnviado = 1;
						break;
					}
					pr_default.close(4);
					if ( AV71hayMailEnviado == 0 )
					{
						AV26mensaje.Add("La empresa no envia E-Mail desde hace mas de un mes", 0);
						AV60haymensaje = true;
					}
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "MAIL";
						MandarMensaje ();
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					AV26mensaje.Clear();
					AV60haymensaje = false;
					// Incoming-mail check, the same as the outgoing one but for direction 'E' and
					// the reception time. It is sent as a separate "MAIL" message.
					AV72hayMailRecibido = 0;
					/* Using cursor P00BB7 */
					pr_default.execute(5, new Object[] {A1EmpresaId, Gx_date});
					while ( (pr_default.getStatus(5) != 101) )
					{
						A287MailMensajeEntradaSalida = P00BB7_A287MailMensajeEntradaSalida[0];
						A286MailMensajeFechaHoraRecepcion = P00BB7_A286MailMensajeFechaHoraRecepcion[0];
						A282MailMensajeId = P00BB7_A282MailMensajeId[0];
						AV72hayMailRecibido = 1;
						break;
					}
					pr_default.close(5);
					if ( AV72hayMailRecibido == 0 )
					{
						AV26mensaje.Add("La empresa no recibe E-Mail desde hace mas de un mes", 0);
						AV60haymensaje = true;
					}
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "MAIL";
						MandarMensaje ();
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					AV26mensaje.Clear();
					AV60haymensaje = false;
					AV35varcharControl = "";
					// A1EmpresaId is passed by reference, so whatever value the procedure leaves
					// in it is what the rest of this company's processing uses. An empty returned
					// string means nothing to report.
					new GeneXus.Programs.chequeoreportes365diasv2(context ).execute( ref  A1EmpresaId, out  AV35varcharControl) ;
					if ( StringUtil.StrCmp(AV35varcharControl, "") != 0 )
					{
						AV26mensaje.Add(AV35varcharControl, 0);
						AV60haymensaje = true;
					}
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "REPORTES";
						MandarMensaje ();
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					AV26mensaje.Clear();
					AV60haymensaje = false;
					AV73hayCotizacion = 0;
					/* Using cursor P00BB8 */
					pr_default.execute(6, new Object[] {Gx_date});
					while ( (pr_default.getStatus(6) != 101) )
					{
						A416CotizacionFecha = P00BB8_A416CotizacionFecha[0];
						A415CotizacionMoneda = P00BB8_A415CotizacionMoneda[0];
						AV73hayCotizacion = 1;
						break;
					}
					pr_default.close(6);
					if ( AV73hayCotizacion == 0 )
					{
						AV26mensaje.Add("Hace mas de 5 dìas no se actualiza la cotizaciòn", 0);
						AV60haymensaje = true;
					}
					if (AV60haymensaje)
					{
						AV53mensajeTipo = "COTICIONES";
						MandarMensaje ();
						if (returnInSub)
						{
							pr_default.close(0);
							cleanup();
							return;
						}
					}
					// Closing call for every company, sent whether or not any check reported. It
					// uses the type "FIN" and empty text, and takes the name and Activo from the
					// cursor fields instead of the AV copies.
					AV27mensajeConcatenado = "";
					AV53mensajeTipo = "FIN";
					new GeneXus.Programs.numerica12string(context ).execute(  A169EmpresaRUC, out  AV48EmpresaRUT) ;
					new GeneXus.Programs.prcgetparm(context ).execute(  "IDEmpresaProv", out  AV49empresaProveedora) ;
					AV54wsaltamensaje.execute(  AV48EmpresaRUT,  A170EmpresaRazonSocial,  AV49empresaProveedora,  DateTimeUtil.ResetTime( Gx_date ),  AV27mensajeConcatenado,  A553Activo,  AV53mensajeTipo);
					// Advances to the next company only after all checks for this one are done.
					pr_default.readNext(0);
				}
				pr_default.close(0);
				cleanup();
			}

			/// <summary>
			/// Sends the current check's lines. Items 1 through Count of AV26mensaje are joined,
			/// each followed by a newline, so ["A","B"] becomes "A", newline, "B", newline, and an
			/// empty list sends empty text. The RUC is formatted by numerica12string, the provider
			/// id is read from parameter "IDEmpresaProv", and the call passes today with the time
			/// cleared and the type in AV53mensajeTipo. Because unicoMail is set to 1 just before
			/// the test, the join branch always runs.
			/// </summary>
			protected void MandarMensaje( )
			{
				/* 'MANDAR MAIL' Routine */
				AV34unicoMail = 1;
				AV27mensajeConcatenado = "";
				if ( AV34unicoMail == 1 )
				{
					AV27mensajeConcatenado = "";
					if ( AV26mensaje.Count >= 1 )
					{
						AV24i = 1;
						// The collection is read with 1-based indexes, so the loop runs from 1 to
						// Count inclusive. The index is a short.
						while ( AV24i <= AV26mensaje.Count )
						{
							AV27mensajeConcatenado = AV27mensajeConcatenado + AV26mensaje.Item(AV24i) + StringUtil.NewLine( );
							AV24i = (short)(AV24i+1);
						}
					}
				}
				Console.WriteLine("Termino de concatenar mensajes para empresa id " + StringUtil.Str( A1EmpresaId, 18, 0));
				new GeneXus.Programs.numerica12string(context ).execute(  AV61EmpresaRUC, out  AV48EmpresaRUT) ;
				new GeneXus.Programs.prcgetparm(context ).execute(  "IDEmpresaProv", out  AV49empresaProveedora) ;
				Console.WriteLine("Termino de concatenar mensajes para empresa rut " + StringUtil.Str( AV61EmpresaRUC, 12, 0));
				AV54wsaltamensaje.execute(  AV48EmpresaRUT,  AV62EmpresaRazonSocial,  AV49empresaProveedora,  DateTimeUtil.ResetTime( Gx_date ),  AV27mensajeConcatenado,  AV63Activo,  AV53mensajeTipo);
			}

		/// <summary>
		/// Ends the run. The connections are closed only when this instance created its own
		/// context, and then exitApplication is called.
		/// </summary>
		public void cleanup( )
		{
			CloseOpenCursors();
			if (IsMain)
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Allocates the one-element result buffers and registers them with DataStoreProvider.
		/// Gx_date is set to today only at the end, after the provider exists.
		/// </summary>
		public override void initialize( )
		{
			AV59FECABFechaResumen = DateTime.MinValue;
			Gx_date = DateTime.MinValue;
			scmdbuf = "";
			P00BB2_A1EmpresaId = new long[1] ;
			P00BB2_A169EmpresaRUC = new long[1] ;
			P00BB2_A170EmpresaRazonSocial = new string[] {""} ;
			P00BB2_A553Activo = new string[] {""} ;
			P00BB2_n553Activo = new bool[] {false} ;
			A170EmpresaRazonSocial = "";
			A553Activo = "";
			AV62EmpresaRazonSocial = "";
			AV63Activo = "";
			AV26mensaje = new GxSimpleCollection();
			AV10asunto = new GxSimpleCollection();
			AV27mensajeConcatenado = "";
			AV29ParametroValor = "";
			AV35varcharControl = "";
			P00BB3_A1EmpresaId = new long[1] ;
			P00BB3_A348CertificadoActivo = new short[1] ;
			P00BB3_A488CertificadoEmpresa = new short[1] ;
			P00BB3_n488CertificadoEmpresa = new bool[] {false} ;
			P00BB3_A347CertificadoFechaFin = new DateTime[] {DateTime.MinValue} ;
			P00BB3_A354CertificadoThumbPrint = new string[] {""} ;
			P00BB3_A345CertificadoSubject = new string[] {""} ;
			A347CertificadoFechaFin = DateTime.MinValue;
			A354CertificadoThumbPrint = "";
			A345CertificadoSubject = "";
			AV56CertificadoThumbPrint = "";
			P00BB4_A1EmpresaId = new long[1] ;
			P00BB4_A348CertificadoActivo = new short[1] ;
			P00BB4_A488CertificadoEmpresa = new short[1] ;
			P00BB4_n488CertificadoEmpresa = new bool[] {false} ;
			P00BB4_A347CertificadoFechaFin = new DateTime[] {DateTime.MinValue} ;
			P00BB4_A354CertificadoThumbPrint = new string[] {""} ;
			P00BB4_A345CertificadoSubject = new string[] {""} ;
			AV53mensajeTipo = "";
			P00BB5_A1EmpresaId = new long[1] ;
			P00BB5_A103FECabEstadoFactura = new string[] {""} ;
			P00BB5_n103FECabEstadoFactura = new bool[] {false} ;
			P00BB5_A310FEFacturaEsExterna = new short[1] ;
			P00BB5_n310FEFacturaEsExterna = new bool[] {false} ;
			P00BB5_A104FECabFechaResumen = new DateTime[] {DateTime.MinValue} ;
			P00BB5_n104FECabFechaResumen = new bool[] {false} ;
			P00BB5_A3FECabId = new long[1] ;
			P00BB5_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A103FECabEstadoFactura = "";
			A104FECabFechaResumen = DateTime.MinValue;
			A2FEFechaAlta = DateTime.MinValue;
			P00BB6_A1EmpresaId = new long[1] ;
			P00BB6_A287MailMensajeEntradaSalida = new string[] {""} ;
			P00BB6_A285MailMensajeFechaHoraEnvio = new DateTime[] {DateTime.MinValue} ;
			P00BB6_A282MailMensajeId = new long[1] ;
			A287MailMensajeEntradaSalida = "";
			A285MailMensajeFechaHoraEnvio = DateTime.MinValue;
			P00BB7_A1EmpresaId = new long[1] ;
			P00BB7_A287MailMensajeEntradaSalida = new string[] {""} ;
			P00BB7_A286MailMensajeFechaHoraRecepcion = new DateTime[] {DateTime.MinValue} ;
			P00BB7_A282MailMensajeId = new long[1] ;
			A286MailMensajeFechaHoraRecepcion = DateTime.MinValue;
			P00BB8_A416CotizacionFecha = new DateTime[] {DateTime.MinValue} ;
			P00BB8_A415CotizacionMoneda = new string[] {""} ;
			A416CotizacionFecha = DateTime.MinValue;
			A415CotizacionMoneda = "";
			AV48EmpresaRUT = "";
			AV49empresaProveedora = "";
			AV54wsaltamensaje = new SdtWSAltaMensaje(context);
			// The outer array's position is the cursor number used in execute, getStatus and
			// close, from 0 for P00BB2 to 6 for P00BB8. Each inner array must list its buffers in
			// the buf index order that getResults writes.
			pr_default = new DataStoreProvider(context, new acontrolesdiariosws__default(),
				new Object[][] {
					new Object[] {
					P00BB2_A1EmpresaId, P00BB2_A169EmpresaRUC, P00BB2_A170EmpresaRazonSocial, P00BB2_A553Activo, P00BB2_n553Activo
					}
					, new Object[] {
					P00BB3_A1EmpresaId, P00BB3_A348CertificadoActivo, P00BB3_A488CertificadoEmpresa, P00BB3_n488CertificadoEmpresa, P00BB3_A347CertificadoFechaFin, P00BB3_A354CertificadoThumbPrint, P00BB3_A345CertificadoSubject
					}
					, new Object[] {
					P00BB4_A1EmpresaId, P00BB4_A348CertificadoActivo, P00BB4_A488CertificadoEmpresa, P00BB4_n488CertificadoEmpresa, P00BB4_A347CertificadoFechaFin, P00BB4_A354CertificadoThumbPrint, P00BB4_A345CertificadoSubject
					}
					, new Object[] {
					P00BB5_A1EmpresaId, P00BB5_A103FECabEstadoFactura, P00BB5_n103FECabEstadoFactura, P00BB5_A310FEFacturaEsExterna, P00BB5_n310FEFacturaEsExterna, P00BB5_A104FECabFechaResumen, P00BB5_n104FECabFechaResumen, P00BB5_A3FECabId, P00BB5_A2FEFechaAlta
					}
					, new Object[] {
					P00BB6_A1EmpresaId, P00BB6_A287MailMensajeEntradaSalida, P00BB6_A285MailMensajeFechaHoraEnvio, P00BB6_A282MailMensajeId
					}
					, new Object[] {
					P00BB7_A1EmpresaId, P00BB7_A287MailMensajeEntradaSalida, P00BB7_A286MailMensajeFechaHoraRecepcion, P00BB7_A282MailMensajeId
					}
					, new Object[] {
					P00BB8_A416CotizacionFecha, P00BB8_A415CotizacionMoneda
					}
				}
			);
			Gx_date = DateTimeUtil.Today( context);
			context.Gx_err = 0;
		}

		private short AV24i ;
		private short AV28MensajeDesde ;
		/// <summary>
		/// Set to 1 at the start of MandarMensaje, which is what enables the join.
		/// </summary>
		private short AV34unicoMail ;
		private short A348CertificadoActivo ;
		private short A488CertificadoEmpresa ;
		private short A310FEFacturaEsExterna ;
		private short AV71hayMailEnviado ;
		private short AV72hayMailRecibido ;
		private short AV73hayCotizacion ;
		private long A1EmpresaId ;
		private long A169EmpresaRUC ;
		private long AV61EmpresaRUC ;
		private long A3FECabId ;
		private long A282MailMensajeId ;
		private string scmdbuf ;
		private string A553Activo ;
		private string AV63Activo ;
		private string A103FECabEstadoFactura ;
		private string A287MailMensajeEntradaSalida ;
		private DateTime A347CertificadoFechaFin ;
		private DateTime A285MailMensajeFechaHoraEnvio ;
		private DateTime A286MailMensajeFechaHoraRecepcion ;
		/// <summary>
		/// Lower date bound for the rejected-invoice cursor, seven days before today at midnight.
		/// </summary>
		private DateTime AV59FECABFechaResumen ;
		/// <summary>
		/// Today's date from the context, set in initialize. It is bound as the reference date for
		/// the certificate, mail and exchange-rate cursors.
		/// </summary>
		private DateTime Gx_date ;
		private DateTime A104FECabFechaResumen ;
		private DateTime A2FEFechaAlta ;
		private DateTime A416CotizacionFecha ;
		private bool n553Activo ;
		/// <summary>
		/// True when the check in progress has added at least one line and should be sent.
		/// </summary>
		private bool AV60haymensaje ;
		private bool n488CertificadoEmpresa ;
		/// <summary>
		/// Checked after each MandarMensaje call. When true, the whole run ends at once instead of
		/// moving to the next check.
		/// </summary>
		private bool returnInSub ;
		private bool n103FECabEstadoFactura ;
		private bool n310FEFacturaEsExterna ;
		private bool n104FECabFechaResumen ;
		private string A170EmpresaRazonSocial ;
		private string AV62EmpresaRazonSocial ;
		private string AV27mensajeConcatenado ;
		private string AV29ParametroValor ;
		private string AV35varcharControl ;
		private string A354CertificadoThumbPrint ;
		private string A345CertificadoSubject ;
		private string AV56CertificadoThumbPrint ;
		/// <summary>
		/// Type label passed with each send, for example "CERTIFICADOS", "RECHAZOS", "MAIL",
		/// "REPORTES" or "FIN".
		/// </summary>
		private string AV53mensajeTipo ;
		private string A415CotizacionMoneda ;
		private string AV48EmpresaRUT ;
		private string AV49empresaProveedora ;
		private IGxDataStore dsDefault ;
		private GeneXus.Data.NTier.IDataStoreProvider pr_default ;
		/// <summary>
		/// Single-slot buffers that getResults fills with the current row of the matching cursor.
		/// The A fields are copied from slot 0 after each fetch.
		/// </summary>
		private long[] P00BB2_A1EmpresaId ;
		private long[] P00BB2_A169EmpresaRUC ;
		private string[] P00BB2_A170EmpresaRazonSocial ;
		private string[] P00BB2_A553Activo ;
		private bool[] P00BB2_n553Activo ;
		private long[] P00BB3_A1EmpresaId ;
		private short[] P00BB3_A348CertificadoActivo ;
		private short[] P00BB3_A488CertificadoEmpresa ;
		private bool[] P00BB3_n488CertificadoEmpresa ;
		private DateTime[] P00BB3_A347CertificadoFechaFin ;
		private string[] P00BB3_A354CertificadoThumbPrint ;
		private string[] P00BB3_A345CertificadoSubject ;
		private long[] P00BB4_A1EmpresaId ;
		private short[] P00BB4_A348CertificadoActivo ;
		private short[] P00BB4_A488CertificadoEmpresa ;
		private bool[] P00BB4_n488CertificadoEmpresa ;
		private DateTime[] P00BB4_A347CertificadoFechaFin ;
		private string[] P00BB4_A354CertificadoThumbPrint ;
		private string[] P00BB4_A345CertificadoSubject ;
		private long[] P00BB5_A1EmpresaId ;
		private string[] P00BB5_A103FECabEstadoFactura ;
		private bool[] P00BB5_n103FECabEstadoFactura ;
		private short[] P00BB5_A310FEFacturaEsExterna ;
		private bool[] P00BB5_n310FEFacturaEsExterna ;
		private DateTime[] P00BB5_A104FECabFechaResumen ;
		private bool[] P00BB5_n104FECabFechaResumen ;
		private long[] P00BB5_A3FECabId ;
		private DateTime[] P00BB5_A2FEFechaAlta ;
		private long[] P00BB6_A1EmpresaId ;
		private string[] P00BB6_A287MailMensajeEntradaSalida ;
		private DateTime[] P00BB6_A285MailMensajeFechaHoraEnvio ;
		private long[] P00BB6_A282MailMensajeId ;
		private long[] P00BB7_A1EmpresaId ;
		private string[] P00BB7_A287MailMensajeEntradaSalida ;
		private DateTime[] P00BB7_A286MailMensajeFechaHoraRecepcion ;
		private long[] P00BB7_A282MailMensajeId ;
		private DateTime[] P00BB8_A416CotizacionFecha ;
		private string[] P00BB8_A415CotizacionMoneda ;
		/// <summary>
		/// Lines gathered by the check in progress. The collection is cleared between checks and
		/// joined by MandarMensaje.
		/// </summary>
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV26mensaje ;
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV10asunto ;
		/// <summary>
		/// Client created in initialize with this context. It receives every message, including the
		/// closing "FIN" call.
		/// </summary>
		private SdtWSAltaMensaje AV54wsaltamensaje ;
	}

	/// <summary>
	/// Holds the seven cursor definitions for this procedure, the binding of their parameters, and
	/// the copying of their columns into the buffers registered in initialize.
	/// </summary>
	public class acontrolesdiariosws__default : DataStoreHelperBase, IDataStoreHelper
	{
		/// <summary>
		/// Ensures the shared definitions exist, then wraps each one in a ForEachCursor in index
		/// order 0 to 6, matching the cursor numbers used by the main class.
		/// </summary>
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			 new ForEachCursor(def[0])
			,new ForEachCursor(def[1])
			,new ForEachCursor(def[2])
			,new ForEachCursor(def[3])
			,new ForEachCursor(def[4])
			,new ForEachCursor(def[5])
			,new ForEachCursor(def[6])
			};
		}

		/// <summary>
		/// Static, so the definitions are built once when def is null and then shared by all
		/// instances.
		/// </summary>
		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				// The company cursor takes no parameters and reads every Empresa row ordered by
				// EmpresaId.
				Object[] prmP00BB2;
				 prmP00BB2 = new Object[] {
				};
				Object[] prmP00BB3;
				 prmP00BB3 = new Object[] {
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@Gx_date",SqlDbType.DateTime,8,0}
				};
				Object[] prmP00BB4;
				 prmP00BB4 = new Object[] {
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@Gx_date",SqlDbType.DateTime,8,0}
				};
				Object[] prmP00BB5;
				 prmP00BB5 = new Object[] {
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@AV59FECABFechaResumen",SqlDbType.DateTime,8,0}
				};
				Object[] prmP00BB6;
				 prmP00BB6 = new Object[] {
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@Gx_date",SqlDbType.DateTime,8,0}
				};
				Object[] prmP00BB7;
				 prmP00BB7 = new Object[] {
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@Gx_date",SqlDbType.DateTime,8,0}
				};
				Object[] prmP00BB8;
				 prmP00BB8 = new Object[] {
				new Object[] {"@Gx_date",SqlDbType.DateTime,8,0}
				};
				// All queries read WITH (NOLOCK). The TOP 1 queries only answer whether a
				// qualifying row exists, which the main loop turns into a flag. The date windows
				// are relative to the bound date: 30 days ahead for P00BB4, one month back for
				// P00BB6 and P00BB7, and five days back for P00BB8.
				def= new CursorDef[] {
					new CursorDef("P00BB2", "SELECT [EmpresaId], [EmpresaRUC], [EmpresaRazonSocial], [Activo] FROM [Empresa] WITH (NOLOCK) ORDER BY [EmpresaId] ",true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB2,100, 0,false, false )
					,new CursorDef("P00BB3", "SELECT TOP 1 [EmpresaId], [CertificadoActivo], [CertificadoEmpresa], [CertificadoFechaFin], [CertificadoThumbPrint], [CertificadoSubject] FROM [Certificado] WITH (NOLOCK) WHERE ([EmpresaId] = @EmpresaId) AND ([CertificadoActivo] = 1) AND ([CertificadoFechaFin] < @Gx_date) ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB3,1, 0,true, false )
					,new CursorDef("P00BB4", "SELECT TOP 1 [EmpresaId], [CertificadoActivo], [CertificadoEmpresa], [CertificadoFechaFin], [CertificadoThumbPrint], [CertificadoSubject] FROM [Certificado] WITH (NOLOCK) WHERE ([EmpresaId] = @EmpresaId) AND ([CertificadoActivo] = 1) AND ([CertificadoFechaFin] >= @Gx_date) AND ([CertificadoFechaFin] <= DATEADD(day, 30, @Gx_date)) ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB4,1, 0,true, false )
					,new CursorDef("P00BB5", "SELECT [EmpresaId], [FECabEstadoFactura], [FEFacturaEsExterna], [FECabFechaResumen], [FECabId], [FEFechaAlta] FROM [FECab] WITH (NOLOCK) WHERE ([EmpresaId] = @EmpresaId) AND ([FECabEstadoFactura] = 'BE') AND ([FECabFechaResumen] >= @AV59FECABFechaResumen) ORDER BY [EmpresaId], [FEFechaAlta], [FECabId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB5,100, 0,false, false )
					,new CursorDef("P00BB6", "SELECT TOP 1 [EmpresaId], [MailMensajeEntradaSalida], [MailMensajeFechaHoraEnvio], [MailMensajeId] FROM [MailMensaje] WITH (NOLOCK) WHERE ([EmpresaId] = @EmpresaId) AND ([MailMensajeEntradaSalida] = 'S') AND ([MailMensajeFechaHoraEnvio] >= DATEADD(month, -1, @Gx_date)) ORDER BY [MailMensajeId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB6,1, 0,true, false )
					,new CursorDef("P00BB7", "SELECT TOP 1 [EmpresaId], [MailMensajeEntradaSalida], [MailMensajeFechaHoraRecepcion], [MailMensajeId] FROM [MailMensaje] WITH (NOLOCK) WHERE ([EmpresaId] = @EmpresaId) AND ([MailMensajeEntradaSalida] = 'E') AND ([MailMensajeFechaHoraRecepcion] >= DATEADD(month, -1, @Gx_date)) ORDER BY [MailMensajeId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB7,1, 0,true, false )
					,new CursorDef("P00BB8", "SELECT TOP 1 [CotizacionFecha], [CotizacionMoneda] FROM [Cotizacion] WITH (NOLOCK) WHERE [CotizacionFecha] >= DATEADD(day, -5, @Gx_date) ORDER BY [CotizacionFecha], [CotizacionMoneda] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BB8,1, 0,true, false )
				};
			}
		}

		/// <summary>
		/// Copies the current row into slot 0 of each buffer, using 1-based column numbers. Each
		/// wasNull call refers to the column read just before it. The buffer order matches the
		/// inner arrays given to DataStoreProvider.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			switch ( cursor )
			{
				case 0 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((long[]) buf[1])[0] = rslt.getLong(2);
					((string[]) buf[2])[0] = rslt.getVarchar(3);
					((string[]) buf[3])[0] = rslt.getString(4, 1);
					((bool[]) buf[4])[0] = rslt.wasNull(4);
					return;
				// The two certificate cursors share one column layout, so they share this mapping.
				case 1 :
				case 2 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((short[]) buf[1])[0] = rslt.getShort(2);
					((short[]) buf[2])[0] = rslt.getShort(3);
					((bool[]) buf[3])[0] = rslt.wasNull(3);
					((DateTime[]) buf[4])[0] = rslt.getGXDate(4);
					((string[]) buf[5])[0] = rslt.getVarchar(5);
					((string[]) buf[6])[0] = rslt.getVarchar(6);
					return;
				case 3 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((string[]) buf[1])[0] = rslt.getString(2, 2);
					((bool[]) buf[2])[0] = rslt.wasNull(2);
					((short[]) buf[3])[0] = rslt.getShort(3);
					((bool[]) buf[4])[0] = rslt.wasNull(3);
					((DateTime[]) buf[5])[0] = rslt.getGXDate(4);
					((bool[]) buf[6])[0] = rslt.wasNull(4);
					((long[]) buf[7])[0] = rslt.getLong(5);
					((DateTime[]) buf[8])[0] = rslt.getGXDate(6);
					return;
				// The two mail cursors share a layout. Column 3 holds the send time for cursor 4
				// and the reception time for cursor 5.
				case 4 :
				case 5 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((string[]) buf[1])[0] = rslt.getString(2, 1);
					((DateTime[]) buf[2])[0] = rslt.getGXDateTime(3);
					((long[]) buf[3])[0] = rslt.getLong(4);
					return;
				// The rate date and the currency, read with length argument 3.
				case 6 :
					((DateTime[]) buf[0])[0] = rslt.getGXDate(1);
					((string[]) buf[1])[0] = rslt.getString(2, 3);
					return;
			}
		}

		/// <summary>
		/// Binds parameters in the order the main class passes them to execute. Cursors 1 to 5 take
		/// the company id and then a date; for cursor 3 that date is the 7-day bound, not today.
		/// Cursor 6 takes only the date, and cursor 0 has no parameters, so it has no case.
		/// </summary>
		public void setParameters( int cursor ,
		                           IFieldSetter stmt ,
		                           Object[] parms )
		{
			switch ( cursor )
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 :
					stmt.SetParameter(1, (long)parms[0]);
					stmt.SetParameter(2, (DateTime)parms[1]);
					return;
				case 6 :
					stmt.SetParameter(1, (DateTime)parms[0]);
					return;
			}
		}

	}

}

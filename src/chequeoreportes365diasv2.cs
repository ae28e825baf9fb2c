/*
 * Builds a text report of problem days for one company, covering the 363 days from 3 to 365 days
 * before the server date. It first reads the company's billing start date. For each day from that
 * start on, it then fetches the newest history row for that day through the helper class's
 * cursors. Each day whose state or web service response fits a problem case adds one line to an
 * accumulated string, which is handed back to the caller. The helper class holds the SQL, binds
 * parameters and copies result columns into the one-element arrays that initialize registers with
 * the data store provider, so initialize must run before executePrivate.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
public class chequeoreportes365diasv2 : GXProcedure {
	/// <summary>
	/// Standalone entry: creates its own context and sets IsMain, so cleanup later closes the
	/// connections this instance opened.
	/// </summary>
	public chequeoreportes365diasv2( )
	{
		context = new GeneXus.Application.GxContext();
		GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
		dsDefault = context.GetDataStore("Default");
		IsMain = true;
		context.SetDefaultTheme("Classic");
	}

	/// <summary>
	/// Shares the caller's context; IsMain is false, so cleanup leaves the caller's connections
	/// open.
	/// </summary>
	public chequeoreportes365diasv2( IGxContext context )
	{
		this.context = context;
		IsMain = false;
		dsDefault = context.GetDataStore("Default");
	}

	public void release( )
	{
	}

	/// <summary>
	/// Copies the company id into the field, runs the check, and returns the accumulated report
	/// through the out parameter.
	/// </summary>
	public void execute( ref long aP0_EmpresaId ,
                        out string aP1_VarcharControl )
	{
		this.AV8EmpresaId = aP0_EmpresaId;
		this.AV15VarcharControl = "" ;
		initialize();
		executePrivate();
		aP0_EmpresaId=this.AV8EmpresaId;
		aP1_VarcharControl=this.AV15VarcharControl;
	}

	/// <summary>
	/// Same run as execute, but the report is the return value.
	/// </summary>
	public string executeUdp( ref long aP0_EmpresaId )
	{
		this.AV8EmpresaId = aP0_EmpresaId;
		this.AV15VarcharControl = "" ;
		initialize();
		executePrivate();
		aP0_EmpresaId=this.AV8EmpresaId;
		aP1_VarcharControl=this.AV15VarcharControl;
		return AV15VarcharControl ;
	}

	/// <summary>
	/// Queues the check on a thread pool thread using a fresh instance whose context takes its
	/// initial configuration from this one.
	/// </summary>
	public void executeSubmit( ref long aP0_EmpresaId ,
                             out string aP1_VarcharControl )
	{
		chequeoreportes365diasv2 objchequeoreportes365diasv2;
		objchequeoreportes365diasv2 = new chequeoreportes365diasv2();
		objchequeoreportes365diasv2.AV8EmpresaId = aP0_EmpresaId;
		objchequeoreportes365diasv2.AV15VarcharControl = "" ;
		objchequeoreportes365diasv2.context.SetSubmitInitialConfig(context);
		objchequeoreportes365diasv2.initialize();
		System.Threading.ThreadPool.QueueUserWorkItem( executePrivateCatch, objchequeoreportes365diasv2 );
		aP0_EmpresaId=this.AV8EmpresaId;
		aP1_VarcharControl=this.AV15VarcharControl;
	}

	private void executePrivateCatch( object stateInfo )
	{
		try
		{
			((chequeoreportes365diasv2)stateInfo).executePrivate();
		}
		catch(Exception e)
		{
			// The error is logged and not rethrown: on a thread pool thread nothing would catch it
			// and the whole process would end.
			GXUtil.SaveToEventLog("Design", e);
			Console.WriteLine(e.ToString());
		}
	}

	/// <summary>
	/// Runs the whole check and calls cleanup at the end, so every entry point ends through
	/// cleanup.
	/// </summary>
	void executePrivate( )
	{
		AV15VarcharControl = "" ;
		/* Using cursor P00BC2 */
		pr_default.execute(0, new Object[] {AV8EmpresaId});
		// A status of 101 ends the loop, and the break after the first row keeps only one company
		// row. If no row exists, the start date stays DateTime.MinValue and every checked day
		// passes the date test below.
		while ( (pr_default.getStatus(0) != 101) )
		{
			A1EmpresaId = P00BC2_A1EmpresaId[0] ;
			A171EmpresaComienzoFacturacion = P00BC2_A171EmpresaComienzoFacturacion[0] ;
			AV16EmpresaComienzoFacturacion = A171EmpresaComienzoFacturacion;
			/* Exiting from a For First loop. */
			break;
		}
		pr_default.close(0);
		// The loop starts at 3 and runs through 365 inclusive, so today and the two days before it
		// are never checked. For a server date D, the dates checked are D-3 down to D-365.
		AV11i = 3;
		while ( AV11i <= 365 )
		{
			AV14resumenPendienteFecha = DateTimeUtil.DAdd( DateTimeUtil.ServerDate( context, "DEFAULT"), -AV11i);
			new prcdebugfile(context ).execute(  AV21Pgmname,  "Voy a revisar reporte de fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+"  comienzo facturacion: "+context.localUtil.DToC( AV16EmpresaComienzoFacturacion, 2, "/")) ;
			// Two spaces mark a day with no history row. That value survives only when the cursor
			// returns nothing, and it then maps to the NO GENERADO AUN message.
			AV13ResumenHistoricoEstado = StringUtil.Space( 2);
			AV17ResumenHistoricoWSRespuesta = "";
			// Days before the company's billing start add no line at all.
			if ( AV14resumenPendienteFecha >= AV16EmpresaComienzoFacturacion )
			{
				/* Using cursor P00BC3 */
				pr_default.execute(1, new Object[] {AV8EmpresaId, AV14resumenPendienteFecha});
				// The cursor is TOP 1 ordered by sequence descending, so the single row read is
				// the highest sequence for that day.
				while ( (pr_default.getStatus(1) != 101) )
				{
					A1EmpresaId = P00BC3_A1EmpresaId[0] ;
					A212ResumenPendienteFecha = P00BC3_A212ResumenPendienteFecha[0] ;
					A217ResumenHistoricoEstado = P00BC3_A217ResumenHistoricoEstado[0] ;
					n217ResumenHistoricoEstado = P00BC3_n217ResumenHistoricoEstado[0] ;
					A260ResumenHistoricoWSRespuesta = P00BC3_A260ResumenHistoricoWSRespuesta[0] ;
					A215ResumenHisoricoSecuencia = P00BC3_A215ResumenHisoricoSecuencia[0] ;
					AV13ResumenHistoricoEstado = A217ResumenHistoricoEstado;
					AV17ResumenHistoricoWSRespuesta = A260ResumenHistoricoWSRespuesta;
					// A fetched row with a blank or null state counts as PE. This differs from a
					// missing row, which keeps the two untrimmed spaces.
					if ( StringUtil.StrCmp(StringUtil.Trim( AV13ResumenHistoricoEstado), "") == 0 )
					{
						AV13ResumenHistoricoEstado = "PE";
					}
					new prcdebugfile(context ).execute(  AV21Pgmname,  context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" "+AV13ResumenHistoricoEstado) ;
					/* Exiting from a For First loop. */
					break;
				}
				pr_default.close(1);
				// For states other than AR and DR, at most one of the checks below matches. A
				// state outside BR, FR, two spaces, FC and PE adds nothing.
				if ( ! ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "AR") == 0 || StringUtil.StrCmp(AV13ResumenHistoricoEstado, "DR") == 0 ) )
				{
					if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "BR") == 0 )
					{
						// Each report line ends with LF, CR and then the platform newline.
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" tiene estado Rechazado ..."+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
					if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "FR") == 0 )
					{
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" tiene estado GESTIONADO ****"+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
					if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, StringUtil.Space( 2)) == 0 )
					{
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" tiene estado NO GENERADO AUN ????"+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
					if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "FC") == 0 )
					{
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" FALLO CONSULTA "+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
					if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "PE") == 0 )
					{
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" esta generado pero pendiente de envio"+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
				}
				else
				{
					// Reached only for AR or DR, which can come only from a row fetched this
					// iteration, so A260 holds that day's response. The pattern is padded with %
					// to 2097152 characters, so it matches when the tag appears anywhere in the
					// response text. A response holding either tag adds nothing.
					if ( StringUtil.Like( A260ResumenHistoricoWSRespuesta, StringUtil.PadR( "%<Estado>AR</Estado>", 2097152, "%"))  || StringUtil.Like( A260ResumenHistoricoWSRespuesta, StringUtil.PadR( "%<Estado>DR</Estado>", 2097152, "%")) )
					{
					}
					else
					{
						AV15VarcharControl = AV15VarcharControl+"Resumen Fecha: "+context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/")+" FALLO AL ENVIARSE , HAY QUE REGENERAR MISMA ULTIMA SECUENCIA NUEVAMENTE"+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
					}
				}
			}
			// 365 fits in a short, so the cast cannot overflow here.
			AV11i = (short)(AV11i+1);
		}
		// The header is added only when at least one day produced a line, so a clean run returns
		// an empty string.
		if ( StringUtil.StrCmp(StringUtil.Trim( AV15VarcharControl), "") != 0 )
		{
			AV15VarcharControl = "CONTROL DE REPORTES: "+AV15VarcharControl+StringUtil.Chr( 10)+StringUtil.Chr( 13)+StringUtil.NewLine();
		}
		// The final report is logged even when empty.
		new prcdebugfile(context ).execute(  AV21Pgmname,  "Varchar Control: "+AV15VarcharControl) ;
		cleanup();
	}

	/// <summary>
	/// Closes connections only for a standalone run, then exits through exitApplication.
	/// </summary>
	public void cleanup( )
	{
		CloseOpenCursors();
		if ( IsMain )
		{
			context.CloseConnections();
		}
		exitApplication();
	}

	protected void CloseOpenCursors( )
	{
	}

	/// <summary>
	/// Each result buffer is a one-element array that the provider fills in place on every fetch.
	/// The order inside each inner array must match the buf indexes used by getResults.
	/// </summary>
	public override void initialize( )
	{
		scmdbuf = "";
		P00BC2_A1EmpresaId = new long[1] ;
		P00BC2_A171EmpresaComienzoFacturacion = new DateTime[] {DateTime.MinValue} ;
		A171EmpresaComienzoFacturacion = DateTime.MinValue;
		AV16EmpresaComienzoFacturacion = DateTime.MinValue;
		AV14resumenPendienteFecha = DateTime.MinValue;
		AV21Pgmname = "";
		AV13ResumenHistoricoEstado = "";
		AV17ResumenHistoricoWSRespuesta = "";
		P00BC3_A1EmpresaId = new long[1] ;
		P00BC3_A212ResumenPendienteFecha = new DateTime[] {DateTime.MinValue} ;
		P00BC3_A217ResumenHistoricoEstado = new string[] {""} ;
		P00BC3_n217ResumenHistoricoEstado = new bool[] {false} ;
		P00BC3_A260ResumenHistoricoWSRespuesta = new string[] {""} ;
		P00BC3_A215ResumenHisoricoSecuencia = new short[1] ;
		A212ResumenPendienteFecha = DateTime.MinValue;
		A217ResumenHistoricoEstado = "";
		A260ResumenHistoricoWSRespuesta = "";
		pr_default = new DataStoreProvider(context, new chequeoreportes365diasv2__default(),
            new Object[][] {
                new Object[] {
               P00BC2_A1EmpresaId, P00BC2_A171EmpresaComienzoFacturacion
               }
               , new Object[] {
               P00BC3_A1EmpresaId, P00BC3_A212ResumenPendienteFecha, P00BC3_A217ResumenHistoricoEstado, P00BC3_n217ResumenHistoricoEstado, P00BC3_A260ResumenHistoricoWSRespuesta, P00BC3_A215ResumenHisoricoSecuencia
               }
            }
         );
         // The program name is set after the provider is built, and every debug log call uses it.
         AV21Pgmname = "ChequeoReportes365diasV2";
         context.Gx_err = 0;
	}

	private short AV11i ;
	private short A215ResumenHisoricoSecuencia ;
	private long AV8EmpresaId ;
	private long A1EmpresaId ;
	private string scmdbuf ;
	private string AV21Pgmname ;
	private string AV13ResumenHistoricoEstado ;
	private string A217ResumenHistoricoEstado ;
	private DateTime A171EmpresaComienzoFacturacion ;
	private DateTime AV16EmpresaComienzoFacturacion ;
	private DateTime AV14resumenPendienteFecha ;
	private DateTime A212ResumenPendienteFecha ;
	private bool n217ResumenHistoricoEstado ;
	private string AV17ResumenHistoricoWSRespuesta ;
	private string A260ResumenHistoricoWSRespuesta ;
	private string AV15VarcharControl ;
	private IDataStoreProvider pr_default ;
	private long[] P00BC2_A1EmpresaId ;
	private DateTime[] P00BC2_A171EmpresaComienzoFacturacion ;
	private long[] P00BC3_A1EmpresaId ;
	private DateTime[] P00BC3_A212ResumenPendienteFecha ;
	private string[] P00BC3_A217ResumenHistoricoEstado ;
	private bool[] P00BC3_n217ResumenHistoricoEstado ;
	private string[] P00BC3_A260ResumenHistoricoWSRespuesta ;
	private short[] P00BC3_A215ResumenHisoricoSecuencia ;
	private string aP1_VarcharControl ;
	private IGxDataStore dsDefault ;
   private long aP0_EmpresaId ;
}

/// <summary>
/// Supplies the SQL text, parameter binding and column reading for the two cursors that the
/// procedure runs by index 0 and 1.
/// </summary>
public class chequeoreportes365diasv2__default : DataStoreHelperBase, IDataStoreHelper
{
	public ICursor[] getCursors( )
	{
		cursorDefinitions();
		return new Cursor[] {
		 new ForEachCursor(def[0])
		,new ForEachCursor(def[1])
		};
	}

	/// <summary>
	/// Static, so the definitions are built once on first use and shared by all instances.
	/// </summary>
	private static CursorDef[] def;
	private void cursorDefinitions( )
	{
		if ( def == null )
		{
			Object[] prmP00BC2;
			 prmP00BC2 = new Object[] {
			new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0}
			};
			Object[] prmP00BC3;
			 prmP00BC3 = new Object[] {
			new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0} ,
			new Object[] {"@AV14resumenPendienteFecha",SqlDbType.DateTime,8,0}
			};
			// P00BC2 reads the single company row. P00BC3 returns at most one history row for a
			// company and day, the one with the highest sequence.
			def= new CursorDef[] {
				new CursorDef("P00BC2", "SELECT [EmpresaId], [EmpresaComienzoFacturacion] FROM [Empresa] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BC2,1, 0,false, true )
				,new CursorDef("P00BC3", "SELECT TOP 1 [EmpresaId], [ResumenPendienteFecha], [ResumenHistoricoEstado], [ResumenHistoricoWSRespuesta], [ResumenHisoricoSecuencia] FROM [ResumenPendienteHistorico] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId and [ResumenPendienteFecha] = @AV14resumenPendienteFecha ORDER BY [EmpresaId], [ResumenPendienteFecha], [ResumenHisoricoSecuencia] DESC ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BC3,1, 0,true, true )
			};
		}
	}

	/// <summary>
	/// Copies the current row into the buffers registered in initialize, indexed in the same order
	/// as there.
	/// </summary>
	public void getResults( int cursor ,
		                 IFieldGetter rslt ,
		                 Object[] buf )
     {
		switch ( cursor )
		{
			case 0 :
				((long[]) buf[0])[0] = rslt.getLong(1);
				((DateTime[]) buf[1])[0] = rslt.getGXDate(2);
				return;
			// The state is read as a 2-character string, and a separate flag records whether it
			// was null. The response is read as long text.
			case 1 :
				((long[]) buf[0])[0] = rslt.getLong(1);
				((DateTime[]) buf[1])[0] = rslt.getGXDate(2);
				((string[]) buf[2])[0] = rslt.getString(3, 2);
				((bool[]) buf[3])[0] = rslt.wasNull(3);
				((string[]) buf[4])[0] = rslt.getLongVarchar(4);
				((short[]) buf[5])[0] = rslt.getShort(5);
				return;
		}
	}

	/// <summary>
	/// Binds parameters by position in the order of the prmP00BC2 and prmP00BC3 declarations:
	/// company id first, then the day.
	/// </summary>
	public void setParameters( int cursor ,
		                        IFieldSetter stmt ,
		                        Object[] parms )
	{
		switch ( cursor )
		{
			case 0 :
				stmt.SetParameter(1, (long)parms[0]);
				return;
			case 1 :
				stmt.SetParameter(1, (long)parms[0]);
				stmt.SetParameter(2, (DateTime)parms[1]);
				return;
		}
	}

}

}

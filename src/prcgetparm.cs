/*
 * Looks up one parameter's value by id in the Parametro table and returns it through the out
 * parameter. initialize builds one-slot result arrays and a DataStoreProvider around
 * prcgetparm__default, which holds the SQL, binds the id into it and copies a row's columns into
 * those arrays. executePrivate opens the cursor, takes the first row's value and closes the
 * cursor.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
public class prcgetparm : GXProcedure {
	public prcgetparm( IGxContext context )
	{
		this.context = context;
		IsMain = false;
		dsDefault = context.GetDataStore("Default");
	}

	public void execute( string aP0_ParametroId ,
                        out string aP1_ParametroValor )
	{
		this.AV8ParametroId = aP0_ParametroId;
		this.AV9ParametroValor = "" ;
		initialize();
		executePrivate();
		aP1_ParametroValor=this.AV9ParametroValor;
	}

	void executePrivate( )
	{
		// A parameter that is not in the table gives "".
		AV9ParametroValor = "";
		/* Using cursor P00BD2 */
		pr_default.execute(0, new Object[] {AV8ParametroId});
		// Opening the cursor already reads the first row, so status 101 here means no row matched
		// and the value stays "". The break keeps one row at most, in line with the TOP 1 in the
		// SQL.
		while ( (pr_default.getStatus(0) != 101) )
		{
			// These arrays are the same objects given to DataStoreProvider as cursor 0's buffers,
			// so getResults has just filled their first slots.
			A700ParametroId = P00BD2_A700ParametroId[0] ;
			A701ParametroValor = P00BD2_A701ParametroValor[0] ;
			AV9ParametroValor = A701ParametroValor;
			/* Exiting from a For First loop. */
			break;
		}
		pr_default.close(0);
		cleanup();
	}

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

	public override void initialize( )
	{
		// The arrays must exist before the provider is built, because it keeps these references as
		// the buffers it writes into.
		P00BD2_A700ParametroId = new string[] {""} ;
		P00BD2_A701ParametroValor = new string[] {""} ;
		A700ParametroId = "";
		A701ParametroValor = "";
		pr_default = new DataStoreProvider(context, new prcgetparm__default(),
            new Object[][] {
                new Object[] {
               P00BD2_A700ParametroId, P00BD2_A701ParametroValor
               }
            }
         );
		context.Gx_err = 0;
	}

	private string AV8ParametroId ;
	private string AV9ParametroValor ;
	private string A700ParametroId ;
	private string A701ParametroValor ;
	private IDataStoreProvider pr_default ;
	private string[] P00BD2_A700ParametroId ;
	private string[] P00BD2_A701ParametroValor ;
	private IGxDataStore dsDefault ;
}

public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
{
	public ICursor[] getCursors( )
	{
		cursorDefinitions();
		return new Cursor[] {
		 new ForEachCursor(def[0])
		};
	}

	private static CursorDef[] def;
	private void cursorDefinitions( )
	{
		// def is static, so the definition is built on the first getCursors call and shared by
		// every later instance.
		if ( def == null )
		{
			Object[] prmP00BD2;
			 prmP00BD2 = new Object[] {
			new Object[] {"@AV8ParametroId",SqlDbType.VarChar,40,0}
			};
			def= new CursorDef[] {
				new CursorDef("P00BD2", "SELECT TOP 1 [ParametroId], [ParametroValor] FROM [Parametro] WITH (NOLOCK) WHERE [ParametroId] = @AV8ParametroId ORDER BY [ParametroId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00BD2,1, 0,true, false )
			};
		}
	}

	public void getResults( int cursor ,
		                 IFieldGetter rslt ,
		                 Object[] buf )
     {
		switch ( cursor )
		{
			// Columns count from 1: column 1 goes into buffer 0 and column 2 into buffer 1. A NULL
			// reads as "".
			case 0 :
				((string[]) buf[0])[0] = rslt.getVarchar(1);
				((string[]) buf[1])[0] = rslt.getVarchar(2);
				return;
		}
	}

	public void setParameters( int cursor ,
		                        IFieldSetter stmt ,
		                        Object[] parms )
	{
		switch ( cursor )
		{
			case 0 :
				// Index 1 is the statement's only parameter, the id passed to pr_default.execute
				// in parms[0].
				stmt.SetParameter(1, (string)parms[0]);
				return;
		}
	}

}

}

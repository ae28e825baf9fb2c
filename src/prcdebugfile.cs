/*
 * Appends one timestamped line with a program name and a text to a log file; execute stores both
 * arguments, initialize clears the line, and executePrivate builds and writes it.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
public class prcdebugfile : GXProcedure {
	public prcdebugfile( IGxContext context )
	{
		this.context = context;
		IsMain = false;
	}

	public void execute( string aP0_Pgmname ,
                        string aP1_Texto )
	{
		this.AV8Pgmname = aP0_Pgmname;
		this.AV9Texto = aP1_Texto;
		initialize();
		executePrivate();
	}

	void executePrivate( )
	{
		// One line a call, appended to debug.log in the working folder: date and time, program name, text.
		AV10Linea = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+" "+AV8Pgmname+" "+AV9Texto;
		// The relative path resolves against the current working folder, so a change of folder
		// moves the log; AppendAllText creates the file when it is missing.
		System.IO.File.AppendAllText( "debug.log", AV10Linea+StringUtil.NewLine( ));
		cleanup();
	}

	public void cleanup( )
	{
		if ( IsMain )
		{
			context.CloseConnections();
		}
		exitApplication();
	}

	public override void initialize( )
	{
		AV10Linea = "";
		context.Gx_err = 0;
	}

	private string AV8Pgmname ;
	private string AV9Texto ;
	private string AV10Linea ;
}

}

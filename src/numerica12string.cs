/*
 * Turns a number into its 12-character text, padded with zeros on the left, and returns it through
 * the out parameter; execute resets the error code, converts, then copies the result out.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
public class numerica12string : GXProcedure {
	public numerica12string( IGxContext context )
	{
		this.context = context;
		IsMain = false;
	}

	public void execute( long aP0_Numero ,
                        out string aP1_String )
	{
		this.AV8Numero = aP0_Numero;
		this.AV9String = "" ;
		initialize();
		executePrivate();
		aP1_String=this.AV9String;
	}

	/// <summary>
	/// Str right-aligns the number in 12 blank-padded characters, Trim drops the blanks and PadL
	/// refills with zeros: 21123456001 becomes "021123456001".
	/// </summary>
	void executePrivate( )
	{
		// The RUT has 12 digits: a shorter number gets zeros on the left.
		AV9String = StringUtil.PadL( StringUtil.Trim( StringUtil.Str( AV8Numero, 12, 0)), 12, "0");
		cleanup();
	}

	/// <summary>
	/// Connections close only when IsMain is true, and the constructor sets it false.
	/// </summary>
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
		context.Gx_err = 0;
	}

	private long AV8Numero ;
	private string AV9String ;
}

}

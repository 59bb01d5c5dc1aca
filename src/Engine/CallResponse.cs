/*
 * Carries the result of a call action: an ActionResponse status plus the number, DTMF string and
 * dial name, which SetCallParams stores after construction.
 */
using System;

namespace Alteno.Engine
{
	public class CallResponse:ActionResponse
	{
		#region field_calls
		private String message;
		private String number;
		private String dtmf;
		private String dialName;
		#endregion
		
		#region CallResponse
		public virtual String Number 
		{
			get { return number; }
		}
		public virtual String Dtmf 
		{
			get { return dtmf; }
		}
		public virtual String Name 
		{
			get { return dialName; }
		}
		#endregion
		
		#region constructers_calls
		public CallResponse(ResponseStatus status) : base(status)
		{
		}
		
		/// <summary>
		/// Until this is called, Number, Dtmf and Name return null; each call overwrites all four
		/// fields.
		/// </summary>
		public virtual void  SetCallParams(System.String strMessage, System.String strNumber, System.String strDtmf, System.String strDialName)
		{
			message = strMessage;
			number = strNumber;
			dtmf = strDtmf;
			dialName = strDialName;
		}
		#endregion
	}
}

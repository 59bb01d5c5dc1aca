/*
 * Wraps an ActionResponse status with the created chat room. Reading NewRoom before it is set
 * throws ArgumentNullException instead of returning null.
 */
using System;

namespace Alteno.Engine
{
	public class CreateChatResponse : ActionResponse
	{
		#region fields
		private Alteno.Model.ChatRoom newRoom;
		#endregion
		
		#region constructors and properties
		public CreateChatResponse(ResponseStatus iStatus):base(iStatus)
		{
		}
		
		public Alteno.Model.ChatRoom NewRoom 
		{
			get 
			{
				if (newRoom == null) throw new ArgumentNullException();
				return newRoom;
			}
			
			set { newRoom = value; }
		}
		#endregion
	}
}

using System;

namespace Alteno.Engine
{
	public class HelpResponse : ActionResponse
	{
		#region fields_help
		private String webUrl;
		#endregion
		
		#region HelpResponse
		public virtual String WebUrl
		{
			get 
			{
				if (this.webUrl == null) this.webUrl = "";
				if (this.webUrl.IndexOf("http://") == -1 && this.webUrl.IndexOf("https://") == -1)
				{
					this.webUrl = "http://" + this.webUrl;
				}
				return this.webUrl;
			}
			set
			{
				this.webUrl = value;
			}
		}
		#endregion
		
		#region constructors_help
		public HelpResponse(ResponseStatus status) : base(status)
		{
		}
		#endregion
	}
}

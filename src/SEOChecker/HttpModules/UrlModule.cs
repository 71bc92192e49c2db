/*
 * An HTTP module whose Init registers nothing with the application, and whose handler methods and
 * Dispose have empty bodies, so requests pass through unchanged.
 */
using System;
using System.Web;

namespace SEOChecker.HttpModules
{
    public class UrlModule : IHttpModule
    {
		private void context_BeginRequest(object sender, EventArgs e)
		{
		}

		public void Init(HttpApplication context)
		{
		}

		private void context_Error(object sender, EventArgs e)
		{
		}

		private void context_EndRequest(object sender, EventArgs e)
		{
		}

		#region IHttpModule Members

		public void Dispose()
		{
		}
		#endregion
	}
}

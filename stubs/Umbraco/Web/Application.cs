// Stand-in for the Umbraco 8 host: the HttpApplication a site's Global.asax inherits.
using System;
using System.Web;

namespace Umbraco.Core
{
    public abstract class UmbracoApplicationBase : HttpApplication
    {
        /// <summary>Raised for each HttpApplication instance once it is initialised; the sender is the application.</summary>
        public static event EventHandler ApplicationInit;

        public override void Init()
        {
            base.Init();
            ApplicationInit?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Umbraco.Web
{
    using Umbraco.Web.Composing;

    public class UmbracoApplication : Umbraco.Core.UmbracoApplicationBase
    {
        /// <summary>Boots the host on the first application, then the add-on's components hook each one.</summary>
        public override void Init()
        {
            UmbracoRuntime.Boot();
            BeginRequest += (sender, e) => Current.UmbracoContext = UmbracoContextFactory.Create(new HttpContextWrapper(Context));
            PostResolveRequestCache += (sender, e) => FrontEndRouting.Route(Context);
            base.Init();
        }

        /// <summary>
        /// Restarts the application: the server process ends once the current response is sent,
        /// and example/start's loop starts it again (unloading the application domain is not
        /// reliable under Mono).
        /// </summary>
        public static void Restart() => System.Threading.Tasks.Task.Delay(1000).ContinueWith(_ => Environment.Exit(0));
    }
}

/*
 * Shows the configured site name in a label, or sends the user to the error page when the settings
 * could not be loaded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CustomXmlConfiguration.Configs;

namespace CustomXmlConfiguration
{
    public partial class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Settings configs = SettingsManager.WebSiteSettings;
            if (configs == null)
            {
                Response.Redirect("~/Error.aspx?msg=Website Configuration problem! please contact with webmaster.");
            }
            // This runs only with non-null settings, since the one-argument Redirect ends the
            // response.
            lblShowSettings.Text = configs.Name;
        }
    }
}

/*
 * Registers the user control for Ajax calls and exposes LoadWUCLocations, which hands its
 * arguments to General.FillLocationsDropDown and returns that string unchanged.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WUCLocations : System.Web.UI.UserControl
{

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(WUCLocations));
    }

    [Ajax.AjaxMethod]
    public string LoadWUCLocations(string locationType, int parentId, string changeMethod)
    {
        General objGeneral = new General();

        // char.Parse throws unless locationType is exactly one character long.
        return objGeneral.FillLocationsDropDown(char.Parse(locationType), parentId, changeMethod);
        
    }
}

using System.Web.UI;

public partial class PageMenuMUC : UserControl
{
    // the page menu in its plainest form: a heading with the menu's name
    public void CreatePageMenu(string strMenuName)
    {
        ltMenu.Text = strMenuName;
    }
}

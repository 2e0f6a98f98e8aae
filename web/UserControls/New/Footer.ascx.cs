/// <summary>
/// The pages' footer, closing the page.
/// </summary>
public class UserControls_New_Footer : System.Web.UI.UserControl
{
}

namespace TORMETO.View.Pages.Help
{
    public interface IHelpablePage
    {
        Xamarin.Forms.View HelpView { get; }
    }
}

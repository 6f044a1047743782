// Stand-in for Rg.Plugins.Popup (its Android entry point): with no Android platform there is nothing to set up.
namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context, object bundle)
        {
        }
    }
}

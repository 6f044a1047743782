// Stand-in for CarouselView.FormsPlugin's Android part (assembly CarouselView.FormsPlugin.Android): no renderer to set up.
namespace CarouselView.FormsPlugin.Android
{
    public class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}

/*
 * Replaces the renderer for every ViewCell in the app. When a cell is built inside an Android
 * ListView, it makes that list's selector and cache color hint transparent, so touched or selected
 * rows show no highlight. Cells with other parents are left unchanged.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(ViewCell), typeof(TORMETO.Droid.Renderers.ViewCellTransparentSelectorCustomRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class ViewCellTransparentSelectorCustomRenderer : ViewCellRenderer
    {
        #region Methods

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            if (parent is Android.Widget.ListView listView)
            {
                listView.SetSelector(Android.Resource.Color.Transparent);
                listView.CacheColorHint = Color.Transparent;
            }

            return base.GetCellCore(item, convertView, parent, context);
        }

        #endregion
    }
}

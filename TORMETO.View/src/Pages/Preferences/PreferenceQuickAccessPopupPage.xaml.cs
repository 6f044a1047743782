/*
 * Shows a popup page bound to a preference quick-access view model, which gets a callback that
 * closes the popup. Tapping the grey background closes the popup through that same close method,
 * so both routes call the navigation manager the same way. Page lifecycle events are passed to the
 * view model after the base page handles them.
 */
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Preferences;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    /// <summary>
    /// お気に入りの顧客や商品の一覧をポップアップページに表示する
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceQuickAccessPopupPage : PopupPage
    {
        /// <summary>
        /// Holds the same instance as BindingContext, so the lifecycle methods reach the view model
        /// that the XAML is bound to.
        /// </summary>
        private readonly PreferenceQuickAccessViewModel _viewModel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PreferenceQuickAccessPopupPage() :
            base()
        {
            //ビューモデルの定義
            BindingContext = _viewModel = new PreferenceQuickAccessViewModel(
                async () => await CloseOverlay());
            // BindingContext is set before the XAML loads, so its bindings attach to this view
            // model from the start.
            InitializeComponent();
        }

        //Xamarin.Forms.Pageのライフサイクルクラス群
        //--------------------
        /// <summary>
        /// ページ表示時の処理
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        /// <summary>
        /// ページ非表示の処理
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The base handler runs first, then the view model is told the page is gone.
            _viewModel.OnDisappearing();
        }
        //--------------------

        /// <summary>
        /// 項目選択時の処理（選択を解除する）
        /// </summary>
        /// <param name="sender">押下されたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void PreferenceListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// 背景グレーのタップ時の処理（モーダルを閉じる）
        /// </summary>
        /// <param name="sender">押下されたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void TouchButtonFrame_Touched(object sender, TouchedEventArgs e)
        {
            await CloseOverlay();
        }
        /// <summary>
        /// モーダルを閉じる処理
        /// </summary>
        private async Task CloseOverlay()
        {
            // ポップアップを閉じる
            await MasterDetailNavigationManager.Instance.ClosePreferenceListPopupPageAsync(true);
        }
    }
}

/*
 * Builds the code-behind of a blinds section view whose five icons (Auto, Asservissement, VRx,
 * Arriere, Dazzled) are wired entirely in the constructor after the XAML has loaded. Each icon's
 * BindingContext is bound to a same-named property of the templated parent through
 * BinaryLabelConverter, which receives an on/off pair of icon names and font families. Tap
 * recognizers bind to command properties on that parent. At the end of the file, private
 * properties expose the section view model's commands, or null when BindingContext is another
 * type. Trigger bindings are set last.
 */
using System.Windows.Input;
using TORMETO.Resources;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using TORMETO.ViewModel.Sections.Lights.Devices.Dynamic;
using TORMETO.ViewModel.Sections.Miscellaneous.Devices;
using TORMETO.ViewModel.Sections.Miscellaneous.Devices.Blind;
using TORMETO.ViewModel.Sections.Pools.Devices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Devices\\Sections\\Blinds\\DeviceGlobalBlindsInfiniteRotationView.xaml")]
    public partial class DeviceGlobalBlindsInfiniteRotationView : BaseSectionView
    {
        /// <summary>
        /// The order of the three regions matters only in that all of them must follow
        /// InitializeComponent. Every binding here is created once per view instance.
        /// </summary>
        public DeviceGlobalBlindsInfiniteRotationView()
        {
            // Must run first, because Auto, Asservissement, VRx, Arriere and Dazzled, and their
            // Triggers collections, come from the XAML and are not available before it. The
            // trigger region later casts Auto.Triggers[0] and Asservissement.Triggers[0] and [1]
            // to DataTrigger, so the XAML must declare those triggers at those positions or the
            // cast or the index fails.
            InitializeComponent();

            #region Liaison BindingContext

            // The converter parameter pairs the kinetic Auto icon for the on state with the
            // Auto-off icon for the off state, both in the Blinds carousel font.
            Auto.SetBinding(IconView.BindingContextProperty,
                new Binding(path: nameof(Auto),
                    source: RelativeBindingSource.TemplatedParent,
                    converter: TranslateExtension.BinaryLabelConverter,
                    converterParameter: new TORMETO.Model.Shared.Enums.BinaryLabel(
                        nameOn: Icons.icon_Auto_Kinetic,
                        nameOff: Icons.icon_Auto_Off_Kinetic)
                    {
                        FontFamilyOn = AppVariables.CarouselIconsFontFamily["Blinds"],
                        FontFamilyOff = AppVariables.CarouselIconsFontFamily["Blinds"]
                    }
                )
            );

            // Unlike the other icons, this one uses the Light carousel font family. Its off glyph
            // is the same icon that Auto shows when on.
            Asservissement.SetBinding(IconView.BindingContextProperty,
                new Binding(path: nameof(Asservissement),
                    source: RelativeBindingSource.TemplatedParent,
                    converter: TranslateExtension.BinaryLabelConverter,
                    converterParameter: new TORMETO.Model.Shared.Enums.BinaryLabel(
                        nameOn: Icons.icon_Auto_Off_Asservi,
                        nameOff: Icons.icon_Auto_Kinetic)
                    {
                        FontFamilyOn = AppVariables.CarouselIconsFontFamily["Light"],
                        FontFamilyOff = AppVariables.CarouselIconsFontFamily["Light"]
                    }
                )
            );

            // Both states name the same icon, so the glyph does not change with the VRx value;
            // only the converter's handling of the state can differ.
            VRx.SetBinding(IconView.BindingContextProperty,
                new Binding(path: nameof(VRx),
                    source: RelativeBindingSource.TemplatedParent,
                    converter: TranslateExtension.BinaryLabelConverter,
                    converterParameter: new TORMETO.Model.Shared.Enums.BinaryLabel(
                        nameOn: Icons.icon_VR_Global,
                        nameOff: Icons.icon_VR_Global)
                    {
                        FontFamilyOn = AppVariables.CarouselIconsFontFamily["Blinds"],
                        FontFamilyOff = AppVariables.CarouselIconsFontFamily["Blinds"]
                    }
                )
            );

            // The on state maps to the negative-direction icon and the off state to the positive
            // one, so the arrow reflects the Arriere value.
            Arriere.SetBinding(IconView.BindingContextProperty,
                new Binding(path: nameof(Arriere),
                    source: RelativeBindingSource.TemplatedParent,
                    converter: TranslateExtension.BinaryLabelConverter,
                    converterParameter: new TORMETO.Model.Shared.Enums.BinaryLabel(
                        nameOn: Icons.icon_Dir_Negatif,
                        nameOff: Icons.icon_Dir_Positif)
                    {
                        FontFamilyOn = AppVariables.CarouselIconsFontFamily["Blinds"],
                        FontFamilyOff = AppVariables.CarouselIconsFontFamily["Blinds"]
                    }
                )
            );

            // As with VRx, on and off share one icon name, so the glyph stays fixed whatever
            // Dazzled holds.
            Dazzled.SetBinding(IconView.BindingContextProperty,
                new Binding(path: nameof(Dazzled),
                    source: RelativeBindingSource.TemplatedParent,
                    converter: TranslateExtension.BinaryLabelConverter,
                    converterParameter: new TORMETO.Model.Shared.Enums.BinaryLabel(
                        nameOn: Icons.icon_Dazzled,
                        nameOff: Icons.icon_Dazzled)
                    {
                        FontFamilyOn = AppVariables.CarouselIconsFontFamily["Blinds"],
                        FontFamilyOff = AppVariables.CarouselIconsFontFamily["Blinds"]
                    }
                )
            );
            #endregion

            #region Liaison Command

            // Only Auto's tap sets a CommandParameter: the Auto value passed through
            // EnumInvertConverter. The command therefore receives the converted value rather than
            // the raw current one. SafeBind is chained, so the object returned by the second call
            // is what is added to the collection.
            Auto.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            }.SafeBind(TapGestureRecognizer.CommandProperty, new Binding(path: nameof(ToggleAutoCommand),
                source: RelativeBindingSource.TemplatedParent))
                .SafeBind(TapGestureRecognizer.CommandParameterProperty, new Binding(path: nameof(Auto),
                source: RelativeBindingSource.TemplatedParent, converter: TranslateExtension.EnumInvertConverter))
            );

            // The bound ToggleAsservCommand property returns the view model's ToggleAutoCommand,
            // so a tap here runs the same command as Auto. No CommandParameter is bound, so that
            // command receives null as its parameter.
            Asservissement.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            }.SafeBind(TapGestureRecognizer.CommandProperty, new Binding(path: nameof(ToggleAsservCommand),
                source: RelativeBindingSource.TemplatedParent))
            );

            // Binds to ToggleVRxCommand. Like every command property below, it is null whenever
            // BindingContext is not a DeviceGlobalBlindsInfiniteRotationSectionViewModel, and a
            // tap then does nothing.
            VRx.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            }.SafeBind(TapGestureRecognizer.CommandProperty, new Binding(path: nameof(ToggleVRxCommand),
                source: RelativeBindingSource.TemplatedParent))
            );

            // A tap on Arriere runs the view model's ToggleReverseCommand through the
            // ToggleReverseCommand property, with no parameter.
            Arriere.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            }.SafeBind(TapGestureRecognizer.CommandProperty, new Binding(path: nameof(ToggleReverseCommand),
                source: RelativeBindingSource.TemplatedParent))
            );
            // Dazzled is wired the same way as Arriere, here to ToggleDazzledCommand. After this,
            // the trigger region binds both of Asservissement's DataTriggers to Auto rather than
            // to Asservissement, so that icon's triggers follow the Auto state.
            Dazzled.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            }.SafeBind(TapGestureRecognizer.CommandProperty, new Binding(path: nameof(ToggleDazzledCommand),
                source: RelativeBindingSource.TemplatedParent))
            );

            #endregion

            #region Liaison Triggers

            ((DataTrigger) Auto.Triggers[0]).Binding =
                new Binding(nameof(Auto), source: RelativeBindingSource.TemplatedParent);

            ((DataTrigger) Asservissement.Triggers[0]).Binding =
                new Binding(nameof(Auto), source: RelativeBindingSource.TemplatedParent);

            ((DataTrigger) Asservissement.Triggers[1]).Binding =
                new Binding(nameof(Auto), source: RelativeBindingSource.TemplatedParent);

            #endregion
        }

        #region Binding

        /// <summary>
        /// Liaison XAML sur commande ToggleAutoCommand
        /// </summary>
        private ICommand ToggleAutoCommand => (BindingContext is DeviceGlobalBlindsInfiniteRotationSectionViewModel viewModel) ? viewModel.ToggleAutoCommand : null;

        /// <summary>
        /// Liaison XAML sur commande ToggleAsservCommand
        /// </summary>
        /// <remarks>
        /// Même commande que Auto_pressedCmd
        /// </remarks>
        private ICommand ToggleAsservCommand => (BindingContext is DeviceGlobalBlindsInfiniteRotationSectionViewModel viewModel) ? viewModel.ToggleAutoCommand : null;

        /// <summary>
        /// Liaison XAML sur commande ToggleVRxCommand
        /// </summary>
        private ICommand ToggleVRxCommand => (BindingContext is DeviceGlobalBlindsInfiniteRotationSectionViewModel viewModel) ? viewModel.ToggleVRxCommand : null;

        /// <summary>
        /// Liaison XAML sur commande ToggleReverseCommand
        /// </summary>
        private ICommand ToggleReverseCommand => (BindingContext is DeviceGlobalBlindsInfiniteRotationSectionViewModel viewModel) ? viewModel.ToggleReverseCommand : null;

        /// <summary>
        /// Liaison XAML sur commande ToggleDazzledCommand
        /// </summary>
        private ICommand ToggleDazzledCommand => (BindingContext is DeviceGlobalBlindsInfiniteRotationSectionViewModel viewModel) ? viewModel.ToggleDazzledCommand : null;


        #endregion
    }
}

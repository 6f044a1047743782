/*
 * Builds the row template for a blinds entry in a device scene, as one part of the partial page
 * class. Each row is a flex layout whose children sit in the order they are added: a margin box,
 * an image placeholder, a stack holding the rotation image and group name, a padding box, the
 * blind level label, and a closing margin box. Every binding path is a property name looked up on
 * the row's item.
 */
using TORMETO.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        private DataTemplate CreateSceneBlindsDetailsTemplate()
        {
            // The factory runs once for each row, so every row gets its own view tree and
            // bindings.
            return new DataTemplate(() =>
            {
                var cell = new FlexLayout
                {
                    Style = FindStyle("FlexLayoutItemStyle"),
                    AutomationId = "SceneBlindsDetailsCell"
                };

                cell.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });
                cell.Children.Add(new BoxView { Style = FindStyle("BoxViewImagePlaceholderStyle") });

                var composite = new StackLayout { Style = FindStyle("StackLayoutCompositeElementStyle") };

                var rotationImage = new Image { Style = FindStyle("ImageBlindRotationStyle") };
                rotationImage.SetBinding(Image.SourceProperty, "RotationImage");
                // The image's automation id comes from each item's RotationAutomationId, while the
                // other ids are fixed strings shared by every row.
                rotationImage.SetBinding(AutomationBinding.AutomationIdProperty, "RotationAutomationId");
                composite.Children.Add(rotationImage);

                var groupNameLabel = new Label
                {
                    Style = FindStyle("LabelItemStyle"),
                    AutomationId = "SceneBlindsGroupNameLabel"
                };
                groupNameLabel.SetBinding(Label.TextProperty, "GroupName");
                composite.Children.Add(groupNameLabel);

                cell.Children.Add(composite);

                cell.Children.Add(new BoxView { Style = FindStyle("BoxViewPaddingStyle") });

                var blindLevelLabel = new Label
                {
                    Style = FindStyle("LabelItemStyle"),
                    AutomationId = "SceneBlindLevelLabel"
                };
                // Shrink 0 keeps the level label at its natural width when the row is too narrow.
                // The other children keep the default shrink of 1, so they give up the space
                // instead.
                FlexLayout.SetShrink(blindLevelLabel, 0f);
                blindLevelLabel.SetBinding(Label.TextProperty, "BlindLevel");
                cell.Children.Add(blindLevelLabel);

                cell.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });

                return cell;
            });
        }
    }
}

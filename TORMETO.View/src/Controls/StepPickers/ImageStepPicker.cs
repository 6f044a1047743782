/*
 * Builds a row or column of step images joined by thin BoxView links, and shows one step as
 * selected, in either a normal or an alternate image and color set. The five string lists are set
 * through bindable properties, and each one's change callback copies the list and calls
 * AttemptInitialize. The content is built only once, when all five lists have the same non-zero
 * length, and the current step is applied right after that. Later changes to CurrentStep,
 * Alternate, Orientation and the link colors walk the StackLayout's children and update the
 * existing images and links in place. Tapping a step runs TappedCommand with that step's index.
 */
using TORMETO.View.Controls.Indexables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.View.Controls.StepPickers
{
    public class ImageStepPicker : ContentView
    {
        /// <summary>
        /// Default for Alternate, so the normal image and color set is used unless Alternate is
        /// set.
        /// </summary>
        public const bool DEFAULT_AUTO = false;
        /// <summary>
        /// Default for CurrentStep; steps are indexed from 0, so -1 matches no step and leaves
        /// every step unselected.
        /// </summary>
        public const Int16 DEFAULT_CURRENTSTEP = -1;
        /// <summary>
        /// Set once the content is built; after that AttemptInitialize does nothing, so later list
        /// changes are stored but never shown.
        /// </summary>
        bool _initialized = false;

        #region bindable properties
        /// <summary>
        /// When true, every step uses its alternate image pair and every link uses
        /// LinkAlternateColor instead of LinkColor.
        /// </summary>
        public bool Alternate
        {
            get { return (bool)GetValue(AlternateProperty); }
            set { SetValue(AlternateProperty, value); }
        }
        public static readonly BindableProperty AlternateProperty = BindableProperty.Create(
          propertyName: "Alternate",
          returnType: typeof(bool),
          declaringType: typeof(ImageStepPicker),
          defaultValue: DEFAULT_AUTO,
          defaultBindingMode: BindingMode.OneWay,
          propertyChanged: AlternatePropertyChanged);

        public OrientationEnum Orientation
        {
            get { return (OrientationEnum)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Index of the selected step, typed Int16 to match each step's Index and the value passed
        /// to TappedCommand.
        /// </summary>
        public Int16 CurrentStep
        {
            get { return (Int16)GetValue(CurrentStepProperty); }
            set { SetValue(CurrentStepProperty, value); }
        }
        public static readonly BindableProperty CurrentStepProperty = BindableProperty.Create(
          propertyName: "CurrentStep",
          returnType: typeof(Int16),
          declaringType: typeof(ImageStepPicker),
          defaultValue: DEFAULT_CURRENTSTEP,
          defaultBindingMode: BindingMode.OneWay,
          propertyChanged: CurrentStepPropertyChanged);

        /// <summary>
        /// Used as both the width and the height of each step, and read only when the steps are
        /// created.
        /// </summary>
        public double StepDisplayHeight
        {
            get { return (double)GetValue(StepDisplayHeightProperty); }
            set { SetValue(StepDisplayHeightProperty, value); }
        }
        public static readonly BindableProperty StepDisplayHeightProperty = BindableProperty.Create(
          propertyName: "StepDisplayHeight",
          returnType: typeof(double),
          declaringType: typeof(ImageStepPicker),
          defaultValue: 40.0,
          defaultBindingMode: BindingMode.OneTime);
        /// <summary>
        /// Gives one image per step, like the three lists below; the length of this list sets how
        /// many steps are built.
        /// </summary>
        public IEnumerable<string> StepUnselectedImages
        {
            get { return (IEnumerable<string>)GetValue(StepUnselectedImagesProperty); }
            set { SetValue(StepUnselectedImagesProperty, value); }
        }
        public static readonly BindableProperty StepUnselectedImagesProperty = BindableProperty.Create(
          propertyName: "StepUnselectedImages",
          returnType: typeof(IEnumerable<string>),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: StepUnselectedImagesPropertyChanged);
        public IEnumerable<string> StepUnselectedAlternateImages
        {
            get { return (IEnumerable<string>)GetValue(StepUnselectedAlternateImagesProperty); }
            set { SetValue(StepUnselectedAlternateImagesProperty, value); }
        }
        public static readonly BindableProperty StepUnselectedAlternateImagesProperty = BindableProperty.Create(
          propertyName: "StepUnselectedAlternateImages",
          returnType: typeof(IEnumerable<string>),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: StepUnselectedAlternateImagesPropertyChanged);
        public IEnumerable<string> StepSelectedImages
        {
            get { return (IEnumerable<string>)GetValue(StepSelectedImagesProperty); }
            set { SetValue(StepSelectedImagesProperty, value); }
        }
        public static readonly BindableProperty StepSelectedImagesProperty = BindableProperty.Create(
          propertyName: "StepSelectedImages",
          returnType: typeof(IEnumerable<string>),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: StepSelectedImagesPropertyChanged);
        public IEnumerable<string> StepSelectedAlternateImages
        {
            get { return (IEnumerable<string>)GetValue(StepSelectedAlternateImagesProperty); }
            set { SetValue(StepSelectedAlternateImagesProperty, value); }
        }
        public static readonly BindableProperty StepSelectedAlternateImagesProperty = BindableProperty.Create(
          propertyName: "StepSelectedAlternateImages",
          returnType: typeof(IEnumerable<string>),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: StepSelectedAlternateImagesPropertyChanged);
        /// <summary>
        /// One id per step, passed to each step; its count must equal the image lists' count or the
        /// content is not built.
        /// </summary>
        public IEnumerable<string> StepAutomationIds
        {
            get { return (IEnumerable<string>)GetValue(StepAutomationIdsProperty); }
            set { SetValue(StepAutomationIdsProperty, value); }
        }
        public static readonly BindableProperty StepAutomationIdsProperty = BindableProperty.Create(
          propertyName: "StepAutomationIds",
          returnType: typeof(IEnumerable<string>),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: StepSelectedAutomationIdsPropertyChanged);
        /// <summary>
        /// Defaults to Vertical; changes after the content is built are applied by RotateContent.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(
          propertyName: "Orientation",
          returnType: typeof(OrientationEnum),
          declaringType: typeof(ImageStepPicker),
          defaultValue: OrientationEnum.Vertical,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: OrientationPropertyChanged);
        public Color LinkColor
        {
            get { return (Color)GetValue(LinkColorProperty); }
            set { SetValue(LinkColorProperty, value); }
        }
        public static readonly BindableProperty LinkColorProperty = BindableProperty.Create(
          propertyName: "LinkColor",
          returnType: typeof(Color),
          declaringType: typeof(ImageStepPicker),
          defaultValue: Color.Black,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: LinkColorPropertyChanged);
        public Color LinkAlternateColor
        {
            get { return (Color)GetValue(LinkAlternateColorProperty); }
            set { SetValue(LinkAlternateColorProperty, value); }
        }
        public static readonly BindableProperty LinkAlternateColorProperty = BindableProperty.Create(
          propertyName: "LinkAlternateColor",
          returnType: typeof(Color),
          declaringType: typeof(ImageStepPicker),
          defaultValue: Color.Black,
          defaultBindingMode: BindingMode.OneTime,
          propertyChanged: LinkAlternateColorPropertyChanged);
        /// <summary>
        /// Receives the tapped step's index as its parameter; it does not change CurrentStep
        /// itself, so the bound side must set it.
        /// </summary>
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
          propertyName: nameof(TappedCommand),
          returnType: typeof(ICommand),
          declaringType: typeof(ImageStepPicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneTime);
        #endregion

        /// <summary>
        /// The four image callbacks and the id callback share one pattern: a null list is ignored,
        /// a non-null one is copied with ToList, and the build is retried.
        /// </summary>
        private static void StepSelectedImagesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                IEnumerable<string> sources = newValue as IEnumerable<string>;

                if (sources != null)
                {
                    stepPicker._imagesSelected = sources.ToList();
                    stepPicker.AttemptInitialize();
                }
            }
        }
        private static void StepUnselectedImagesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                IEnumerable<string> sources = newValue as IEnumerable<string>;

                if (sources != null)
                {
                    stepPicker._imagesUnselected = sources.ToList();
                    stepPicker.AttemptInitialize();
                }
            }
        }
        private static void StepSelectedAlternateImagesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                IEnumerable<string> sources = newValue as IEnumerable<string>;

                if (sources != null)
                {
                    stepPicker._imagesSelectedAlternate = sources.ToList();
                    stepPicker.AttemptInitialize();
                }
            }
        }
        private static void StepUnselectedAlternateImagesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                IEnumerable<string> sources = newValue as IEnumerable<string>;

                if (sources != null)
                {
                    stepPicker._imagesUnselectedAlternate = sources.ToList();
                    stepPicker.AttemptInitialize();
                }
            }
        }
        private static void StepSelectedAutomationIdsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                IEnumerable<string> ids = newValue as IEnumerable<string>;

                if (ids != null)
                {
                    stepPicker._imageAutomationIds = ids.ToList();
                    stepPicker.AttemptInitialize();
                }
            }
        }
        /// <summary>
        /// Reorients both the links and the stack when Orientation changes.
        /// </summary>
        private static void OrientationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                stepPicker.RotateContent();
            }
        }
        /// <summary>
        /// A new LinkColor is applied only while Alternate is false; otherwise it is only stored,
        /// and ToggleAlternate uses it when Alternate turns false.
        /// </summary>
        private static void LinkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                if (stepPicker.Alternate == false)
                {
                    stepPicker.UpdateLinksColor();
                }
            }
        }
        /// <summary>
        /// Same rule for the alternate color: it is applied at once only while Alternate is true.
        /// </summary>
        private static void LinkAlternateColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                if (stepPicker.Alternate == true)
                {
                    stepPicker.UpdateLinksColor();
                }
            }
        }
        /// <summary>
        /// Reapplies images and link colors for the new Alternate value.
        /// </summary>
        private static void AlternatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null)
            {
                stepPicker.ToggleAlternate();
            }
        }
        /// <summary>
        /// Passes both indices on so that only the previously selected step and the newly selected
        /// step are touched.
        /// </summary>
        private static void CurrentStepPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageStepPicker stepPicker = bindable as ImageStepPicker;

            if (stepPicker != null && oldValue is Int16)
            {
                Int16 oldSelectedIndex = (Int16)oldValue;

                if (newValue is Int16)
                {
                    Int16 newSelectedIndex = (Int16)newValue;

                    stepPicker.UpdateSelectedStep(oldSelectedIndex, newSelectedIndex);
                }
            }
        }

        /// <summary>
        /// These lists start empty, so the count check in AttemptInitialize fails until every list
        /// has been set.
        /// </summary>
        private List<string> _imagesUnselected = new List<string>();
        private List<string> _imagesSelected = new List<string>();
        private List<string> _imagesUnselectedAlternate = new List<string>();
        private List<string> _imagesSelectedAlternate = new List<string>();
        private List<string> _imageAutomationIds = new List<string>();

        /// <summary>
        /// Can be called any number of times; it builds the content only on the first call where
        /// the counts agree.
        /// </summary>
        public void AttemptInitialize()
        {
            if (!_initialized)
            {
                // Gathers the lengths of all five lists so they can be compared. For example,
                // lengths 4, 4, 4, 4, 3 do not build; 4, 4, 4, 4, 4 build four steps.
                var initCounts = new[] { _imagesUnselected.Count, _imagesSelected.Count, _imagesUnselectedAlternate.Count, _imagesSelectedAlternate.Count, _imageAutomationIds.Count };

                // Requiring a count above 0 keeps CreatePickerContent from indexing position 0 of
                // empty lists.
                if (initCounts.All(c => c == initCounts[0]) && initCounts[0] > 0)
                {
                    Content = CreatePickerContent();
                    // Passing -1 as the old index unselects nothing and selects the step at
                    // CurrentStep. This is needed because a CurrentStep set before the build found
                    // no children to update.
                    UpdateSelectedStep(DEFAULT_CURRENTSTEP, CurrentStep);

                    _initialized = true;
                }
            }
        }

        /// <summary>
        /// Does nothing before the content exists; CreatePickerContent reads Orientation itself
        /// when it builds.
        /// </summary>
        private void RotateContent()
        {
            StackLayout content = Content as StackLayout;

            if (content != null)
            {
                foreach (Xamarin.Forms.View view in content.Children)
                {
                    BoxView linkView = view as BoxView;

                    if (linkView != null)
                    {
                        RotateLink(linkView);
                    }
                }

                // Links are resized first, then the stack direction is switched to match.
                content.Orientation = (Orientation == OrientationEnum.Vertical) ? StackOrientation.Vertical : StackOrientation.Horizontal;
            }
        }
        /// <summary>
        /// A link is 3 units thick and at least 5 long, and FillAndExpand along the stack direction
        /// stretches it across the gap between two steps. BatchBegin and BatchCommit group the four
        /// changes into one update.
        /// </summary>
        private void RotateLink(BoxView link)
        {
            link.BatchBegin();

            if (Orientation == OrientationEnum.Vertical)
            {
                link.HorizontalOptions = LayoutOptions.Center;
                link.VerticalOptions = LayoutOptions.FillAndExpand;
                link.WidthRequest = 3;
                link.HeightRequest = 5;
            }
            else
            {
                link.HorizontalOptions = LayoutOptions.FillAndExpand;
                link.VerticalOptions = LayoutOptions.Center;
                link.HeightRequest = 3;
                link.WidthRequest = 5;
            }

            link.BatchCommit();
        }

        /// <summary>
        /// Recolors every link without touching the step images.
        /// </summary>
        private void UpdateLinksColor()
        {
            ApplyFuncToContent(view =>
            {
                BoxView link = view as BoxView;

                if (link != null)
                {
                    UpdateLinkColor(link);
                }
            });
        }
        /// <summary>
        /// Picks the link color from the current Alternate value.
        /// </summary>
        private void UpdateLinkColor(BoxView link)
        {
            link.BackgroundColor = (Alternate == true) ? LinkAlternateColor : LinkColor;
        }

        /// <summary>
        /// Reselects or unselects every step with the new Alternate flag so each step swaps to the
        /// matching image, and recolors each link in the same pass.
        /// </summary>
        private void ToggleAlternate()
        {
            ApplyFuncToContent(view =>
            {
                IndexableSelectableImage step = view as IndexableSelectableImage;

                if (step != null)
                {
                    if (step.Index == CurrentStep)
                    {
                        step.Select(Alternate);
                    }
                    else
                    {
                        step.Unselect(Alternate);
                    }
                }
                else
                {
                    BoxView link = view as BoxView;

                    if (link != null)
                    {
                        UpdateLinkColor(link);
                    }
                }
            });
        }
        /// <summary>
        /// Changes only the old and new steps. For example, old 1 and new 3 unselects step 1,
        /// selects step 3, and leaves the rest as they were.
        /// </summary>
        private void UpdateSelectedStep(Int16 oldSelectedIndex, Int16 newSelectedIndex)
        {
            ApplyFuncToContent(view =>
            {
                IndexableSelectableImage step = view as IndexableSelectableImage;

                if (step != null)
                {
                    // The old index is checked first, so a step whose index equals both values
                    // ends up unselected.
                    if (step.Index == oldSelectedIndex)
                    {
                        step.Unselect(Alternate);
                    }
                    else if (step.Index == newSelectedIndex)
                    {
                        step.Select(Alternate);
                    }
                }
            });
        }

        /// <summary>
        /// Runs the action on each child of the StackLayout content; before the content is built
        /// there are no children and nothing runs.
        /// </summary>
        private void ApplyFuncToContent(Action<Xamarin.Forms.View> action)
        {
            if (action != null)
            {
                StackLayout content = Content as StackLayout;

                if (content != null)
                {
                    foreach (Xamarin.Forms.View view in content.Children)
                    {
                        action(view);
                    }
                }
            }
        }

        /// <summary>
        /// Lays out steps and links alternately, so n steps give n-1 links. For example, three
        /// images give step 0, link, step 1, link, step 2, which is five children.
        /// </summary>
        private StackLayout CreatePickerContent()
        {
            StackLayout content = new StackLayout()
            {
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                Orientation = Orientation == OrientationEnum.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal
            };

            Int16 iStep;

            // Looping to Count - 1 adds a link after every step except the last.
            for (iStep = 0; iStep < _imagesUnselected.Count - 1; iStep++)
            {
                content.Children.Add(CreateStep(iStep));
                content.Children.Add(CreateLink());
            }

            // After the loop iStep equals Count - 1, so this adds the last step with no link after
            // it.
            content.Children.Add(CreateStep(iStep));

            return content;
        }
        /// <summary>
        /// Takes the same index from all five lists; AttemptInitialize has already checked that
        /// they have equal lengths.
        /// </summary>
        private IndexableSelectableImage CreateStep(Int16 index)
        {
            IndexableSelectableImage step = new IndexableSelectableImage(new IndexableSelectableImageConfiguration
            {
                Index = index,
                ImageHeight = StepDisplayHeight,
                UnselectedImageSource = _imagesUnselected[index],
                UnselectedAlternateImageSource = _imagesUnselectedAlternate[index],
                SelectedImageSource = _imagesSelected[index],
                SelectedAlternateImageSource = _imagesSelectedAlternate[index],
                AutomationId = _imageAutomationIds[index]
            });
            step.HorizontalOptions = LayoutOptions.Center;
            step.VerticalOptions = LayoutOptions.Center;
            // The step is made square, using the display height for both sides.
            step.WidthRequest = StepDisplayHeight;
            step.HeightRequest = StepDisplayHeight;

            // Each step's lambda captures its own index, so a tap reports that step's index to
            // TappedCommand.
            step.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    TappedCommand?.Execute(index);
                })
            });

            return step;
        }

        /// <summary>
        /// Colors the new link from the current Alternate value and sizes it for the current
        /// Orientation.
        /// </summary>
        private BoxView CreateLink()
        {
            BoxView link = new BoxView()
            {
                BackgroundColor = Alternate ? LinkAlternateColor : LinkColor
            };

            RotateLink(link);

            return link;
        }
    }
}

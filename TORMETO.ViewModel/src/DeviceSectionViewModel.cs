/*
 * Represents one section entry, such as lights or fan, in a device's section strip, holding its
 * selected and has-content state and its themed icon. Tapping the entry calls back to its owner
 * with the section, unless the entry is already selected.
 */
using System;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class DeviceSectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Unthemed image keys, one per supported section, that the theme service resolves in the
        /// constructor.
        /// </summary>
        private const string SECTION_IMAGE_KEY_LIGHTS = "ic_device_strip_menu_lights";
        private const string SECTION_IMAGE_KEY_TEMPERATURE = "ic_device_strip_menu_temperature";
        private const string SECTION_IMAGE_KEY_FAN = "ic_device_strip_menu_fan";
        private const string SECTION_IMAGE_KEY_BLINDS = "ic_device_strip_menu_blinds";
        private const string SECTION_IMAGE_KEY_SCENES = "ic_device_strip_menu_scenes";
        private const string SECTION_IMAGE_KEY_ACTIONS = "ic_device_strip_menu_actions";

        private bool _selected;
        /// <summary>
        /// Set by the owner; SelectSectionCommand reads it so that tapping the current section does
        /// nothing.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                SetProperty(ref _selected, value);
            }
        }

        private bool _hasContent;
        /// <summary>
        /// A bindable flag set by the owner; it has no effect on this class's own behavior.
        /// </summary>
        public bool HasContent
        {
            get
            {
                return _hasContent;
            }
            set
            {
                SetProperty(ref _hasContent, value);
            }
        }

        public DeviceSectionEnum Section { get; }

        /// <summary>
        /// Resolved once in the constructor; it stays null for any section value the switch does
        /// not handle, including combined flag values.
        /// </summary>
        public string SectionImage { get; }

        private readonly Action<DeviceSectionEnum> _sectionSelectedCallback;
        /// <summary>
        /// A new Command is built on each read. Selection itself is left to the callback, which
        /// receives this entry's Section.
        /// </summary>
        public Command SelectSectionCommand
        {
            get
            {
                return new Command(() => {
                    if (!Selected)
                    {
                        _sectionSelectedCallback(Section);
                    }
                });
            }
        }

        /// <summary>
        /// sectionSelectedCallback is stored without a null check and is called when an unselected
        /// entry is tapped.
        /// </summary>
        public DeviceSectionViewModel(DeviceSectionEnum section,
                                      Action<DeviceSectionEnum> sectionSelectedCallback)
        {
            Section = section;
            _sectionSelectedCallback = sectionSelectedCallback;

            switch(Section)
            {               
                case DeviceSectionEnum.Lights:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_LIGHTS);
                    break;
                case DeviceSectionEnum.Temperature:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_TEMPERATURE);
                    break;
                case DeviceSectionEnum.Fan:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_FAN);
                    break;
                case DeviceSectionEnum.Blinds:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_BLINDS);
                    break;
                case DeviceSectionEnum.Scenes:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_SCENES);
                    break;
                case DeviceSectionEnum.CustomActions:
                    SectionImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(SECTION_IMAGE_KEY_ACTIONS);
                    break;
            }
        }
    }
}

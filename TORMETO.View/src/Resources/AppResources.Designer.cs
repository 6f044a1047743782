namespace TORMETO.View.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TORMETO.View.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string rgb_picker_blue_label {
            get {
                return ResourceManager.GetString("rgb_picker_blue_label", resourceCulture);
            }
        }
        
        internal static string rgb_picker_green_label {
            get {
                return ResourceManager.GetString("rgb_picker_green_label", resourceCulture);
            }
        }
        
        internal static string rgb_picker_red_label {
            get {
                return ResourceManager.GetString("rgb_picker_red_label", resourceCulture);
            }
        }
        
        internal static string about_app_version_label {
            get {
                return ResourceManager.GetString("about_app_version_label", resourceCulture);
            }
        }
        
        internal static string about_compatible_devices_text {
            get {
                return ResourceManager.GetString("about_compatible_devices_text", resourceCulture);
            }
        }
        
        internal static string about_energy_saver_text {
            get {
                return ResourceManager.GetString("about_energy_saver_text", resourceCulture);
            }
        }
        
        internal static string about_eula_hyperlink_label {
            get {
                return ResourceManager.GetString("about_eula_hyperlink_label", resourceCulture);
            }
        }
        
        internal static string about_multiple_comfort_settings_text {
            get {
                return ResourceManager.GetString("about_multiple_comfort_settings_text", resourceCulture);
            }
        }
        
        internal static string about_page_title {
            get {
                return ResourceManager.GetString("about_page_title", resourceCulture);
            }
        }
        
        internal static string about_privacy_policy_hyperlink_label {
            get {
                return ResourceManager.GetString("about_privacy_policy_hyperlink_label", resourceCulture);
            }
        }
        
        internal static string about_unique_occupant_text {
            get {
                return ResourceManager.GetString("about_unique_occupant_text", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_demo_button_text {
            get {
                return ResourceManager.GetString("accesspoint_list_demo_button_text", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_nodevice_explanation_label {
            get {
                return ResourceManager.GetString("accesspoint_list_nodevice_explanation_label", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_page_demo_title {
            get {
                return ResourceManager.GetString("accesspoint_list_page_demo_title", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_page_out_of_range_favorite_group_header {
            get {
                return ResourceManager.GetString("accesspoint_list_page_out_of_range_favorite_group_header", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_page_title {
            get {
                return ResourceManager.GetString("accesspoint_list_page_title", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_retry_button_text {
            get {
                return ResourceManager.GetString("accesspoint_list_retry_button_text", resourceCulture);
            }
        }
        
        internal static string analytics_and_data_label {
            get {
                return ResourceManager.GetString("analytics_and_data_label", resourceCulture);
            }
        }
        
        internal static string analytics_opt_in_text {
            get {
                return ResourceManager.GetString("analytics_opt_in_text", resourceCulture);
            }
        }
        
        internal static string analytics_page_title {
            get {
                return ResourceManager.GetString("analytics_page_title", resourceCulture);
            }
        }
        
        internal static string analytics_preference_explanation_text {
            get {
                return ResourceManager.GetString("analytics_preference_explanation_text", resourceCulture);
            }
        }
        
        internal static string appcolortheme_selector_option_dark {
            get {
                return ResourceManager.GetString("appcolortheme_selector_option_dark", resourceCulture);
            }
        }
        
        internal static string appcolortheme_selector_option_light {
            get {
                return ResourceManager.GetString("appcolortheme_selector_option_light", resourceCulture);
            }
        }
        
        internal static string appcolortheme_selector_title {
            get {
                return ResourceManager.GetString("appcolortheme_selector_title", resourceCulture);
            }
        }
        
        internal static string appcolortheme_selector_warning {
            get {
                return ResourceManager.GetString("appcolortheme_selector_warning", resourceCulture);
            }
        }
        
        internal static string application_name {
            get {
                return ResourceManager.GetString("application_name", resourceCulture);
            }
        }
        
        internal static string application_name_prefix {
            get {
                return ResourceManager.GetString("application_name_prefix", resourceCulture);
            }
        }
        
        internal static string app_permission_ble_alert_message {
            get {
                return ResourceManager.GetString("app_permission_ble_alert_message", resourceCulture);
            }
        }
        
        internal static string app_permission_location_alert_message {
            get {
                return ResourceManager.GetString("app_permission_location_alert_message", resourceCulture);
            }
        }
        
        internal static string app_permission_location_alert_ok {
            get {
                return ResourceManager.GetString("app_permission_location_alert_ok", resourceCulture);
            }
        }
        
        internal static string app_permission_location_alert_title {
            get {
                return ResourceManager.GetString("app_permission_location_alert_title", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_cancel {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_cancel", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_confirm {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_confirm", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_decision_connect_single_only {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_decision_connect_single_only", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_decision_connect_to_first {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_decision_connect_to_first", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_decision_connect_to_strongest_signal {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_decision_connect_to_strongest_signal", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_decision_header {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_decision_header", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_message {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_message", resourceCulture);
            }
        }
        
        internal static string auto_connect_information_overlay_title {
            get {
                return ResourceManager.GetString("auto_connect_information_overlay_title", resourceCulture);
            }
        }
        
        internal static string ble_connecting_loading_message {
            get {
                return ResourceManager.GetString("ble_connecting_loading_message", resourceCulture);
            }
        }
        
        internal static string ble_connectionlost_popup_close_label {
            get {
                return ResourceManager.GetString("ble_connectionlost_popup_close_label", resourceCulture);
            }
        }
        
        internal static string ble_connectionlost_popup_help_label {
            get {
                return ResourceManager.GetString("ble_connectionlost_popup_help_label", resourceCulture);
            }
        }
        
        internal static string ble_connectionlost_popup_message {
            get {
                return ResourceManager.GetString("ble_connectionlost_popup_message", resourceCulture);
            }
        }
        
        internal static string ble_connectionlost_popup_title {
            get {
                return ResourceManager.GetString("ble_connectionlost_popup_title", resourceCulture);
            }
        }
        
        internal static string ble_connection_auth_failed_popup_message {
            get {
                return ResourceManager.GetString("ble_connection_auth_failed_popup_message", resourceCulture);
            }
        }
        
        internal static string ble_connection_device_not_supported_popup_message {
            get {
                return ResourceManager.GetString("ble_connection_device_not_supported_popup_message", resourceCulture);
            }
        }
        
        internal static string deeplink_connection_failed_title_label {
            get {
                return ResourceManager.GetString("deeplink_connection_failed_title_label", resourceCulture);
            }
        }
        
        internal static string deeplink_connection_failed_message_duplicate_label {
            get {
                return ResourceManager.GetString("deeplink_connection_failed_message_duplicate_label", resourceCulture);
            }
        }
        
        internal static string deeplink_connection_failed_message_not_found_label {
            get {
                return ResourceManager.GetString("deeplink_connection_failed_message_not_found_label", resourceCulture);
            }
        }
        
        internal static string deeplink_connection_failed_close_label {
            get {
                return ResourceManager.GetString("deeplink_connection_failed_close_label", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_detail_failed_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_detail_failed_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_detail_header {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_detail_header", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_detail_timeout_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_detail_timeout_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_detail_unsupported_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_detail_unsupported_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_detail_wrongpin_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_detail_wrongpin_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_summary_failed_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_summary_failed_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_summary_header {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_summary_header", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_summary_timeout_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_summary_timeout_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_summary_unsupported_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_summary_unsupported_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_explanation_summary_wrongpin_text {
            get {
                return ResourceManager.GetString("ble_connection_failed_explanation_summary_wrongpin_text", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_popup_message {
            get {
                return ResourceManager.GetString("ble_connection_failed_popup_message", resourceCulture);
            }
        }
        
        internal static string ble_connection_failed_retry_label {
            get {
                return ResourceManager.GetString("ble_connection_failed_retry_label", resourceCulture);
            }
        }
        
        internal static string device_connect_blinds_label {
            get {
                return ResourceManager.GetString("device_connect_blinds_label", resourceCulture);
            }
        }
        
        internal static string device_connect_scenes_label {
            get {
                return ResourceManager.GetString("device_connect_scenes_label", resourceCulture);
            }
        }
        
        internal static string device_connect_actions_label {
            get {
                return ResourceManager.GetString("device_connect_actions_label", resourceCulture);
            }
        }
        
        internal static string device_connect_cancel_button {
            get {
                return ResourceManager.GetString("device_connect_cancel_button", resourceCulture);
            }
        }
        
        internal static string device_connect_confirm_button {
            get {
                return ResourceManager.GetString("device_connect_confirm_button", resourceCulture);
            }
        }
        
        internal static string device_connect_explanation_label {
            get {
                return ResourceManager.GetString("device_connect_explanation_label", resourceCulture);
            }
        }
        
        internal static string device_connect_fan_label {
            get {
                return ResourceManager.GetString("device_connect_fan_label", resourceCulture);
            }
        }
        
        internal static string device_connect_lights_label {
            get {
                return ResourceManager.GetString("device_connect_lights_label", resourceCulture);
            }
        }
        
        internal static string device_connect_temperature_label {
            get {
                return ResourceManager.GetString("device_connect_temperature_label", resourceCulture);
            }
        }
        
        internal static string device_page_backbutton_disconnect_toast {
            get {
                return ResourceManager.GetString("device_page_backbutton_disconnect_toast", resourceCulture);
            }
        }
        
        internal static string drawer_menu_about_label {
            get {
                return ResourceManager.GetString("drawer_menu_about_label", resourceCulture);
            }
        }
        
        internal static string drawer_menu_demo_label {
            get {
                return ResourceManager.GetString("drawer_menu_demo_label", resourceCulture);
            }
        }
        
        internal static string drawer_menu_device_list_label {
            get {
                return ResourceManager.GetString("drawer_menu_device_list_label", resourceCulture);
            }
        }
        
        internal static string drawer_menu_exit_demo_label {
            get {
                return ResourceManager.GetString("drawer_menu_exit_demo_label", resourceCulture);
            }
        }
        
        internal static string drawer_menu_settings_label {
            get {
                return ResourceManager.GetString("drawer_menu_settings_label", resourceCulture);
            }
        }
        
        internal static string help_devicelist_device_name_explanation_text {
            get {
                return ResourceManager.GetString("help_devicelist_device_name_explanation_text", resourceCulture);
            }
        }
        
        internal static string help_devicelist_device_name_label {
            get {
                return ResourceManager.GetString("help_devicelist_device_name_label", resourceCulture);
            }
        }
        
        internal static string help_devicelist_device_signal_strength_explanation_text {
            get {
                return ResourceManager.GetString("help_devicelist_device_signal_strength_explanation_text", resourceCulture);
            }
        }
        
        internal static string help_devicelist_favorites_explanation_text {
            get {
                return ResourceManager.GetString("help_devicelist_favorites_explanation_text", resourceCulture);
            }
        }
        
        internal static string scene_detail_auto_text {
            get {
                return ResourceManager.GetString("scene_detail_auto_text", resourceCulture);
            }
        }
        
        internal static string scene_detail_groups_text {
            get {
                return ResourceManager.GetString("scene_detail_groups_text", resourceCulture);
            }
        }
        
        internal static string scene_detail_off_text {
            get {
                return ResourceManager.GetString("scene_detail_off_text", resourceCulture);
            }
        }
        
        internal static string scene_detail_on_text {
            get {
                return ResourceManager.GetString("scene_detail_on_text", resourceCulture);
            }
        }
        
        internal static string scene_list_is_active {
            get {
                return ResourceManager.GetString("scene_list_is_active", resourceCulture);
            }
        }
        
        internal static string scene_list_is_navigation {
            get {
                return ResourceManager.GetString("scene_list_is_navigation", resourceCulture);
            }
        }
        
        internal static string settings_analytics_label {
            get {
                return ResourceManager.GetString("settings_analytics_label", resourceCulture);
            }
        }
        
        internal static string settings_analytics_off_popup_message {
            get {
                return ResourceManager.GetString("settings_analytics_off_popup_message", resourceCulture);
            }
        }
        
        internal static string settings_auto_connect_collision_connect_single_only {
            get {
                return ResourceManager.GetString("settings_auto_connect_collision_connect_single_only", resourceCulture);
            }
        }
        
        internal static string settings_auto_connect_collision_connect_to_first {
            get {
                return ResourceManager.GetString("settings_auto_connect_collision_connect_to_first", resourceCulture);
            }
        }
        
        internal static string settings_auto_connect_collision_connect_to_strongest_signal {
            get {
                return ResourceManager.GetString("settings_auto_connect_collision_connect_to_strongest_signal", resourceCulture);
            }
        }
        
        internal static string settings_auto_connect_disabled {
            get {
                return ResourceManager.GetString("settings_auto_connect_disabled", resourceCulture);
            }
        }
        
        internal static string settings_auto_connect_label {
            get {
                return ResourceManager.GetString("settings_auto_connect_label", resourceCulture);
            }
        }
        
        internal static string settings_general_settings_label {
            get {
                return ResourceManager.GetString("settings_general_settings_label", resourceCulture);
            }
        }
        
        internal static string settings_no_text {
            get {
                return ResourceManager.GetString("settings_no_text", resourceCulture);
            }
        }
        
        internal static string settings_page_title {
            get {
                return ResourceManager.GetString("settings_page_title", resourceCulture);
            }
        }
        
        internal static string settings_prefered_appcolortheme_dark_label {
            get {
                return ResourceManager.GetString("settings_prefered_appcolortheme_dark_label", resourceCulture);
            }
        }
        
        internal static string settings_prefered_appcolortheme_label {
            get {
                return ResourceManager.GetString("settings_prefered_appcolortheme_label", resourceCulture);
            }
        }
        
        internal static string settings_prefered_appcolortheme_light_label {
            get {
                return ResourceManager.GetString("settings_prefered_appcolortheme_light_label", resourceCulture);
            }
        }
        
        internal static string settings_preferred_temperature_label {
            get {
                return ResourceManager.GetString("settings_preferred_temperature_label", resourceCulture);
            }
        }
        
        internal static string settings_preferred_units_label {
            get {
                return ResourceManager.GetString("settings_preferred_units_label", resourceCulture);
            }
        }
        
        internal static string settings_yes_text {
            get {
                return ResourceManager.GetString("settings_yes_text", resourceCulture);
            }
        }
        
        internal static string temperature_unit_selector_title {
            get {
                return ResourceManager.GetString("temperature_unit_selector_title", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_accept_button {
            get {
                return ResourceManager.GetString("terms_and_conditions_accept_button", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_analytics_opt_in_text {
            get {
                return ResourceManager.GetString("terms_and_conditions_analytics_opt_in_text", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_explanation_text {
            get {
                return ResourceManager.GetString("terms_and_conditions_explanation_text", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_opt_in_start_text {
            get {
                return ResourceManager.GetString("terms_and_conditions_opt_in_start_text", resourceCulture);
            }
        }
        
        internal static string terms_and_condtions_label {
            get {
                return ResourceManager.GetString("terms_and_condtions_label", resourceCulture);
            }
        }
        
        internal static string appcolortheme_selector_warning_header {
            get {
                return ResourceManager.GetString("appcolortheme_selector_warning_header", resourceCulture);
            }
        }
        
        internal static string help_devicelist_favorites_filter_explanation_text {
            get {
                return ResourceManager.GetString("help_devicelist_favorites_filter_explanation_text", resourceCulture);
            }
        }
        
        internal static string device_page_preference_apply_overlay_header {
            get {
                return ResourceManager.GetString("device_page_preference_apply_overlay_header", resourceCulture);
            }
        }
        
        internal static string drawer_menu_preferences_label {
            get {
                return ResourceManager.GetString("drawer_menu_preferences_label", resourceCulture);
            }
        }
        
        internal static string preference_list_empty_info_text {
            get {
                return ResourceManager.GetString("preference_list_empty_info_text", resourceCulture);
            }
        }
        
        internal static string preference_list_page_title {
            get {
                return ResourceManager.GetString("preference_list_page_title", resourceCulture);
            }
        }
        
        internal static string preference_page_discard_blind_preference_button_text {
            get {
                return ResourceManager.GetString("preference_page_discard_blind_preference_button_text", resourceCulture);
            }
        }
        
        internal static string preference_page_discard_fan_preference_button_text {
            get {
                return ResourceManager.GetString("preference_page_discard_fan_preference_button_text", resourceCulture);
            }
        }
        
        internal static string preference_page_discard_light_preference_button_text {
            get {
                return ResourceManager.GetString("preference_page_discard_light_preference_button_text", resourceCulture);
            }
        }
        
        internal static string preference_page_discard_temperature_preference_button_text {
            get {
                return ResourceManager.GetString("preference_page_discard_temperature_preference_button_text", resourceCulture);
            }
        }
        
        internal static string preference_page_set_blind_preference_info_text {
            get {
                return ResourceManager.GetString("preference_page_set_blind_preference_info_text", resourceCulture);
            }
        }
        
        internal static string preference_page_set_fan_preference_info_text {
            get {
                return ResourceManager.GetString("preference_page_set_fan_preference_info_text", resourceCulture);
            }
        }
        
        internal static string preference_page_set_light_preference_info_text {
            get {
                return ResourceManager.GetString("preference_page_set_light_preference_info_text", resourceCulture);
            }
        }
        
        internal static string preference_page_set_temperature_preference_info_text {
            get {
                return ResourceManager.GetString("preference_page_set_temperature_preference_info_text", resourceCulture);
            }
        }
        
        internal static string device_page_preference_apply_overlay_close_button_text {
            get {
                return ResourceManager.GetString("device_page_preference_apply_overlay_close_button_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_cancel_button_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_cancel_button_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_confirm_button_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_confirm_button_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_entry_placeholder_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_entry_placeholder_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_entry_validation_duplicate_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_entry_validation_duplicate_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_entry_validation_empty_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_entry_validation_empty_text", resourceCulture);
            }
        }
        
        internal static string preference_namechange_overlay_header_text {
            get {
                return ResourceManager.GetString("preference_namechange_overlay_header_text", resourceCulture);
            }
        }
        
        internal static string preference_delete_overlay_cancel_button_text {
            get {
                return ResourceManager.GetString("preference_delete_overlay_cancel_button_text", resourceCulture);
            }
        }
        
        internal static string preference_delete_overlay_confirm_button_text {
            get {
                return ResourceManager.GetString("preference_delete_overlay_confirm_button_text", resourceCulture);
            }
        }
        
        internal static string preference_delete_overlay_header_text {
            get {
                return ResourceManager.GetString("preference_delete_overlay_header_text", resourceCulture);
            }
        }
        
        internal static string preference_delete_overlay_message_text {
            get {
                return ResourceManager.GetString("preference_delete_overlay_message_text", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_noble_explanation_label_android {
            get {
                return ResourceManager.GetString("accesspoint_list_noble_explanation_label_android", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_noble_explanation_label_blueooth {
            get {
                return ResourceManager.GetString("accesspoint_list_noble_explanation_label_blueooth", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_noble_explanation_label_intro {
            get {
                return ResourceManager.GetString("accesspoint_list_noble_explanation_label_intro", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_noble_explanation_label_ios {
            get {
                return ResourceManager.GetString("accesspoint_list_noble_explanation_label_ios", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_opt_in_end_text {
            get {
                return ResourceManager.GetString("terms_and_conditions_opt_in_end_text", resourceCulture);
            }
        }
        
        internal static string terms_and_conditions_opt_in_eula_text {
            get {
                return ResourceManager.GetString("terms_and_conditions_opt_in_eula_text", resourceCulture);
            }
        }
        
        internal static string preference_page_temperature_absolute_header_text {
            get {
                return ResourceManager.GetString("preference_page_temperature_absolute_header_text", resourceCulture);
            }
        }
        
        internal static string preference_page_temperature_relative_header_text {
            get {
                return ResourceManager.GetString("preference_page_temperature_relative_header_text", resourceCulture);
            }
        }
        
        internal static string preference_page_default_name {
            get {
                return ResourceManager.GetString("preference_page_default_name", resourceCulture);
            }
        }
        
        internal static string device_page_preference_overlay_list_apply_header {
            get {
                return ResourceManager.GetString("device_page_preference_overlay_list_apply_header", resourceCulture);
            }
        }
        
        internal static string device_page_preference_overlay_list_create_header {
            get {
                return ResourceManager.GetString("device_page_preference_overlay_list_create_header", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_favoritesonly_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_favoritesonly_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_maxdevices_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_maxdevices_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_minrssi_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_minrssi_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_favoritesonly_label {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_favoritesonly_label", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_maxdevices_label {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_maxdevices_label", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_minrssi_label {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_minrssi_label", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_favorite_explanation_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_favorite_explanation_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_prefix_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_prefix_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_deviceshown_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_deviceshown_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_deviceshown_scanning_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_deviceshown_scanning_string", resourceCulture);
            }
        }
        
        internal static string accesspoint_list_filter_none_string {
            get {
                return ResourceManager.GetString("accesspoint_list_filter_none_string", resourceCulture);
            }
        }
        
        internal static string passcode_entry_page_cancel_button_text {
            get {
                return ResourceManager.GetString("passcode_entry_page_cancel_button_text", resourceCulture);
            }
        }
        
        internal static string passcode_entry_page_title {
            get {
                return ResourceManager.GetString("passcode_entry_page_title", resourceCulture);
            }
        }
        
        internal static string passcode_entry_page_user_info_text {
            get {
                return ResourceManager.GetString("passcode_entry_page_user_info_text", resourceCulture);
            }
        }
        
        internal static string passcode_entry_page_clear_button_text {
            get {
                return ResourceManager.GetString("passcode_entry_page_clear_button_text", resourceCulture);
            }
        }
        
        internal static string passcode_entry_page_delete_button_text {
            get {
                return ResourceManager.GetString("passcode_entry_page_delete_button_text", resourceCulture);
            }
        }
    }
}

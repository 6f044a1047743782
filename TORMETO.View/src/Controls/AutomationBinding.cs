/*
 * Attached property that lets a binding supply an element's AutomationId. GetAutomationId and
 * SetAutomationId read and write the attached value, and the change callback copies a non-empty
 * value onto Element.AutomationId.
 */
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    public class AutomationBinding
    {
        #region BindableProperty
        public static readonly BindableProperty AutomationIdProperty =
           BindableProperty.Create("AutomationIdProperty",
                                        typeof(string),
                                        typeof(AutomationBinding),
                                        default(string),
                                        BindingMode.OneWay,
                                        null,
                                        OnAutomationIdChanged);
        #endregion

        /// <summary>
        /// Handles the changed event of the AutomationIdProperty
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void OnAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value becomes an empty string, which the check below treats as nothing to
            // copy.
            var view = newValue == null ? string.Empty : newValue.ToString();

            if (bindable is Element element)
            {
                // Only the first non-empty value is applied. An element that already has an
                // AutomationId keeps it, since Xamarin.Forms allows that property to be set only
                // once.
                if (element.AutomationId == null && !string.IsNullOrEmpty(view))
                {
                    element.AutomationId = view;
                }
            }
        }

        public static string GetAutomationId(BindableObject target)
        {
            return (string)target.GetValue(AutomationIdProperty);
        }
        public static void SetAutomationId(BindableObject target, string value)
        {
            target.SetValue(AutomationIdProperty, value);
        }
    }
}

/*
 * Identifies the preference to open and whether it is newly created.
 */
using System;

namespace TORMETO.ViewModel.Navigation.Request.Args
{
    public class PreferenceNavigationRequestArgs
    {
        public Guid Id { get; set; }
        
        public bool IsNewPreference { get; set; }
    }
}

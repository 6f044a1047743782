/*
 * Requests a preference page; the constructor builds the args from the id and the new-preference
 * flag, which defaults to false, though Args stays publicly settable and can be replaced.
 */
using System;
using TORMETO.ViewModel.Navigation.Request.Args;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class PreferenceNavigationRequest : INavigationRequest
    {
        public PreferenceNavigationRequestArgs Args { get; set; }
        
        public PreferenceNavigationRequest(Guid id, bool isNewPreference = false)
        {
            Args = new PreferenceNavigationRequestArgs { Id = id, IsNewPreference = isNewPreference };
        }
    }
}

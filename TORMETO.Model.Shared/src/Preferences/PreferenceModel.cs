/*
 * A named preference with a Guid identity that holds an ordered list of modification groups, which
 * starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using TORMETO.Model.Shared.Preferences.Modifications;

namespace TORMETO.Model.Shared.Preferences
{
    public class PreferenceModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public IList<IModificationModel> Modifications { get; set; } = new List<IModificationModel>();
    }
}

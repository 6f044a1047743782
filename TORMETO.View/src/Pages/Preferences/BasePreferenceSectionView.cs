/*
 * Abstract base for preference section views that keeps a callback taking an InnerSectionEnum for
 * subclasses to invoke; the two constructors differ only in whether a view model reaches the base.
 */
using System;
using TORMETO.Shared.Enums;
using TORMETO.ViewModel;

namespace TORMETO.View.Pages.Preferences
{
    public abstract class BasePreferenceSectionView : BaseSectionView
    {
        /// <summary>
        /// Assigned once in either constructor and never checked for null here.
        /// </summary>
        protected Action<InnerSectionEnum> InnerSectionChangedCallback { get; }

        public BasePreferenceSectionView(Action<InnerSectionEnum> innerSectionChangedCallback) : base()
        {
            InnerSectionChangedCallback = innerSectionChangedCallback;
        }
        public BasePreferenceSectionView(BaseViewModel viewModel, Action<InnerSectionEnum> innerSectionChangedCallback) : base(viewModel)
        {
            InnerSectionChangedCallback = innerSectionChangedCallback;
        }
    }
}

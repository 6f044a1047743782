using TORMETO.Shared;

namespace TORMETO.View.Cells
{
    /// <summary>
    /// One row of a settings selector list: the option's value, its shown label and whether it is
    /// the current choice. Only IsSelected changes after construction.
    /// </summary>
    public class SelectableCell<T> : ObservableObject
    {
        private bool _isSelected;

        public SelectableCell(T value, string label, bool isSelected)
        {
            Value = value;
            Label = label;
            _isSelected = isSelected;
        }

        public T Value { get; }

        public string Label { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}

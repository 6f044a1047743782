namespace TORMETO.View.Controls.Expandables
{
    /// <summary>
    /// Expanding and Collapsing last while the animation runs.
    /// </summary>
    public enum ExpandStatusEnum
    {
        Collapsed,
        Expanding,
        Expanded,
        Collapsing
    }
}

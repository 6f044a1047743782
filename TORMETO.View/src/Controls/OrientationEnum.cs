/*
 * Axis along which StepSlider lays out its bar, knob and labels.
 */
namespace TORMETO.View.Controls
{
    public enum OrientationEnum
    {
        Vertical,
        Horizontal
    }
}

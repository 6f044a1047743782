/*
 * Touch transitions reported by TouchEffect; BaseButtonImage treats Released, Exited and Cancelled
 * alike.
 */
namespace TORMETO.View.Effects.Touch
{
	public enum TouchActionTypeEnum
	{
		Pressed,
		Entered,
		Released,
		Exited,
		Cancelled
	}
}

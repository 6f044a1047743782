/*
 * Immutable data for one touch event: its pointer id, the action type, the location and whether
 * the pointer is in contact, all fixed by the constructor.
 */
using Xamarin.Forms;

namespace TORMETO.View.Effects.Touch
{
	public class TouchActionEventArgs
	{
		public long Id { get; }
		public TouchActionTypeEnum TouchActionType { get; }
		public Point Location { get; }
		public bool IsInContact { get; }

		public TouchActionEventArgs(long id, TouchActionTypeEnum type, Point location, bool isInContact)
		{
			Id = id;
			TouchActionType = type;
			Location = location;
			IsInContact = isInContact;
		}
	}
}

/*
 * Numeric codes for seek drag phases and seek start/end states.
 */
namespace Ixtevik.WebSocket.Data
{
	public enum SeekType : int
	{
		Unknown		= 0,
		DragStart	= 1,
		Dragging	= 2,
		DragEnd		= 3
	}

	public enum SeekState : int{
		Start = 1,
		End
	}
}

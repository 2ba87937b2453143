// Stand-in for the engine's UnityEngine.EventSystems types that the project's controls implement.
namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

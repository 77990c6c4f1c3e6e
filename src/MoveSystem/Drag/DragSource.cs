/*
 * Lets a UI element be dragged over the object named DebugCanvas. On drag start it runs the
 * optional delegate, reparents the element to that canvas and draws it last. It also snaps the
 * element to the pointer and scales it to 1.4 times its saved scale. Each drag event then moves it
 * with the pointer. On drag end its scale and raycast blocking are restored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MoveSystem.Drag
{
	/// <summary>  
	/// 拖拽源,需挂在可拖拽的对象上  
	/// </summary>  
	public class DragSource : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		//画布
		private Canvas _cvs;
		//拖动物题对象
		private GameObject _goDrag;
		//用于拖拽的画布
		private RectTransform _paneForDrag;
		private Vector3 _v3ScaleOld;
		//阻止射线检测组件(画布组) 可控制组中的所有UI元素
		private CanvasGroup _canvasGroup;
		public DgtHandleOnBeginDrag dgtHandleOnBeginDrag;

		void Awake()
		{
			// Requires an active object named DebugCanvas that has a Canvas when this component
			// wakes; otherwise this line throws.
			_cvs = GameObject.Find("DebugCanvas").GetComponent<Canvas>();
			_paneForDrag = _cvs.transform as RectTransform;//将_cvs.transform强制类型装换成RectTransform
			_goDrag = this.gameObject;
			_canvasGroup = _goDrag.AddComponent<CanvasGroup>();
			// The scale is captured once, in Awake. Every drag enlarges from it, and drag end
			// resets to it, so a scale set elsewhere later is lost after a drag.
			_v3ScaleOld = _goDrag.transform.localScale;
		}

		/// <summary>  
		/// 开始拖拽  将窗体当前父类中移除，添加到拖拽画布中，当前窗体置于最前  
		/// </summary>  
		/// <param name="eventData"></param>  
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (null != _goDrag)
			{
				// With raycasts off, pointer events pass through the dragged element to whatever
				// lies beneath it.
				_canvasGroup.blocksRaycasts = false;

				//拖动之前，保存ScrollPage位置
				if (dgtHandleOnBeginDrag != null)
				{
					// The delegate runs before reparenting, so it still sees the element under its
					// original parent.
					dgtHandleOnBeginDrag(this.gameObject);
				}

				// With worldPositionStays false, the old local position is kept at first and is
				// then overwritten from the pointer below.
				_goDrag.transform.SetParent(_cvs.transform, false);
				_goDrag.transform.SetAsLastSibling();
				Vector2 localPosition;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_paneForDrag, eventData.position, eventData.pressEventCamera, out localPosition))
				{
					_goDrag.transform.localPosition = localPosition;
					_goDrag.transform.localRotation = _paneForDrag.localRotation;
				}

				_goDrag.transform.localScale = _v3ScaleOld * 1.4f;
			}
		}

		//拖拽中
		public void OnDrag(PointerEventData eventData)
		{
			Vector2 localPosition;
			if (null != _goDrag && RectTransformUtility.ScreenPointToLocalPointInRectangle(_paneForDrag, eventData.position, eventData.pressEventCamera, out localPosition))
			{
				_goDrag.transform.localPosition = localPosition;
				_goDrag.transform.localRotation = _paneForDrag.localRotation;
			}
		}

		/// <summary>  
		/// 拖拽结束  
		/// </summary>  
		/// <param name="eventData"></param>  
		public void OnEndDrag(PointerEventData eventData)
		{
			if (null != _goDrag)
			{
				// Only scale and raycasts are restored here; the element stays under the drag
				// canvas.
				_goDrag.transform.localScale = _v3ScaleOld;
				_canvasGroup.blocksRaycasts = true;
			}
		}
	}

}

using UnityEngine;

namespace MoveSystem.Drag
{
	/// <summary>
	/// 拖拽开始时的回调，参数为被拖拽的对象
	/// </summary>
	public delegate void DgtHandleOnBeginDrag(GameObject goDrag);
}

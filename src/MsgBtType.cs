/*
 * Message button kinds, with bt_sure at 0 and bt_call at 1.
 */
using UnityEngine;

public enum MsgBtType : int
{
	bt_sure = 0,
	bt_call,
}

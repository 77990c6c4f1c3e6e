/*
 * Message kinds, with msg_normal as the default value 0.
 */
using UnityEngine;

public enum MsgType : int
{
	msg_normal = 0,
	msg_buyPowerSuccessful,
}

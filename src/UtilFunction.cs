/*
 * Reports whether a string is empty, blank, or reads "null" in any case.
 */
using UnityEngine;

public static class UtilFunction
{
	public static bool IsStringNull(string str)
	{
		if (str ==string.Empty||str.ToLower()=="null"||str.Trim().ToLower()=="null"||str.Trim()==string.Empty)
		{
			return true;
		}
		return false;
	}
}

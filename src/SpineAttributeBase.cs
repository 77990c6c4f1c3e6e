/*
 * Abstract PropertyAttribute base holding two string settings that default to empty.
 */
using UnityEngine;

public abstract class SpineAttributeBase : PropertyAttribute {
	public string dataField = string.Empty;
	public string startsWith = string.Empty;
}

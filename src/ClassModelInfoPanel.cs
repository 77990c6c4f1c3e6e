/*
 * Declares an empty panel type that only inherits BasePanel behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClassModelInfoPanel : BasePanel
{
}

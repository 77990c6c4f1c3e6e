/*
 * Declares an empty panel type that only inherits BasePanel behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
public class BuyItemPanel : BasePanel
{
    
}

/*
 * Panel type with no members of its own; it behaves exactly as BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndBattleInfoPanel : BasePanel {

}

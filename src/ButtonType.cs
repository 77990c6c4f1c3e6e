/// <summary>
/// Button kinds numbered implicitly from 0 through 5.
/// </summary>
public enum ButtonType : int
{
	bt_boss = 0,
	bt_material,
	bt_lucky,
	bt_activity,
	bt_hero,
	bt_weapon,
}

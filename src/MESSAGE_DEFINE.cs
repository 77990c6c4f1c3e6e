/// <summary>
/// Message ids sent as MESSAGE_DEFINE.X.ToString(). Each member's name is the id string itself and
/// equals the matching MsgDefine constant (MsgDefine.GAME_OVER_BACK is "GameOverBack"), so a
/// listener registered with either form receives the message.
/// </summary>
public enum MESSAGE_DEFINE
{
    HERO_HURT,
    TRIG_DIE_SKILL,
    TRIG_HURT_SKILL,
    ENABLE_HURTEFF,
    ENABLE_DIECAMERA,
    ENABLE_REVIVECAMERA,
    GameOverBack,
}

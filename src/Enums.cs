using UnityEngine;

/// <summary>
/// 账号类型
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    /// <summary>
    /// Values 6 to 10 are unused; TYPE1 starts at 11.
    /// </summary>
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20
}

public enum AnimalType
{
    NULL_START = -1,        //动画开始nullStart标识
    //动画
    alpaca,             //羊驼
    /// <summary>
    /// sheep shares value 0 with alpaca, so the two cannot be told apart at runtime, and tiger
    /// still follows as 1.
    /// </summary>
    sheep = alpaca,
    tiger,              //老虎
    hag,                //女巫
    mummy,              //木乃伊
    duck ,              //小鸭
    wolf,               //狼
    horse,              //马
    snowman,            //雪人
    cow,                //奶牛
    pig,                //猪
    spider,             //蜘蛛
    vampire,            //吸血鬼
    werewolf,           //狼人
    dragon,             //龙
    cock,               //公鸡
    hen,                //母鸡
    skeleton,           //骷髅
    pumpkin,            //南瓜人
    unicorn,            //独角兽
    /// <summary>
    /// With alpaca at 0 and sheep adding no value, this is 19, the count of distinct animals.
    /// </summary>
    NULL_END//动画结束nullEnd标识
}
/// <summary>
/// 方块的面类型
/// </summary>
public enum BlockFace : byte
{
    Top = 0,
    Side = 1,
    Bottom = 2,
    Front = 3,
    Back = 4,
    Extra = 5
}

//生成方向类型
public enum BlockFromDirection
{
    Up,
    Down,
    Left,
    Forward,
    Right,
    Back
}

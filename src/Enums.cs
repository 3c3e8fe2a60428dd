/// <summary>
/// Declares the listener delegate for NotifyEvent and the game's enums. These cover hint
/// orientations, drag axes, finishing glide directions, game screens, ingredient cut kinds and
/// directions, and movement kinds. Only TipsDirectionType gives explicit values, 0 to 7.
/// </summary>
public delegate void EventListenerDelegate(NotifyEvent evt);

public enum TipsDirectionType
{
    upDown = 0,
    leftRight = 1,
    up = 2,
    down = 3,
    left = 4,
    right = 5,
    rotate = 6,
    free = 7
}

public enum MoveDirection
{
    leftRight,
    UpDown
}

public enum FinishedDirection
{
    moveUp,
    moveDown,
    moveLeft,
    moveRight
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    onTitle,
    onResturant,
    onGame,
    onGameFinished
}

/// <summary>
/// 食材切割类型
/// </summary>
public enum CutType
{
    fromTo,
    peel
}

/// <summary>
/// 切割方向
/// </summary>
public enum CutDirection
{
    upDown,
    leftRight,
    unlimited,
    up,
    down,
    left,
    right
}

/// <summary>
/// 移动类型
/// </summary>
public enum MoveType
{
    left,
    right,
    up,
    down,
    rotateRight,
    rotateLeft,
    leftRight,
    press
}

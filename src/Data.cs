/*
 * Plain data classes that DataManager saves and loads as whole objects. SystemData holds the save
 * version and GameData the player's save, with its Dish menu and POINT3 values copied from Unity
 * vectors.
 */
using System.Collections.Generic;


/// <summary>
/// 储存类需要为public
/// </summary>

public class POINT3 {
    public float x;
    public float y;
    public float z;
    public POINT3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}




public class Dish {
    public string name;                 //菜名
    public int price;                   //价格
    public bool isLock;                 //是否锁住
    /// <summary>
    /// Starts at 0 and is reset to 0 by DataManager's InitDish and InitDishPhase.
    /// </summary>
    public int curPhase;                //当前阶段
    //初始化菜
    public Dish(string name,int price,bool isLock) {
        this.name = name;
        this.price = price;
        this.isLock = isLock;
        curPhase = 0;
    }  
}


/// <summary>
/// 系统数据类
/// </summary>
public class SystemData {
    /// <summary>
    /// Compared with DataManager.dataVersion at startup; a mismatch deletes and rebuilds both save
    /// files.
    /// </summary>
    public string DataVersion = "1.0";
}


/// <summary>
/// 玩家游戏存档
/// </summary>
public class GameData {
    //角色信息
    public string roleName;                             //角色预制体名字
    public GameState gameState;                         //游戏小节
    public POINT3 rolePos;                               //角色位置
    public POINT3 roleScale;                             //角色大小
    public POINT3 roleRotate;                            //角色旋转
    public string selectDishName;                        //选择的菜

    /// <summary>
    /// A new GameData starts with empty lists and every number at zero, and DataManager then seeds
    /// the menu.
    /// </summary>
    public List<Dish> playerMenu = new List<Dish>();     //玩家的菜品单

    public List<string> listSkyFood = new List<string>();   //空中的食材

    public int gold;                                //金币数量
    public float makeTime;                           //制作菜品时间
    public float allTime;                                //游戏总时间

    public int playGameTimes;
}

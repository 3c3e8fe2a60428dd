/*
 * Keeps the save on disk as two files through IOHelper: a system file with the save version and a
 * game file with GameData. Awake keeps one persistent instance, sets both paths and runs
 * CheckData. CheckData creates missing files, seeds a new menu and rebuilds everything when the
 * version changes. Every modifier re-reads the whole GameData from disk, changes one part and
 * writes it all back, so nothing is cached between calls and the paths must be set first.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class DataManager : Singleton<DataManager> {
    private string gameDataPath;                      //游戏存储数据路径
    private string systemDataPath;                    //系统存储数据路径

    /// <summary>
    /// The version this build expects, compared in CheckData with the stored
    /// SystemData.DataVersion.
    /// </summary>
    public string dataVersion = "1.0";

    //检查数据
    public void CheckData() {

        string dataPath = Application.persistentDataPath + "/Save";
        //如果不存在该文件夹则创建
        IOHelper.CreateDirectory(dataPath);
        //若还没有系统数据文件则创建
        if (!File.Exists(systemDataPath)) {           
            // When the system file is missing, a new one is written with the current version, and
            // an existing game file is kept.
            SystemData newSystemData = new SystemData();
            newSystemData.DataVersion = dataVersion;
            SaveSystemData(newSystemData);
        }
        //若系统版本有变化则重新创建游戏数据
        else if (dataVersion != GetSystemData().DataVersion) {
            Debug.Log("存档版本不一样" + GetSystemData().DataVersion + " " + dataVersion);
            // RemakeData deletes both files and calls CheckData again, which then takes the
            // missing-file path and builds fresh data, so this call returns instead of continuing.
            RemakeData();
            return;
        }

        //如果没有当前游戏数据 则为新游戏进程
        if (!File.Exists(gameDataPath)) {
            GameData gd = new GameData();
            // The blank save must exist before InitData, because each CreateDishData call reads
            // the game file and writes it back.
            SaveGameData(gd);
            InitData();

            TestData();

        }
    }

    #region 系统数据储存

    //保存系统数据
    void SaveSystemData(SystemData systemData) {
        IOHelper.SetData(systemDataPath, systemData);
    }
    //获取系统数据
    public SystemData GetSystemData() {
        SystemData data = (SystemData)IOHelper.GetData(systemDataPath, typeof(SystemData));              //反序列化
        return data;
    }

    #endregion

    #region 游戏数据储存
    //获取游戏数据
    public GameData GetGameData() {
        GameData data = (GameData)IOHelper.GetData(gameDataPath, typeof(GameData));    //反序列化
        return data;
    }

    //保存游戏数据
    void SaveGameData(GameData gameData) {
        IOHelper.SetData(gameDataPath, gameData);
    }
    #endregion

    #region 数据重置

    //重置全部数据
    public void RemakeData() {
        DeleteData();
        CheckData();
    }

    //删除游戏存档和系统存档
    public void DeleteData() {
        if (File.Exists(this.gameDataPath)) {
            File.Delete(this.gameDataPath);
            Debug.Log("已经删除存档文件");
        }
        else
            Debug.Log("找不到存档文件");

        if (File.Exists(systemDataPath)) {
            File.Delete(systemDataPath);
            Debug.Log("已经删除系统数据文件");
        }
        else
            Debug.Log("找不到系统数据文件");
    }

    #endregion

    #region 游戏数据修改

    //新增游玩次数
    public void AddPlayTimes(int num) {
        GameData gd = GetGameData();
        gd.playGameTimes += num;
        Debug.Log("当前游玩次数" + gd.playGameTimes);
        SaveGameData(gd);
    }

    //增加空中食材
    public void AddSkyFood(string skyFoodName) {
        GameData gd = GetGameData();
        gd.listSkyFood.Add(skyFoodName);
        Debug.Log("当前材料为" + skyFoodName);
        SaveGameData(gd);
    }

    //保存游戏进度
    public void SaveGameState(GameState state) {
        GameData gd = GetGameData();
        gd.gameState = state;
        Debug.Log("保存游戏状态" + state);
        SaveGameData(gd);
    }

    //初始化空中食材
    public void InitSkyFood() {
        GameData gd = GetGameData();
        gd.listSkyFood.Clear();
        Debug.Log("清理材料完毕");
        SaveGameData(gd);
    }

    //初始化全部菜的数据
    public void InitDish() {
        Debug.Log("初始化全部菜的进度");
        GameData gd = GetGameData();
        foreach (var dish in gd.playerMenu) {
            // Resets the phase of every dish, unlike InitDishPhase, which resets one.
            dish.curPhase = 0;
        }
        SaveGameData(gd);
    }

    //保存金币
    public void SaveGold(int num) {
        GameData gd = GetGameData();
        // Overwrites the stored gold with num rather than adding to it.
        gd.gold = num;
        Debug.Log("当前金币数量" + gd.gold);
        SaveGameData(gd);
    }

    //保存角色位置
    public void SaveRoleTransform(Vector3 pos,Vector3 scale,Quaternion rotate) {
        GameData gd = GetGameData();
        gd.rolePos = new POINT3(pos.x,pos.y,pos.z);
        gd.roleScale = new POINT3(scale.x, scale.y, scale.z);
        // These are the quaternion's x, y and z, not Euler angles. w is not stored; the quaternion is
        // taken with w >= 0 (q and -q are the same rotation), so w is the positive root of the rest.
        if (rotate.w < 0) rotate = new Quaternion(-rotate.x, -rotate.y, -rotate.z, -rotate.w);
        gd.roleRotate = new POINT3(rotate.x, rotate.y, rotate.z);
        Debug.Log("保存角色矩阵" + this.transform);

        SaveGameData(gd);
    }

    //保存角色预制体
    public void SaveSelectRole(string roleName) {
        GameData gd = GetGameData();
        gd.roleName = roleName;
        Debug.Log("选择" + roleName);
        SaveGameData(gd);
    }

    //保存选择的菜
    public void SaveSelectDish(string dishName) {
        GameData gd = GetGameData();
        gd.selectDishName = dishName;
        Debug.Log("选择菜" + dishName);
        SaveGameData(gd);
    }

    //保存菜时间
    public void SaveMakeTimeAndAllTime(float curMakeTime,float curAllTime) {
        GameData gd = GetGameData();
        // Adds to the stored totals rather than replacing them; InitMakeTimeAndAllTime resets both
        // to zero.
        gd.makeTime += curMakeTime;
        gd.allTime += curAllTime;
        Debug.Log("当前制作时间为:" + gd.makeTime);
        Debug.Log("当前总时间为:" + gd.allTime);
        SaveGameData(gd);
    }

    public void InitMakeTimeAndAllTime() {
        GameData gd = GetGameData();
        gd.makeTime = 0f;
        gd.allTime = 0f;
        Debug.Log("当前制作时间为:" + gd.makeTime);
        Debug.Log("当前总时间为:" + gd.allTime);
        SaveGameData(gd);
    }
    //初始化菜进度
    public void InitDishPhase(string dishName) {
        // Resets the named dish's phase and saves it; an unknown name changes nothing.
        Dish dish = GetDishData(dishName);
        if(dish!= null) {
            dish.curPhase = 0;
            UpdateDishData(dish); 
        }
    }
    //更新菜数据
    public void UpdateDishData(Dish dish) {
        GameData gd = GetGameData();
        foreach (var item in gd.playerMenu) {
            // Matching is by name, and only curPhase is copied; other fields of the passed dish
            // are not stored.
            if (item.name == dish.name) {
                item.curPhase = dish.curPhase;
                SaveGameData(gd);
            }
        }
    }
    //根据菜名来获得菜
    public Dish GetDishData(string dishName) {
        GameData gd = GetGameData();
        foreach (var item in gd.playerMenu) {
            if (item.name == dishName) {
                // Returns the first name match from a GameData just read, so edits to it are not
                // saved until it is passed to UpdateDishData. Returns null when no dish has that
                // name.
                return item;
            }
        }
        return null;
    }

    //创建菜
    public void CreateDishData(string name, int price, bool isLock) {
        GameData gd = GetGameData();
        Dish dish = new Dish(name, price, isLock);

        //若该菜已经在玩家的菜单上
        foreach (var item in gd.playerMenu) {
            // Names stay unique in the menu: an existing name leaves it unchanged, even if price
            // or isLock differ.
            if (item.name == dish.name) {
                Debug.Log("已经有该菜，无需创建" + dish.name);
                return;
            }
        }

        Debug.Log("创建" + dish.name);
        gd.playerMenu.Add(dish);
        SaveGameData(gd);
    }
    //解锁菜
    public bool UnlockDish(string dishName) {
        // Returns true only when the dish exists and was locked. An unknown name or an already
        // unlocked dish returns false, and nothing is saved.
        GameData gd = GetGameData();
        foreach (var item in gd.playerMenu) {
            if (item.name == dishName) {
                //若已经解锁
                if (!item.isLock) {
                    Debug.Log("玩家已经解锁该菜" + dishName);
                    return false;
                }

                item.isLock = false;
                Debug.Log("成功解锁" + dishName);
                SaveGameData(gd);
                return true;
            }
        }
        return false;

    }


    #endregion

    private void Awake() {
        //确保场景中只有一个该物体
        if (Singleton<DataManager>.Instance.gameObject != this.gameObject) {
            GameObject.DestroyObject(this.gameObject);
        }
        else {
            //不会被摧毁
            DontDestroyOnLoad(this.transform.gameObject);

            //获取数据位置
            gameDataPath = Application.persistentDataPath + "/Save/GameData.sav";
            // Both paths lie in the Save folder that CheckData creates, and they must be set
            // before CheckData runs below.
            systemDataPath = Application.persistentDataPath + "/Save/SystemData.sav";

            DontDestroyOnLoad(this.gameObject);

            CheckData();
        }
    }

    //执行一次初始化数据
    void InitData() {
        // Runs only when CheckData creates a new game file, and seeds four unlocked dishes at
        // price 1.
        CreateDishData("汉堡", 1, false);
        CreateDishData("意粉", 1, false);
        CreateDishData("肉丸", 1, false);
        CreateDishData("苹果派", 1, false);
    }

    void TestData() {
        
    }

}

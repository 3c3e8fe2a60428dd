/*
 * Checks DataManager's persistence from start to finish. A fresh manager starts with default game
 * data holding a four-dish menu, with every dish unlocked, priced 1 and at phase 0. A series of
 * saves then changes gold, the selected dish, a dish's phase, sky food, play counts, times and the
 * role with its transform. A second manager instance removes itself while the singleton keeps the
 * saved values. Finally, changing dataVersion and calling CheckData remakes default data and
 * records the new version.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void Job01_SaveData_SurvivesReloadAndVersionChangeRemakes()
    {
        Kit.Fresh();
        var go = Kit.Obj("DataManager");
        var dm = Kit.Add<DataManager>(go);
        go.SetActive(true);

        GameData gd = dm.GetGameData();
        Assert.Equal(new[] { "汉堡", "意粉", "肉丸", "苹果派" }, gd.playerMenu.Select(d => d.name));
        Assert.All(gd.playerMenu, d => { Assert.False(d.isLock); Assert.Equal(1, d.price); Assert.Equal(0, d.curPhase); });

        dm.SaveGold(12);
        dm.SaveSelectDish("肉丸");
        Dish dish = dm.GetDishData("肉丸");
        dish.curPhase = 2;
        dm.UpdateDishData(dish);
        dm.AddSkyFood("番茄");
        // Both calls add to the total, so 1 + 2 becomes the 3 checked later; the make and all
        // times also add up, 30 + 45 = 75 and 40 + 50 = 90.
        dm.AddPlayTimes(1);
        dm.AddPlayTimes(2);
        dm.SaveMakeTimeAndAllTime(30, 40);
        dm.SaveMakeTimeAndAllTime(45, 50);
        dm.SaveSelectRole("Girl");
        dm.SaveRoleTransform(new Vector3(1, 2, 3), new Vector3(2, 2, 1), Quaternion.Euler(0, 0, 90));
        // Unlocking a dish that is already unlocked returns false, and a name that is not on the
        // menu gives null.
        Assert.False(dm.UnlockDish("汉堡"));
        Assert.Null(dm.GetDishData("寿司"));

        // A second manager object (a later scene) reads the same files and removes itself.
        var again = Kit.Obj("DataManager");
        Kit.Add<DataManager>(again);
        again.SetActive(true);
        Host.Frames();
        // Unity's overloaded == reports a destroyed object as equal to null.
        Assert.True(again == null);

        gd = Singleton<DataManager>.Instance.GetGameData();
        Assert.Equal(12, gd.gold);
        Assert.Equal("肉丸", gd.selectDishName);
        Assert.Equal(2, gd.playerMenu.Single(d => d.name == "肉丸").curPhase);
        Assert.Equal(new[] { "番茄" }, gd.listSkyFood);
        Assert.Equal(3, gd.playGameTimes);
        Assert.Equal(75f, gd.makeTime);
        Assert.Equal(90f, gd.allTime);
        Assert.Equal("Girl", gd.roleName);
        Assert.Equal(new[] { 1f, 2f, 3f }, new[] { gd.rolePos.x, gd.rolePos.y, gd.rolePos.z });
        // Euler z of 90 degrees gives a quaternion z of sin 45° ≈ 0.7071, compared to three
        // decimals.
        Assert.Equal(0.7071f, gd.roleRotate.z, 3);

        dm.dataVersion = "2.0";
        // A dataVersion that differs from the stored one makes CheckData throw away the saved
        // progress.
        dm.CheckData();
        gd = dm.GetGameData();
        Assert.Equal(0, gd.gold);
        Assert.Null(gd.selectDishName);
        Assert.Equal(4, gd.playerMenu.Count);
        Assert.Equal("2.0", dm.GetSystemData().DataVersion);
        Kit.NoErrors();
    }
}

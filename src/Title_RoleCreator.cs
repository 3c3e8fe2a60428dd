/*
 * Instantiates the role prefab whose name matches the saved roleName. It then applies the saved
 * position, scale and rotation, skipping any that are null, so unsaved values keep the prefab's
 * defaults.
 */
using System;
using UnityEngine;

/// <summary>
/// 入口场景创建角色：按存档的角色名选预制体，并还原存档的位置、大小和旋转
/// </summary>
public class Title_RoleCreator : MonoBehaviour
{
    //角色预制体，按名字匹配存档的 roleName，默认第一个
    public GameObject[] prefRoles;

    public void StartCreateRole()
    {
        GameData gd = Singleton<DataManager>.Instance.GetGameData();
        // The first prefab is used when no name matches, so the array needs at least one entry.
        GameObject pref = prefRoles[0];
        foreach (var role in prefRoles)
        {
            if (role.name == gd.roleName)
            {
                pref = role;
                break;
            }
        }
        GameObject objRole = Instantiate(pref);

        if (gd.rolePos != null)
            objRole.transform.position = new Vector3(gd.rolePos.x, gd.rolePos.y, gd.rolePos.z);
        if (gd.roleScale != null)
            objRole.transform.localScale = new Vector3(gd.roleScale.x, gd.roleScale.y, gd.roleScale.z);
        if (gd.roleRotate != null)
        {
            // 存档只有四元数的 x, y, z，w 由单位长度求出
            POINT3 r = gd.roleRotate;
            // For example, a saved (0, 0.6, 0) gives w = 0.8. Values beyond unit length clamp w to
            // 0. w is never negative, which still covers every rotation because q and −q describe
            // the same one.
            float w = (float)Math.Sqrt(Math.Max(0, 1 - r.x * r.x - r.y * r.y - r.z * r.z));
            objRole.transform.rotation = new Quaternion(r.x, r.y, r.z, w);
        }
    }
}

/*
 * Spawns wild animals at area positions from prefabs under Resources/Prefabs/LowPoly and counts
 * them by kind and area. Start places enemyCount animals of each kind in each area. SubEnemy
 * lowers a count and, after respawnTime seconds, a coroutine adds one animal back in the same
 * area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 구역별, 종류별 야생동물 관리. 죽은 동물은 같은 구역에 다시 등장
public class EnemyManager : MonoBehaviour
{
    // 구역별 등장 위치
    public Transform[] areas;
    // 등장하는 동물 종류
    public string[] kinds;
    // 구역마다 종류별 동물 수
    public int enemyCount;
    // 죽은 뒤 다시 등장하기까지 시간
    public float respawnTime;

    /// <summary>
    /// A key joins the kind and the area number with no separator, so "rhino" in area 1 is
    /// "rhino1".
    /// </summary>
    private Dictionary<string, int> enemyCnt = new Dictionary<string, int>();

    void Start()
    {
        for (int i = 0; i < areas.Length; i++)
        {
            foreach (string kind in kinds)
            {
                for (int j = 0; j < enemyCount; j++)
                {
                    this.addEnemy(kind, i);
                }
            }
        }
    }

    public int getEnemyCnt(string kind, int areaNum)
    {
        int cnt;
        // A key that is not yet present leaves cnt at its default of 0.
        enemyCnt.TryGetValue(kind + areaNum, out cnt);
        return cnt;
    }

    public void SubEnemy(string kind, int areaNum)
    {
        // The count drops at once but the replacement comes only after respawnTime. With
        // enemyCount 1, the count goes 1, 0, 1.
        enemyCnt[kind + areaNum] = this.getEnemyCnt(kind, areaNum) - 1;
        StartCoroutine(respawn(kind, areaNum));
    }

    IEnumerator respawn(string kind, int areaNum)
    {
        yield return new WaitForSeconds(respawnTime);
        this.addEnemy(kind, areaNum);
    }

    private void addEnemy(string kind, int areaNum)
    {
        GameObject enemy = Instantiate(Resources.Load("Prefabs/LowPoly/" + kind)) as GameObject;
        enemy.transform.position = areas[areaNum].position;
        // Passes the area number to the new animal's ObjectManager.
        enemy.GetComponent<ObjectManager>().setArea(areaNum);
        enemyCnt[kind + areaNum] = this.getEnemyCnt(kind, areaNum) + 1;
    }
}

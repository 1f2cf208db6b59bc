/*
 * Holds the tower prefabs in a scene-wide instance, set in Awake, and hands one out by its array
 * index.
 */
using UnityEngine;

public class BuildingManager : MonoBehaviour
{
    public static BuildingManager Main;

    [Header("Refrences")]
    [SerializeField] private GameObject[] buildingPrefabs;
    private void Awake()
    {
        Main = this;
    }
    public GameObject GetTower(int tower)
    {
        return buildingPrefabs[tower];
    }
}

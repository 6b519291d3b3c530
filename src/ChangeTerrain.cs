/*
 * Tags a track section with one terrain type and keeps a TerrainSettings reference for each of the
 * five types.
 */
using UnityEngine;

public class ChangeTerrain : MonoBehaviour
{
    public enum TERRAIN_TYPE { Road, Grass, Snow, Sand, Glass};
    public TERRAIN_TYPE sectionTerrain = TERRAIN_TYPE.Road;
    public TerrainSettings SettingsRoad;
    public TerrainSettings SettingsSand;
    public TerrainSettings SettingsGrass;
    public TerrainSettings SettingsSnow;
    public TerrainSettings SettingsGlass;
}

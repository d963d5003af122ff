/*
 * Copies two fields into global shader properties once at Start, so every shader reading those
 * names sees these values; after changing either field at runtime, call UpdateGlobalShaderProps
 * again.
 */
using UnityEngine;

[RequireComponent(typeof(Terrain))]
public class TerrainSplatTweeker : MonoBehaviour
{

    public float ParalaxStrength;

    Terrain _terrain;
    public Terrain Terrain
    {
        get
        {
            if (_terrain == null)
            {
                // The component is looked up only on first access and then reused.
                _terrain = GetComponent<Terrain>();
            }
            return _terrain;
        }
    }

    public TerrainData TerrainData
    {
        get
        {
            return Terrain.terrainData;
        }
    }

    public float CameraDistanceBlendFactor = 10;

    void Start()
    {
        UpdateGlobalShaderProps();
    }

    public void UpdateGlobalShaderProps()
    {
        Shader.SetGlobalFloat("_Terrain_CameraDistanceBlendFactor", CameraDistanceBlendFactor);
        Shader.SetGlobalFloat("_ParalaxStrength", ParalaxStrength);
    }
}

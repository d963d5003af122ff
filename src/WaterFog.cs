/*
 * Switches scene fog between its starting settings and a water fog whenever PlayerEventManager
 * raises ChangeWaterFog. Awake records the starting density and color before any switch and forces
 * exponential-squared mode. The static instance lets GetWaterFogColor return the water color
 * without a reference.
 */
using UnityEngine;

public class WaterFog : MonoBehaviour
{
    private static WaterFog _instance;
    [SerializeField] private float _waterFogDensity;
    private float _mainFogDensity;
    [SerializeField] private Color32 _waterFogColor = new Color32(142, 208, 222, 255);
    private Color32 _mainFogColor;
    private bool _isWaterFogNow = false;

    private void Awake()
    {
        _instance = this;
        _mainFogDensity = RenderSettings.fogDensity;
        _mainFogColor = RenderSettings.fogColor;
        RenderSettings.fogMode = FogMode.ExponentialSquared;
    }

    protected void OnEnable()
    {
        EventOwn.PlayerEventManager.Instance.ChangeWaterFog += ChangeWaterFog;
    }

    protected void OnDisable()
    {
        EventOwn.PlayerEventManager.Instance.ChangeWaterFog -= ChangeWaterFog;
    }

    public void ChangeWaterFog(bool isWater)
    {
        // A request matching the current state changes nothing.
        if (isWater == _isWaterFogNow)
        {
            return;
        }

        RenderSettings.fogDensity = isWater ? _waterFogDensity : _mainFogDensity;
        RenderSettings.fogColor = isWater ? _waterFogColor : _mainFogColor;
        _isWaterFogNow = isWater;
    }

    public static Color32 GetWaterFogColor()
    {
        // This needs an instance whose Awake has already run, or _instance is still null.
        return _instance._waterFogColor;
    }
}

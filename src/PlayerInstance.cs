/*
 * Spawns the player model under a container and paints the current skin from PlayerSettings onto
 * its renderers. MoveSkinValue steps through the skins and paints again. Each change raises
 * onSkinSelect with the chosen SkinInfo, and creation also raises onPlayerCreation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game;

public class PlayerInstance : MonoBehaviour
{
    [System.Serializable]
    private class OnSkinSelect : UnityEvent<SkinInfo> { }

    [SerializeField]
    private UnityEvent onPlayerCreation;

    [SerializeField]
    private OnSkinSelect onSkinSelect;
   
    
    [SerializeField]
    private PlayerSettings settings;
    [SerializeField]
    private Transform instanceContainer;

    private GameObject _instance;
    /// <summary>
    /// Filled in CreatePlayer; SetColor and SetTexture only reach renderers gathered here.
    /// </summary>
    List<Renderer> _renders = new List<Renderer>();
    public void CreatePlayer()
    {
        // The model is parented to the container and placed at its pose.
        _instance = Instantiate(settings.playerModelPrefab, instanceContainer.position, instanceContainer.rotation, instanceContainer);
        _renders.AddRange(_instance.GetComponentsInChildren<Renderer>());
        SetColor(settings.GetCurrentSkinInfo().skinColor);
        SetTexture(settings.GetCurrentSkinInfo());
        onPlayerCreation.Invoke();
        onSkinSelect.Invoke(settings.GetCurrentSkinInfo());
    }

    /// <summary>
    /// The saved skin index shifts and the event fires even before CreatePlayer, but then no
    /// renderer is repainted.
    /// </summary>
    public void MoveSkinValue(int step)
    {
        settings.ShiftCurrentSkin(step);
        SetColor(settings.GetCurrentSkinInfo().skinColor);
        SetTexture(settings.GetCurrentSkinInfo());
        onSkinSelect.Invoke(settings.GetCurrentSkinInfo());
    }

    private void SetColor(Color color)
    {
        foreach (var item in _renders)
        {
            // Renderer.materials hands back per-renderer material instances, so the tint affects
            // only this model.
            foreach (var material in item.materials)
            {
                // Only materials that have a _Color property are tinted.
                if (material.HasProperty("_Color"))
                {
                    material.color = color;
                }
            }
        }
    }

    private void SetTexture(SkinInfo info)
    {
        // Skins with useTexture off leave mainTexture as it is and change only the color.
        if (info.useTexture)
        {
            foreach (var item in _renders)
            {
                foreach (var material in item.materials)
                {
                    material.mainTexture = info.texture;
                }
            }
        }

    }
}

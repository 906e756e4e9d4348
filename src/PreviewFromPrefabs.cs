/*
 * Asset listing prefab assets and a project folder path set in the inspector; the class holds only
 * this data.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "PreviewFromPrefabs", menuName = "Tools/Texture/PreviewFromPrefabs")]
public class PreviewFromPrefabs : ScriptableObject
{
    [SerializeField, AssetsOnly]
    private List<GameObject> prefabs;
    [SerializeField, FolderPath]
    private string pathToSave;
}

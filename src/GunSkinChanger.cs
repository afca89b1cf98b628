/*
 * Applies the weapon skin saved by the shop: on Awake it reads the "selectedItem" preference and
 * copies that skin's material array onto the mesh renderer.
 */
using System;
using PoliceSniper;
using UnityEngine;

public class GunSkinChanger : MonoBehaviour
{
    [Serializable]
    public struct Skin
    {
        public Material[] materials;
    }

    [SerializeField] private MeshRenderer meshrenderer;
    [SerializeField] private Skin[] skins;
    private void Awake()
    {
        LoadPrefs();
    }

    private void LoadPrefs()
    {
        int activeWeapon = PlayerPrefs.GetInt("selectedItem", 0);
        meshrenderer.materials = skins[activeWeapon].materials;
    }
}

/*
 * Serializable settings for one item, built from a fixed position or a Transform; sprite, size 12,
 * near-opaque white and the Fade effect are the defaults.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class bl_MMItemInfo
{
    public Vector3 Position;
   
    public Transform Target = null;
    public bool Interactable = false;
    public Sprite Sprite;
    public float Size = 12;
    public Color Color = new Color(1, 1, 1, 0.95f);
    public ItemEffect Effect = ItemEffect.Fade;
  
    public bl_MMItemInfo(Vector3 position)
    {
        this.Position = position;
    }

    public bl_MMItemInfo(Transform target)
    {
        this.Target = target;
    }
}

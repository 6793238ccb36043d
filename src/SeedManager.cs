/*
 * Holds Inspector-assigned sprite arrays for six crops plus an empty-land sprite, shared through
 * the static instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SeedManager : MonoBehaviour
{
    public static SeedManager instance;
    public Sprite[] CarrotSprites;
    public Sprite[] TomatoSprites;
    public Sprite[] BrinjalSprites;
    public Sprite[] CornSprites;
    public Sprite[] PotatoSprites;
    public Sprite[] CucumberSprites;
    public Sprite emptyLand;

    void Awake()
    {
        instance = this;
    }
}

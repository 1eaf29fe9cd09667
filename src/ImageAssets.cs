/*
 * Asset holding sprite arrays for fronts, backs and symbol cards, plus a full-version flag.
 */
using UnityEngine;

public class ImageAssets : ScriptableObject
{
    public Sprite[] cardFronts;
    public Sprite[] cardBaks;
    public Sprite[] CardFrontsZenner;
    public bool isFullVersion;
}

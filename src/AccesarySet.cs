/*
 * Serializable pair of base and pattern sprites, each with its own tint colour, previewed and
 * picked in the Odin inspector.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class AccesarySet
{
    [InlineEditor(InlineEditorModes.LargePreview)]
    public Sprite baseImage;
    [InlineEditor(InlineEditorModes.LargePreview)]
    public Sprite patternImage;

    [ColorPalette]
    public Color baseColor;
    [ColorPalette]
    public Color patternColor;
}

using UnityEngine;

/// <summary>
/// Tiled sprite -- a sprite that repeats its image to fill the widget's area.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    /// <summary>
    /// Only the reported type differs from the sliced base; it is always Tiled.
    /// </summary>
    public override Type type { get { return Type.Tiled; } }
}

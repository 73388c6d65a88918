/*
 * Converts textures to sprites and resizes textures through a temporary render texture.
 */
using UnityEngine;

public class ImageHelper {

    public static Sprite toSprite(Texture2D texture)
    {
        return toSprite(texture, texture.width, texture.height);
    }

    public static Sprite toSprite(Texture2D texture, float width, float height)
    {
        // The pivot is at the bottom-left corner, with one pixel per unit.
        Rect rect = new Rect(0,0, width, height);
        return Sprite.Create(texture, rect , Vector2.zero, 1);
    }

    public static Texture2D Resize(Texture2D source,int newWidth,int newHeight)
    {
            // Point filtering on both source and target gives a nearest-neighbour resize, and the
            // source keeps this filter mode afterwards. ReadPixels reads from the active render
            // texture, so the target is made active before the read and cleared after it.
            source.filterMode = FilterMode.Point;
            RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
            rt.filterMode = FilterMode.Point;
            rt.wrapMode = TextureWrapMode.Clamp;
            RenderTexture.active = rt;
            Graphics.Blit(source, rt);
            Texture2D nTex = new Texture2D(newWidth, newHeight);
            nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
            nTex.Apply();
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);
            return nTex;
    }
}

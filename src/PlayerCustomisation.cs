using UnityEngine;

/// <summary>
/// Builds a 256x256 kit texture by tinting resource layers and stacking them over a background:
/// base shirt, pattern, shorts, socks.
/// </summary>
public class PlayerCustomisation : MonoBehaviour
{
    Texture2D sourceTex,destTex;
    Color[] sourceTexCol,destTexCol;
    Rect sourceRect = new Rect(0, 0, 256, 256);

    public void setPlayerTexture(ClubObject _clubObject){

        int sourceTexWidth = Mathf.FloorToInt(sourceRect.width);
        int sourceTexHeight = Mathf.FloorToInt(sourceRect.height);


        Texture2D source = (Texture2D)Resources.Load("striker-dres-256/Background", typeof(Texture2D));
        destTex = new Texture2D(sourceTexWidth,sourceTexHeight);
        destTexCol = source.GetPixels();
        sourceTex = (Texture2D)Resources.Load("striker-dres-256/dres-osnova", typeof(Texture2D));
        sourceTex.SetPixels(SetColor(sourceTex.GetPixels(), _clubObject.baseColor));
        // Read after tinting, so these pixels carry the base shirt's alpha, used as the mask for
        // the pattern layer.
        sourceTexCol = sourceTex.GetPixels();
        destTexCol = AlphaBlend(sourceTex, destTexCol);


        // dressType is padded to two digits, so 3 loads "dres-03".
        sourceTex = (Texture2D)Resources.Load("striker-dres-256/dres-" + _clubObject.dressType.ToString("00"), typeof(Texture2D));
        // Masking by the base shirt's alpha keeps the pattern inside the shirt shape.
        sourceTex.SetPixels(SetColor(sourceTex.GetPixels(), _clubObject.stripesColor, sourceTexCol));
        destTexCol = AlphaBlend(sourceTex, destTexCol);


        sourceTex = (Texture2D)Resources.Load("striker-dres-256/sorts", typeof(Texture2D));
        sourceTex.SetPixels(SetColor(sourceTex.GetPixels(), _clubObject.shortsColor));
        destTexCol = AlphaBlend(sourceTex, destTexCol);

        sourceTex = (Texture2D)Resources.Load("striker-dres-256/carape", typeof(Texture2D));
        sourceTex.SetPixels(SetColor(sourceTex.GetPixels(), _clubObject.socksColor));
        destTexCol = AlphaBlend(sourceTex, destTexCol);
        

        destTex.SetPixels(destTexCol);
        destTex.Apply();
        // Takes the first Renderer found on this object or its children.
        this.GetComponentInChildren<Renderer>().material.mainTexture = destTex;

    }

    /// <summary>
    /// Source-over blend done in place on the given array, which is also returned. Both must have
    /// the same pixel count, and the source is premultiplied by its alpha, as SetColor gives it.
    /// Example: red at alpha 0.25, so (0.25,0,0,0.25), over blue gives 0.25 red plus 0.75 blue.
    /// </summary>
    Color[] AlphaBlend(Texture2D _sourceTex, Color[] _destTexColor)
    {
        Color[] sourceTexPixels = _sourceTex.GetPixels();
        for (int i = 0; i < _destTexColor.Length; i++)
        {// for every pixel in the image 
            _destTexColor[i] = sourceTexPixels[i] + _destTexColor[i] * (1 - sourceTexPixels[i].a);
        }
        return _destTexColor;
    }

    /// <summary>
    /// Every pixel becomes the given colour scaled by source alpha times mask alpha, all four
    /// channels included. Colour (1,0,0,1) at alpha 0.5 gives (0.5,0,0,0.5).
    /// </summary>
    Color[] SetColor(Color[] _sourceTexCol, Color _colorToSet, Color[] _alphaMask = null)
    {
        Color[] edited = new Color[_sourceTexCol.Length];

        // With no mask every mask alpha is 1, so only the source alpha counts.
        if(_alphaMask==null){
            _alphaMask = new Color[_sourceTexCol.Length];
            for(int i = 0; i<_alphaMask.Length;i++){
                _alphaMask[i].a = 1;
            }
        }

        for (int i = 0; i < _sourceTexCol.Length; i++)
        {// for every pixel in the image 
            edited[i] = _colorToSet * _sourceTexCol[i].a * _alphaMask[i].a;
        }
        return edited;
    }
}

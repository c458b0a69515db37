using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
//
// LGUI Texture

public class LGUITexture
{

    // position & size
    private Vector2 mPosition = Vector2.zero;
    private Vector2 mSize = Vector2.one;
    private float mGlobalScale = 1.0f;
    // textures
    private Rect mTexCoord;
    private Texture mTex = null;
    // color & visibility
    private Color mColor = Color.white;
    private float mGlobalFade = 1.0f;


    ////////////////////////////////////////////////////////////////////////////////
    //
    // new LGUITexture object

    // constructor with texture plus texcoord
    public LGUITexture(Vector2 pos, Vector2 size, Texture tex, Vector4 texCoord)
    {
        mPosition = pos;
        mSize = size;
        mTex = tex;
        // Texcoords arrive as (xMin, yMin, xMax, yMax) and are stored as origin plus size.
        mTexCoord = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }

    // constructor with texture
    public LGUITexture(Vector2 pos, Vector2 size, Texture tex)
    {
        mPosition = pos;
        mSize = size;
        mTex = tex;
        mTexCoord = new Rect(0, 0, 1, 1);
    }

    // constructor with texture
    public LGUITexture(Texture tex)
    {
        mPosition = Vector2.zero;
        mSize = Vector2.one;
        mTex = tex;
        // Centered at the screen middle with a size of 1 until SetPosition and SetSize are called.
        mTexCoord = new Rect(0, 0, 1, 1);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set texture coordinates for texture

    public void SetTexCoord(Vector4 texCoord)
    {
        mTexCoord = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set position relative to screen center coords

    public void SetPosition(Vector2 pos)
    {
        mPosition = pos;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set size

    public void SetSize(Vector2 size)
    {
        mSize = size;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set global scale

    public void SetGlobalScale(float scale)
    {
        mGlobalScale = scale;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set control fade value

    public void SetGlobalFade(float fade)
    {
        // Multiplies the color's alpha, so 0 hides the texture and 1 leaves mColor's own alpha.
        mGlobalFade = fade;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set color

    public void SetColor(Color color)
    {
        mColor = color;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // draw 

    public void Draw()
    {
        // Drawn only on repaint events, so other IMGUI events pass through without drawing.
        if (Event.current.type == EventType.Repaint)
        {
            // convert center based screen coords to center-corner based coords
            Vector2 centerScreenPos = new Vector2((float)Screen.width / 2.0f, (float)Screen.height / 2.0f);

            // get button color
            Color color = mColor;

            // global fade
            color.a = color.a * mGlobalFade;

            // draw the button
            Color oldColor = GUI.color;
            // GUI.color is global IMGUI state and is restored after drawing.
            GUI.color = color;
            // Size is in screen pixels times the global scale; the rect is centred on mPosition
            // measured from the screen centre.
            Vector2 rectSize = mSize * mGlobalScale;
            //   draw button
            GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mTex, mTexCoord);

            GUI.color = oldColor;
        }
    }

}    // class LGUITexture
